/*
 * Tests the static AnalyticsManager through the option store that holds its event queues. The
 * constructor runs before each test: it turns usage sharing and internet access on, empties every
 * queue, clears the last-send date and calls Initialize again, so no event or send date carries
 * over between tests. Tests that post run an AnalyticsServer on loopback and read the bodies it
 * received, in order. The checks cover which events get queued, the labels recorded for opened
 * connections, the four-day wait between sends, and a failed post that keeps its queue and writes
 * to the log.
 */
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
        /// <summary>
        /// Alias for the option store that holds the queued events and the last-send date; tests
        /// read and reset it directly.
        /// </summary>
        private static readonly OptionExtension queues = OptionManager.OptionExtension;

        public AnalyticsManagerTests()
        {
            OptionManager.Options.ShareUsageData = true;
            OptionManager.Options.AllowInternetAccess = true;
            queues.AnalyticsOpenedConnectionEvents.Clear();
            queues.AnalyticsDataSourceEvents.Clear();
            queues.AnalyticsCredentialConnectionEvents.Clear();
            queues.AnalyticsFeatureEvents.Clear();
            // With no send date left from an earlier test, a send is not held back by the four-day
            // wait.
            queues.AnalyticsLastSendDate = null;
            AnalyticsManager.Initialize();
        }

        [Fact]
        public void InitializeSetsTheDeviceAndStartsTheHourlySend()
        {
            var device = EventInfosGlobalSettings.DeviceEventInfo;
            Assert.Equal(ApplicationManager.Version, device.Application.Version);
            Assert.Equal("debian", device.Platform.Linux.DistributionID);
            Assert.Equal(queues.ApplicationInstallUniqueID, device.InstallID);
            // The timer is a private static field, so reflection reads it; if the field is
            // renamed, GetField returns null and the test throws.
            var timer = typeof(AnalyticsManager).GetField("analyticsTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(((Timer)timer).Enabled);
        }

        [Fact]
        public void ApplicationStartIsSentAtOnce()
        {
            // The server sets OPENSEARCH_API_URL, so posts made inside this block reach it;
            // disposing closes the listener.
            using (var server = new AnalyticsServer())
            {
                AnalyticsManager.AddApplicationStartEvent();
                // AddApplicationStartEvent returns nothing to await, so WaitForBody polls for up
                // to ten seconds until the first body arrives.
                Assert.Contains(queues.ApplicationInstallUniqueID, server.WaitForBody());
                Assert.Contains("ApplicationStart", server.Bodies[0]);
            }
        }

        [Fact]
        public async Task RecordedEventsAreSavedAndSent()
        {
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("SQlServer", 12, new SQLServerEventInfo("Integrated", true, 3)));
            AnalyticsManager.AddCredentialConnectionEvent(new Connection { ConnectionType = ConnectionType.Credential });
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { ConnectionType = ConnectionType.RDG, ConnectionTypeName = "Gateway" });
            // Adding events saves the queues to OptionExtension.xml in the data folder, so the
            // event is on disk before any send.
            Assert.Contains("RDG - Gateway", File.ReadAllText(Path.Combine(ApplicationManager.DataFolder, "OptionExtension.xml")));

            using (var server = new AnalyticsServer())
            {
                Assert.True(await AnalyticsManager.SendEvents());
                // One body is posted per category, in this order: data source, opened connection,
                // credential connection.
                Assert.Contains("Integrated", server.Bodies[0]);
                Assert.Contains("RDG - Gateway", server.Bodies[1]);
                Assert.Contains("Default", server.Bodies[2]);
                Assert.Empty(queues.AnalyticsCredentialConnectionEvents);
                // A successful send empties the queues and records the send date, so another send
                // is refused right away.
                Assert.False(AnalyticsManager.CanSendAnalytics);

                // Empty categories are skipped.
                queues.AnalyticsLastSendDate = null;
                AnalyticsManager.AddFeatureEvent("Sync");
                Assert.True(await AnalyticsManager.SendEvents());
                // Index 3 means this send added exactly one body, so the three emptied queues
                // posted nothing.
                Assert.Contains("Sync", server.Bodies[3]);
            }
        }

        [Fact]
        public void EachKeyIsQueuedOnceAndOnlyAfterOptIn()
        {
            OptionManager.Options.ShareUsageData = false;
            // With sharing off, this event is dropped, not held until sharing is turned back on.
            AnalyticsManager.AddFeatureEvent("Sync");
            OptionManager.Options.ShareUsageData = true;
            AnalyticsManager.AddFeatureEvent("Backup", "Online", "A");
            // Same type and subtype as the previous event, so it is not queued and subtype2 "A"
            // stays.
            AnalyticsManager.AddFeatureEvent("Backup", "Online", "B");
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("DPS", 1, new DPSEventInfo(2)));
            // Also ignored: the first DPS event, whose recorded repository count is 2, is the one
            // kept.
            AnalyticsManager.AddDataSourceEvent(new DataSourceEventInfo("DPS", 5));
            AnalyticsManager.AddOpenedConnectionEvent(new Connection());
            // Both connections share the default label, so only the first is queued, with mode
            // External.
            AnalyticsManager.AddOpenedConnectionEvent(new Connection { OpenEmbedded = true });
            OptionManager.Options.AllowInternetAccess = false;
            // With internet access off, even a credential key not seen before is not queued.
            AnalyticsManager.AddCredentialConnectionEvent("Windows");

            Assert.Equal("A", queues.AnalyticsFeatureEvents.Single().FeatureSubtype2);
            Assert.Equal(2, queues.AnalyticsDataSourceEvents.Single().NumberOfRepositories);
            Assert.Equal("External", queues.AnalyticsOpenedConnectionEvents.Single().OpenMode);
            Assert.Empty(queues.AnalyticsCredentialConnectionEvents);
        }

        [Fact]
        public void OpenedConnectionsAreLabelledByTypeSubtypeAndMode()
        {
            // Each connection yields one label "type|subtype|mode": the mode is External, Embedded
            // when OpenEmbedded is set, or Undocked when Undocked is also set.
            foreach (var connection in new[]
            {
                new Connection { ConnectionType = ConnectionType.RDG, ConnectionTypeName = "Gateway", OpenEmbedded = true },
                new Connection { ConnectionType = ConnectionType.VPN, ConnectionTypeName = "Script", OpenEmbedded = true, Undocked = true, VPN = { Application = VPNApplication.VPNScript } },
                new Connection { ConnectionType = ConnectionType.VPN, VPN = { ApplicationSubType = "Tap" } },
                new Connection { ConnectionType = ConnectionType.Document, ConnectionSubType = "Word" },
                new Connection { ConnectionType = ConnectionType.Command, SubMode = 2 },
                new Connection { ConnectionType = ConnectionType.FileTransfert, SubMode = 3 },
                new Connection { ConnectionSubType = "Ignored" }
            })
            {
                AnalyticsManager.AddOpenedConnectionEvent(connection);
            }

            // For example, Command with SubMode 2 is labelled SSH Shell and FileTransfert with
            // SubMode 3 is labelled SCP. A VPN with no name reads OpenVPN, and a default
            // connection is RDPConfigured with its subtype dropped.
            Assert.Equal(new[]
            {
                "RDG - Gateway||Embedded", "VPN - Script||Undocked", "VPN - OpenVPN|Tap|External", "Document|Word|External",
                "Command|SSH Shell|External", "FileTransfert|SCP|External", "RDPConfigured||External"
            }, queues.AnalyticsOpenedConnectionEvents.Select(e => $"{e.ConnectionType}|{e.ConnectionSubType}|{e.OpenMode}"));
        }

        [Fact]
        public void SendingWaitsFourDaysUnlessTheDateIsUnreadable()
        {
            queues.AnalyticsLastSendDate = "not a date";
            Assert.True(AnalyticsManager.CanSendAnalytics);
            // 3.9 days ago, written in the invariant culture so it parses back, is still inside
            // the four-day wait.
            queues.AnalyticsLastSendDate = DateTime.UtcNow.AddDays(-3.9).ToString(CultureInfo.InvariantCulture);
            Assert.False(AnalyticsManager.CanSendAnalytics);
        }

        [Fact]
        public async Task AFailedPostKeepsTheQueueAndLogsTheError()
        {
            var log = Path.Combine(ApplicationManager.DataFolder, "application.log");
            // The log is deleted first, so the check below sees only what this test wrote.
            File.Delete(log);
            AnalyticsManager.AddOpenedConnectionEvent(new Connection());
            using (new AnalyticsServer(500))
            {
                // A 500 answer makes the send return false without throwing, and the queued event
                // is left in place.
                Assert.False(await AnalyticsManager.SendOpenedConnectionEvents());
            }

            Assert.Single(queues.AnalyticsOpenedConnectionEvents);
            Assert.Contains("answered 500", File.ReadAllText(log));
        }
    }
}
