/*
 * Collects anonymous usage events, stores them in the persisted option extension, and sends them
 * in batches to an OpenSearch-backed analytics client. Public Add* methods check CanAddEvent,
 * build an event info and pass it to a private Store* method, which keeps at most one stored item
 * per key and saves the options. Sending happens through SendEvents or the hourly timer, both
 * gated by CanAddEvent and the four-day CanSendAnalytics window. Each Send* method rebuilds event
 * infos from the stored items, posts them, and clears that category and stamps the send date only
 * on success. Initialize must run before any send, because SetApplicationType writes into the
 * ApplicationEventInfo it creates.
 */
using Daldevel.Analytics;
using Daldevel.Analytics.ErrorHandling;
using Daldevel.Analytics.EventInfos;
using Daldevel.Analytics.EventInfos.Connection;
using Daldevel.Analytics.EventInfos.DataSource;
using Daldevel.Analytics.EventInfos.System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class AnalyticsManager
    {
        /// <summary>
        /// Receives AnalyticsException reports from the client configured below and writes only the
        /// exception message to the debug log.
        /// </summary>
        private class ErrorHandler : IErrorHandler
        {
            public void HandleError(AnalyticsException ex)
            {
                LogManager.LogDebug(ex.Message);
            }
        }

        private const string OPENSEARCH_API_URL = "https://telemetry.example:9200";
        private const string OPENSEARCH_PASSWORD = "<OPENSEARCH_PASSWORD>";
        private const string OPENSEARCH_USERNAME = "<OPENSEARCH_USERNAME>";

        /// <summary>
        /// System.Timers.Timer with an interval of 3,600,000 ms; it does nothing until Initialize
        /// starts it, and its Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private static readonly Timer analyticsTimer = new Timer(1 * 60 * 60 * 1000); // 1 hour
        /// <summary>
        /// Created once when the class is first used; the development-computer flag and the error
        /// handler are fixed into its configuration at that point.
        /// </summary>
        private static readonly IAnalyticsClient client = new OpenSearchAnalyticsClient(new OpenSearchAnalyticsConfiguration(OPENSEARCH_API_URL, OPENSEARCH_USERNAME, OPENSEARCH_PASSWORD, SystemManager.IsDevelopmentComputer, new ErrorHandler()));

        /// <summary>
        /// Returns true if the application allow to send informations on the data gathering server
        /// </summary>
        public static bool CanAddEvent
        {
            // All three conditions must hold; a false value makes every Add*, Store* and public
            // Send* method return without doing anything.
            get => ApplicationManager.IsRemoteDesktopManager && SystemManager.AllowInternetAccess && OptionManager.Options.ShareUsageData;
        }

        /// <summary>
        /// Fills the global event settings used by the event infos, then starts the timer; each
        /// call adds one more Elapsed handler, so a second call would run the send chain twice per
        /// tick.
        /// </summary>
        public static void Initialize()
        {
            EventInfosGlobalSettings.ApplicationEventInfo = new ApplicationEventInfo(ApplicationType.RemoteDesktopManager, ApplicationManager.Version, RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant());
            
            EventInfosGlobalSettings.PlatformEventInfo = new PlatformEventInfo(new LinuxPlatformEventInfo(SystemHelper.DistributionID, SystemHelper.DistributionRelease), PlatformType.Linux, SystemHelper.OSVersion.ToString(), string.Empty);

            EventInfosGlobalSettings.InstallIDString = ApplicationManager.ApplicationInstallUniqueID;

            analyticsTimer.Elapsed += AnalyticsTimer_OnElapsed;
            analyticsTimer.Start();
        }

        /// <summary>
        /// Sends the start event straight to the client instead of storing it, so it skips the
        /// four-day window and the per-key deduplication.
        /// </summary>
        public static async void AddApplicationStartEvent()
        {
            if (!CanAddEvent)
            {
                return;
            }

            await client.AddGeneralEvent(new GeneralEventInfo(EventInfosGlobalSettings.DeviceEventInfo, GeneralEventType.ApplicationStart));
        }

        /// <summary>
        /// True if the last send date is unknown or more than four days old
        /// </summary>
        public static bool CanSendAnalytics
        {
            get
            {
                var date = OptionManager.OptionExtension.AnalyticsLastSendDate;

                if (string.IsNullOrEmpty(date))
                {
                    return true;
                }

                // An unparseable stored date counts like a missing one, so sending is allowed
                // rather than blocked forever.
                if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var lastSendDate))
                {
                    return true;
                }

                // The stored date is written from DateTime.UtcNow, so both sides are UTC; for
                // example, a send five days ago gives TotalDays of 5 and returns true, while
                // exactly four days gives false.
                TimeSpan span = DateTime.Now.ToUniversalTime() - lastSendDate;

                if (span.TotalDays > 4)
                {
                    return true;
                }

                return false;
            }
        }

        public static void AddDataSourceEvent(DataSourceEventInfo eventInfo)
        {
            if (!CanAddEvent)
            {
                return;
            }
                        
            StoreDataSourceEvent(eventInfo);
        }

        /// <summary>
        /// Only connections of credential type are recorded; the stored key is the name of their
        /// credential type.
        /// </summary>
        public static void AddCredentialConnectionEvent(Connection connection)
        {
            if (!CanAddEvent || connection is null || connection.ConnectionType != ConnectionType.Credential)
            {
                return;
            }

            StoreCredentialConnectionEvent(new CredentialConnectionEventInfo(connection.Credentials.CredentialType.ToString()));
        }

        /// <summary>
        /// Takes the credential type name directly; null or empty names are ignored.
        /// </summary>
        public static void AddCredentialConnectionEvent(string credentialType)
        {
            if (!CanAddEvent || string.IsNullOrEmpty(credentialType))
            {
                return;
            }

            StoreCredentialConnectionEvent(new CredentialConnectionEventInfo(credentialType));
        }

        public static void AddFeatureEvent(string featureType, string featureSubtype = "", string featureSubtype2 = "")
        {
            if (!CanAddEvent)
            {
                return;
            }

            StoreFeatureEvent(new FeatureEventInfo(featureType, featureSubtype, featureSubtype2));
        }

        /// <summary>
        /// Reduces a connection to three strings (type, subtype, open mode); only type and subtype
        /// form the deduplication key, so the first open mode recorded for a pair is the one kept.
        /// </summary>
        public static void AddOpenedConnectionEvent(Connection connection)
        {
            if (!CanAddEvent || connection is null)
            {
                return;
            }

            string openMode;

            // A connection that is not embedded is "External" whatever its docked state; an
            // embedded one is "Undocked" or "Embedded".
            if (!connection.OpenEmbedded)
            {
                openMode = "External";
            }
            else
            {
                openMode = connection.Undocked ? "Undocked" : "Embedded";
            }

            string connectionType = connection.ConnectionType.ToString();
            string connectionSubType = null;

            // Types not listed keep the plain enum name and a null subtype; for example, an RDG
            // connection becomes "RDG - " followed by its ConnectionTypeName.
            switch (connection.ConnectionType)
            {
                case ConnectionType.RDG:
                    connectionType = $"{ConnectionType.RDG} - {connection.ConnectionTypeName}";
                    break;
                case ConnectionType.VPN:
                    // Script VPNs are named by their connection type name and carry no subtype;
                    // other VPNs use the application name plus its subtype.
                    if(connection.VPN.Application == VPNApplication.VPNScript)
                    {
                        connectionType = $"{ConnectionType.VPN} - {connection.ConnectionTypeName}";
                    }
                    else
                    {
                        connectionType = $"{ConnectionType.VPN} - {connection.VPN.Application}";
                        connectionSubType = connection.VPN.ApplicationSubType;
                    }
                    break;
                case ConnectionType.Document:
                    connectionSubType = connection.ConnectionSubType;
                    break;
                case ConnectionType.Command:
                    {
                        // SubMode values 0 to 3 map to names; any other value leaves the subtype
                        // null.
                        switch (connection.SubMode)
                        {
                            case 0:
                                connectionSubType = "Putty";
                                break;
                            case 1:
                                connectionSubType = "Telnet";
                                break;
                            case 2:
                                connectionSubType = "SSH Shell";
                                break;
                            case 3:
                                connectionSubType = "SSH Tunnel";
                                break;
                        }
                    }
                    break;
                case ConnectionType.FileTransfert:
                    {
                        // For example, a file transfer connection with SubMode 2 is stored as type
                        // "FileTransfert" with subtype "SFTP".
                        switch (connection.SubMode)
                        {
                            case 0:
                                connectionSubType = "Application";
                                break;
                            case 1:
                                connectionSubType = "FTP";
                                break;
                            case 2:
                                connectionSubType = "SFTP";
                                break;
                            case 3:
                                connectionSubType = "SCP";
                                break;
                        }
                    }
                    break;
            }

            StoreOpenedConnectionEvent(new OpenedConnectionEventInfo(connectionType, connectionSubType, openMode));
        }

        /// <summary>
        /// Categories are sent in this order; empty ones are skipped and the chain stops at the first
        /// failure. The steps have no CanSendAnalytics check of their own, so it is checked here.
        /// </summary>
        public static async Task<bool> SendEvents()
        {
            SetApplicationType();

            if (!CanAddEvent || !CanSendAnalytics)
            {
                return false;
            }

            // The send methods return false on an empty list, so the Count checks keep an empty
            // category from being taken as a failure.
            if (OptionManager.OptionExtension.AnalyticsDataSourceEvents.Count > 0 && !await SendDataSourceEvents())
            {
                return false;
            }

            if (OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Count > 0 && !await SendOpenedConnectionEvents())
            {
                return false;
            }

            if (OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Count > 0 && !await SendCredentialConnectionEvents())
            {
                return false;
            }

            // No Count check here, because SendFeatureEvents returns true on its own when there is
            // nothing to send.
            if (!await SendFeatureEvents())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when disallowed, empty, or when the client reports failure; on failure the
        /// stored items are kept for the next attempt.
        /// </summary>
        public static async Task<bool> SendOpenedConnectionEvents()
        {
            if (!CanAddEvent || OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Count < 1)
            {
                return false;
            }

            List<OpenedConnectionEventInfo> eventsInfos = new List<OpenedConnectionEventInfo>();

            foreach (AnalyticsOpenedConnectionEventItem eventItem in OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents)
            {
                eventsInfos.Add(new OpenedConnectionEventInfo(eventItem.ConnectionType, eventItem.ConnectionSubType, eventItem.OpenMode));
            }

            // Keeps the first event for each type and subtype pair, matching the key used when
            // storing.
            eventsInfos = eventsInfos.GroupBy(x => (x.ConnectionType, x.ConnectionSubType)).Select(y => y.First()).ToList();

            if (!await client.AddOpenedConnectionEvents(eventsInfos.ToArray()))
            {
                return false;
            }

            // Each successful category stamps the send date, so once any category succeeds,
            // CanSendAnalytics stays false for four days even if a later category fails.
            OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Clear();
            OptionManager.OptionExtension.AnalyticsLastSendDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            OptionManager.SaveOptionExtension();

            return true;
        }

        public static async Task<bool> SendDataSourceEvents()
        {
            if (!CanAddEvent || OptionManager.OptionExtension.AnalyticsDataSourceEvents.Count < 1)
            {
                return false;
            }

            List<DataSourceEventInfo> eventsInfos = new List<DataSourceEventInfo>();

            foreach (AnalyticsDataSourceEventItem eventItem in OptionManager.OptionExtension.AnalyticsDataSourceEvents)
            {
                DataSourceEventInfo dataSourceEventInfo = null;

                // Stored types are compared with enum member names; SQL Server and DPS entries
                // carry extra details, and any other type sends only its type and connection
                // count.
                if (eventItem.Type == nameof(DataSourceType.SQlServer))
                {
                    dataSourceEventInfo = new DataSourceEventInfo(eventItem.Type, eventItem.NumberOfConnections, new SQLServerEventInfo(eventItem.LoginMode, eventItem.IsAzure, eventItem.NumberOfRepositories));
                }
                else if (eventItem.Type == nameof(DataSourceType.DPS))
                {
                    dataSourceEventInfo = new DataSourceEventInfo(eventItem.Type, eventItem.NumberOfConnections, new DPSEventInfo(eventItem.NumberOfRepositories));
                }
                else
                {
                    dataSourceEventInfo = new DataSourceEventInfo(eventItem.Type, eventItem.NumberOfConnections);
                }

                eventsInfos.Add(dataSourceEventInfo);
            }

            // Only one event per data source type is sent; later entries with the same type are
            // dropped.
            eventsInfos = eventsInfos.GroupBy(x => x.Type).Select(y => y.First()).ToList();

            if (!await client.AddDataSourceEvents(eventsInfos.ToArray()))
            {
                return false;
            }

            OptionManager.OptionExtension.AnalyticsDataSourceEvents.Clear();
            OptionManager.OptionExtension.AnalyticsLastSendDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            OptionManager.SaveOptionExtension();

            return true;
        }

        public static async Task<bool> SendCredentialConnectionEvents()
        {
            if (!CanAddEvent || OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Count < 1)
            {
                return false;
            }

            List<CredentialConnectionEventInfo> eventsInfos = new List<CredentialConnectionEventInfo>();

            foreach (AnalyticsCredentialConnectionEventItem eventItem in OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents)
            {
                eventsInfos.Add(new CredentialConnectionEventInfo(eventItem.CredentialType));
            }

            // Deduplicates by credential type, the same key StoreCredentialConnectionEvent uses.
            eventsInfos = eventsInfos.GroupBy(x => x.CredentialType).Select(y => y.First()).ToList();

            if (!await client.AddCredentialConnectionEvents(eventsInfos.ToArray()))
            {
                return false;
            }

            OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Clear();
            OptionManager.OptionExtension.AnalyticsLastSendDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            OptionManager.SaveOptionExtension();

            return true;
        }

        /// <summary>
        /// Store methods repeat the CanAddEvent check and save the options after every new item, so
        /// a recorded event persists across restarts until it is sent.
        /// </summary>
        private static void StoreOpenedConnectionEvent(OpenedConnectionEventInfo info)
        {
            if (!CanAddEvent)
            {
                return;
            }

            // An existing item with the same type and subtype stops the add, so repeated openings
            // of the same kind of connection are stored once.
            if (OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Any(x => x.ConnectionType == info.ConnectionType && x.ConnectionSubType == info.ConnectionSubType))
            {
                return;
            }

            OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Add(new AnalyticsOpenedConnectionEventItem(info.ConnectionType, info.ConnectionSubType, info.OpenMode));
            OptionManager.SaveOptionExtension();
        }

        private static void StoreCredentialConnectionEvent(CredentialConnectionEventInfo info)
        {
            if (!CanAddEvent)
            {
                return;
            }

            if (OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Any(x => x.CredentialType == info.CredentialType))
            {
                return;
            }

            OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Add(new AnalyticsCredentialConnectionEventItem(info.CredentialType));
            OptionManager.SaveOptionExtension();
        }

        private static void StoreDataSourceEvent(DataSourceEventInfo info)
        {
            if (!CanAddEvent)
            {
                return;
            }

            // One stored item per data source type; a second event for the same type is ignored
            // even if its counts differ.
            if (OptionManager.OptionExtension.AnalyticsDataSourceEvents.Any(x => x.Type == info.Type))
            {
                return;
            }

            OptionManager.OptionExtension.AnalyticsDataSourceEvents.Add(new AnalyticsDataSourceEventItem(info));
            OptionManager.SaveOptionExtension();
        }

        private static void StoreFeatureEvent(FeatureEventInfo info)
        {
            if (!CanAddEvent)
            {
                return;
            }

            // The feature key is type plus first subtype; events that differ only in the second
            // subtype are not stored again.
            if (OptionManager.OptionExtension.AnalyticsFeatureEvents.Any(x => x.FeatureType == info.FeatureType && x.FeatureSubtype == info.FeatureSubtype))
            {
                return;
            }

            OptionManager.OptionExtension.AnalyticsFeatureEvents.Add(new AnalyticsFeatureEventItem(info.FeatureType, info.FeatureSubtype, info.FeatureSubtype2));
            OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// Has no CanAddEvent check of its own and returns true when empty, unlike the other send
        /// methods, so callers must check first.
        /// </summary>
        private static async Task<bool> SendFeatureEvents()
        {
            if (OptionManager.OptionExtension.AnalyticsFeatureEvents.Count < 1)
            {
                return true;
            }

            List<FeatureEventInfo> eventsInfos = new List<FeatureEventInfo>();

            foreach (AnalyticsFeatureEventItem eventItem in OptionManager.OptionExtension.AnalyticsFeatureEvents)
            {
                eventsInfos.Add(new FeatureEventInfo(eventItem.FeatureType, eventItem.FeatureSubtype, eventItem.FeatureSubtype2));
            }

            eventsInfos = eventsInfos.GroupBy(x => (x.FeatureType, x.FeatureSubtype)).Select(y => y.First()).ToList();

            if (!await client.AddFeatureEvents(eventsInfos.ToArray()))
            {
                return false;
            }

            OptionManager.OptionExtension.AnalyticsFeatureEvents.Clear();
            OptionManager.OptionExtension.AnalyticsLastSendDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            OptionManager.SaveOptionExtension();

            return true;
        }

        /// <summary>
        /// The launcher check comes first, then the data source kind; it overwrites the name set in
        /// Initialize and runs before the CanAddEvent check, so the name is updated even when
        /// nothing is sent.
        /// </summary>
        private static void SetApplicationType()
        {
            if (LauncherManager.IsLauncher)
            {
                EventInfosGlobalSettings.ApplicationEventInfo.Name = ApplicationType.RemoteDesktopManagerLauncher.ToString();
            }
            else if (!DataSourceManager.IsEnterpriseDataSource)
            {
                EventInfosGlobalSettings.ApplicationEventInfo.Name = ApplicationType.RemoteDesktopManagerCommunity.ToString();
            }
            else
            {
                EventInfosGlobalSettings.ApplicationEventInfo.Name = ApplicationType.RemoteDesktopManager.ToString();
            }
        }

        /// <summary>
        /// Runs the same chain as SendEvents except the feature step, so feature events are sent
        /// only through SendEvents.
        /// </summary>
        private static async void AnalyticsTimer_OnElapsed(object sender, ElapsedEventArgs e)
        {
            SetApplicationType();

            if (!CanAddEvent || !CanSendAnalytics)
            {
                return;
            }

            if (OptionManager.OptionExtension.AnalyticsDataSourceEvents.Count > 0 && !await SendDataSourceEvents())
            {
                // A failed step stops the timer, so no further hourly attempts run until
                // it is started again.
                analyticsTimer.Stop();
                return;
            }

            if (OptionManager.OptionExtension.AnalyticsOpenedConnectionEvents.Count > 0 && !await SendOpenedConnectionEvents())
            {
                analyticsTimer.Stop();
                return;
            }

            if (OptionManager.OptionExtension.AnalyticsCredentialConnectionEvents.Count > 0 && !await SendCredentialConnectionEvents())
            {
                analyticsTimer.Stop();
                return;
            }
        }
    }
}
