using Daldevel.Analytics.EventInfos;
using Daldevel.Analytics.EventInfos.DataSource;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using Xunit;

namespace Tests
{
    public class AnalyticsManagerTests
    {
        private static OptionExtension Queues => OptionManager.OptionExtension;

        public AnalyticsManagerTests()
        {
            OptionManager.Options.ShareUsageData = true;
            OptionManager.Options.AllowInternetAccess = true;
            Queues.AnalyticsOpenedConnectionEvents.Clear();
            Queues.AnalyticsDataSourceEvents.Clear();
            Queues.AnalyticsCredentialConnectionEvents.Clear();
            Queues.AnalyticsFeatureEvents.Clear();
            Queues.AnalyticsLastSendDate = null;
            AnalyticsManager.Initialize();
        }

        [Fact]
        public void InitializeSetsTheDeviceInfoAndStartsTheHourlySend()
        {
            var info = EventInfosGlobalSettings.DeviceEventInfo;
            Assert.Equal(ApplicationManager.Version, info.Application.Version);
            Assert.Equal("debian", info.Platform.Linux.DistributionID);
            Assert.False(string.IsNullOrEmpty(info.Platform.Linux.DistributionRelease));
            Assert.Equal(Queues.ApplicationInstallUniqueID, info.InstallID);
            var timer = (Timer)typeof(AnalyticsManager).GetField("analyticsTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(timer.Enabled);
        }

        [Fact]
        public void ApplicationStartIsSentAtOnceWithTheDevice()
        {
            using (var server = new AnalyticsServer())
            {
                AnalyticsManager.AddApplicationStartEvent();
                var body = server.WaitForBody();
                Assert.Contains("ApplicationStart", body);
                Assert.Contains(Queues.ApplicationInstallUniqueID, body);
            }
        }

        [Fact]
        public async Task RecordedEventsAreQueuedSavedAndSent()
        {
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("SQlServer", 12, new SQLServerEventInfo("Integrated", true, 3)));
            AnalyticsManager.AddCredentialConnectionEvent(new Connection { ConnectionType = ConnectionType.Credential, Credentials = { CredentialType = CredentialType.OnePassword } });
            AnalyticsManager.AddCredentialConnectionEvent("Default");
            AnalyticsManager.AddFeatureEvent("Backup", "Online");
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { ConnectionType = ConnectionType.RDG, ConnectionTypeName = "Gateway" });
            var saved = File.ReadAllText(Path.Combine(ApplicationManager.DataFolder, "OptionExtension.xml"));
            Assert.Contains("Integrated", saved);
            Assert.Contains("OnePassword", saved);
            Assert.Contains("Online", saved);
            Assert.Contains("RDG - Gateway", saved);

            using (var server = new AnalyticsServer())
            {
                // The chain stops after the first category: its send date holds back the next.
                Assert.False(await AnalyticsManager.SendEvents());
                Assert.Empty(Queues.AnalyticsDataSourceEvents);
                Queues.AnalyticsLastSendDate = null;
                Assert.True(await AnalyticsManager.SendOpenedConnectionEvents());
                Queues.AnalyticsLastSendDate = null;
                Assert.True(await AnalyticsManager.SendCredentialConnectionEvents());

                Assert.Equal(3, server.Bodies.Length);
                Assert.Contains("\"NumberOfRepositories\":3", server.Bodies[0]);
                Assert.Contains("RDG - Gateway", server.Bodies[1]);
                Assert.Contains("OnePassword", server.Bodies[2]);
                Assert.Contains("Default", server.Bodies[2]);
                Assert.Empty(Queues.AnalyticsOpenedConnectionEvents);
                Assert.False(AnalyticsManager.CanSendAnalytics);
            }
        }

        [Fact]
        public void NothingIsRecordedWithoutOptInAndInternetAccess()
        {
            OptionManager.Options.ShareUsageData = false;
            AnalyticsManager.AddFeatureEvent("Backup");
            OptionManager.Options.ShareUsageData = true;
            OptionManager.Options.AllowInternetAccess = false;
            AnalyticsManager.AddFeatureEvent("Backup");
            Assert.Empty(Queues.AnalyticsFeatureEvents);
        }

        [Fact]
        public void EachKeyIsQueuedOnce()
        {
            AnalyticsManager.AddFeatureEvent("Backup", "Online", "A");
            AnalyticsManager.AddFeatureEvent("Backup", "Online", "B");
            AnalyticsManager.AddFeatureEvent("Backup", "Local");
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("DPS", 1, new DPSEventInfo(2)));
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("DPS", 5));
            AnalyticsManager.AddCredentialConnectionEvent("Default");
            AnalyticsManager.AddCredentialConnectionEvent("Default");
            AnalyticsManager.AddCredentialConnectionEvent(new Connection { ConnectionType = ConnectionType.RDG });
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { ConnectionType = ConnectionType.Document, ConnectionSubType = "Pdf" });
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { ConnectionType = ConnectionType.Document, ConnectionSubType = "Pdf", OpenEmbedded = true });

            Assert.Equal(new[] { "Online|A", "Local|" }, Queues.AnalyticsFeatureEvents.Select(e => $"{e.FeatureSubtype}|{e.FeatureSubtype2}"));
            Assert.Equal(2, Queues.AnalyticsDataSourceEvents.Single().NumberOfRepositories);
            Assert.Single(Queues.AnalyticsCredentialConnectionEvents);
            Assert.Equal("External", Queues.AnalyticsOpenedConnectionEvents.Single().OpenMode);
        }

        [Fact]
        public void OpenedConnectionsAreLabelledByTypeSubtypeAndMode()
        {
            var connections = new[]
            {
                new Connection { ConnectionType = ConnectionType.RDG, ConnectionTypeName = "Gateway", OpenEmbedded = true },
                new Connection { ConnectionType = ConnectionType.VPN, ConnectionTypeName = "Script", OpenEmbedded = true, Undocked = true, VPN = { Application = VPNApplication.VPNScript } },
                new Connection { ConnectionType = ConnectionType.VPN, VPN = { Application = VPNApplication.OpenVPN, ApplicationSubType = "Tap" } },
                new Connection { ConnectionType = ConnectionType.Document, ConnectionSubType = "Word" },
                new Connection { ConnectionType = ConnectionType.Command, SubMode = 2 },
                new Connection { ConnectionType = ConnectionType.Command, SubMode = 9 },
                new Connection { ConnectionType = ConnectionType.FileTransfert, SubMode = 3 },
                new Connection { ConnectionType = ConnectionType.RDPConfigured, ConnectionSubType = "Ignored" }
            };
            foreach (var connection in connections)
            {
                AnalyticsManager.AddOpenedConnectionEvent(connection);
            }

            Assert.Equal(new[]
            {
                "RDG - Gateway||Embedded", "VPN - Script||Undocked", "VPN - OpenVPN|Tap|External", "Document|Word|External",
                "Command|SSH Shell|External", "Command||External", "FileTransfert|SCP|External", "RDPConfigured||External"
            }, Queues.AnalyticsOpenedConnectionEvents.Select(e => $"{e.ConnectionType}|{e.ConnectionSubType}|{e.OpenMode}"));
        }

        [Fact]
        public void SendingWaitsFourDaysUnlessTheDateIsUnreadable()
        {
            Queues.AnalyticsLastSendDate = "not a date";
            Assert.True(AnalyticsManager.CanSendAnalytics);
            Queues.AnalyticsLastSendDate = DateTime.UtcNow.AddDays(-3.9).ToString(CultureInfo.InvariantCulture);
            Assert.False(AnalyticsManager.CanSendAnalytics);
            Queues.AnalyticsLastSendDate = DateTime.UtcNow.AddDays(-4.1).ToString(CultureInfo.InvariantCulture);
            Assert.True(AnalyticsManager.CanSendAnalytics);
        }

        [Fact]
        public async Task AFailedPostKeepsTheQueueAndLogsTheError()
        {
            var log = Path.Combine(ApplicationManager.DataFolder, "application.log");
            File.Delete(log);
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { ConnectionType = ConnectionType.WebBrowser });
            using (new AnalyticsServer(500))
            {
                Assert.False(await AnalyticsManager.SendOpenedConnectionEvents());
            }

            Assert.Single(Queues.AnalyticsOpenedConnectionEvents);
            Assert.Null(Queues.AnalyticsLastSendDate);
            Assert.Contains("answered 500", File.ReadAllText(log));
        }
    }
}
