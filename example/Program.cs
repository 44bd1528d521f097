/*
 * Runs a scripted walk through the managers: it sets two in-memory options, records an opened web
 * connection and sends analytics, runs BatchActionManager.Actions[0] on that connection, and
 * registers itself as an application tool. It then backs up two connections as XML text and
 * restores the first entry of that backup history. It finally reads a OnePassword item from a
 * local data folder and lists vaults after a service-account sign-in. Program implements
 * IApplicationToolAddOn only so it can register itself.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using RemoteDesktopManager.AddOn;
using System;
using System.Linq;
using System.Text;

namespace Example
{
    /// <summary>
    /// Example.exe DATA-FOLDER PASSWORD ITEM-UUID SERVICE-ACCOUNT-TOKEN: calls each manager once.
    /// </summary>
    internal class Program : IApplicationToolAddOn
    {
        public Guid AddOnID { get; } = Guid.NewGuid();

        private static void Main(string[] args)
        {
            // Set before any manager is called, so every later call in this run sees them.
            OptionManager.Options.ShareUsageData = true;
            OptionManager.Options.BackupPassword = "example";
            AnalyticsManager.Initialize();
            var web = new Connection { ConnectionType = ConnectionType.WebBrowser };
            AnalyticsManager.AddOpenedConnectionEvent(web);
            Console.WriteLine($"Analytics sent: {AnalyticsManager.SendEvents().Result}");

            var result = BatchActionManager.ExecuteBatchAction(BatchActionManager.Actions[0], web, new BatchActionParameter { Enabled = true });
            Console.WriteLine($"Automatic web login: {result.Status}, {web.AutomaticWebLogin}");

            ApplicationToolManager.RegisterAddOn(new Program(), true);
            Console.WriteLine($"Application tools: {ApplicationToolManager.ApplicationToolAddOns.Length}");

            // The connections travel as text: SerializationManager's UTF-8 XML bytes of a
            // Connection array decoded back to a string.
            var connections = Encoding.UTF8.GetString(SerializationManager.SaveObjectToBytes(new[] { web, new Connection() }));
            var dataSource = new BaseConnectionDataSource { OnlineBackupDataSourceName = "Example" };
            Console.WriteLine($"Backup: {OnlineBackupManager.Backup(dataSource, connections, 2, 0, true)}");
            // Restores the first history entry under the same name given as
            // OnlineBackupDataSourceName.
            var restored = OnlineBackupManager.Restore("Example", OnlineBackupManager.GetBackupHistory("Example")[0].ID);
            Console.WriteLine($"Restored: {string.Join(", ", restored.Select(c => c.ConnectionType))}");

            OnePasswordManager.GetKeyChain(args[0], args[1]).TryGetItem(args[2], out var item);
            // The ?. operators keep the output line from throwing when item is null.
            Console.WriteLine($"1Password item: {item?.Title} ({item?.Username})");

            // Only the token and a sign-in host are passed, with ServiceAccount login; the other
            // parameters are null.
            OnePasswordManager.Initialize(null, args[3], null, null, "my.1password.com", OnePasswordLoginMethod.ServiceAccount);
            Console.WriteLine($"1Password vaults: {string.Join(", ", OnePasswordManager.Vaults.Select(v => v.Name))}");
        }
    }
}
