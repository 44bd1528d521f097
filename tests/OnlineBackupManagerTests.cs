/*
 * Tests OnlineBackupManager with ONLINE_BACKUP_FOLDER set to a fixed temporary folder and
 * BackupPassword in the options as the password. Each test instance has a new data-source name, so
 * its backup history is kept apart from other tests' history. Every backup serializes the same two
 * connections, and a restore is checked by comparing the restored IDs with the originals. The
 * tests cover backup and restore, notes, stars and deletes, a restore under the wrong password,
 * and entries in the older format. Those are written through the manager's private ProtectBackup,
 * and a later backup then offers to remove or re-encrypt them. Dialogs are answered with
 * DialogAnswers.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Rpc;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Tests.DialogAnswers;

namespace Tests
{
    public class OnlineBackupManagerTests
    {
        /// <summary>
        /// A new Guid name per instance keeps each test's history separate, because the folder path
        /// is the same for every test.
        /// </summary>
        private readonly BaseConnectionDataSource dataSource = new BaseConnectionDataSource { OnlineBackupDataSourceName = Guid.NewGuid().ToString() };
        private readonly Connection[] connections = { new Connection { ConnectionType = ConnectionType.RDG }, new Connection { ConnectionType = ConnectionType.WebBrowser } };

        public OnlineBackupManagerTests()
        {
            Environment.SetEnvironmentVariable("ONLINE_BACKUP_FOLDER", Path.Combine(Path.GetTempPath(), "online-backup-tests"));
            OptionManager.Options.BackupPassword = "backup";
        }

        private string Name => dataSource.OnlineBackupDataSourceName;

        /// <summary>
        /// Rebuilt on each read from the same two connections, so every backup stores the same
        /// content.
        /// </summary>
        private string Saved => Encoding.UTF8.GetString(SerializationManager.SaveObjectToBytes(connections));

        /// <summary>
        /// The 2 and 1 are the entry and item counts stored with the history entry, and true marks
        /// it as a manual backup; the first test reads all three back.
        /// </summary>
        private RDMOSaveBackupResult Backup() => OnlineBackupManager.Backup(dataSource, Saved, 2, 1, true);

        /// <summary>
        /// Compares connection IDs in order, so the restored list must keep the saved order.
        /// </summary>
        private void AssertRestored(int id) => Assert.Equal(connections.Select(c => c.ID), OnlineBackupManager.Restore(Name, id).Select(c => c.ID));

        // Saves an entry in the old format, through the manager's own old writer.
        private void SaveOldFormat()
        {
            // ProtectBackup is private, so it is found by name and parameter types; if either
            // changes, GetMethod returns null and Invoke throws.
            var protect = typeof(OnlineBackupManager).GetMethod("ProtectBackup", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(Stream) }, null);
            var old = (MemoryStream)protect.Invoke(null, new object[] { new MemoryStream(Encoding.UTF8.GetBytes(Saved)) });
            CloudManager.EnsureLogged();
            // The bytes go straight through the web proxy, not through Backup, so the entry is
            // stored exactly as ProtectBackup produced it.
            CloudManager.WebProxy.SaveBackupHistory(new RDMOSaveBackupInfo { DataSourceName = Name }, old.ToArray());
        }

        [Fact]
        public void BackupIsListedAndRestored()
        {
            Assert.Equal(RDMOSaveBackupResult.Success, Backup());
            Assert.Contains(Name, OnlineBackupManager.GetBackupDataSources());
            var entry = OnlineBackupManager.GetBackupHistory(Name).Single();
            Assert.Equal((2, 1, true), (entry.EntryCount, entry.ItemCount, entry.ManualBackup));
            AssertRestored(entry.ID);

            OptionManager.Options.BackupPassword = null;
            // With no backup password the backup gives Error; a data source with no backup name
            // gives Unauthorized.
            Assert.Equal(RDMOSaveBackupResult.Error, Backup());
            Assert.Equal(RDMOSaveBackupResult.Unauthorized, OnlineBackupManager.Backup(new BaseConnectionDataSource(), Saved, 2, 1, true));
        }

        [Fact]
        public void EntriesAreNotedStarredAndDeleted()
        {
            Backup();
            // Two backups create history entries 1 and 2; the note and star go on entry 1.
            Backup();
            Assert.Equal(RDMOSaveBackupResult.Success, OnlineBackupManager.SaveBackupHistoryNote(Name, 1, "before upgrade"));
            Assert.Equal(RDMOSaveBackupResult.Success, OnlineBackupManager.StarBackupHistory(Name, 1, true));
            // Entry 1 comes last in the history list, after entry 2.
            Assert.Equal(("before upgrade", true), OnlineBackupManager.GetBackupHistory(Name).Select(h => (h.Note, h.Star)).Last());

            Assert.Equal(RDMODeleteResult.Success, OnlineBackupManager.DeleteBackupHistory(Name, 1));
            // Deleting the same entry again reports NotFound, not Success.
            Assert.Equal(RDMODeleteResult.NotFound, OnlineBackupManager.DeleteBackupHistory(Name, 1));
            Assert.Equal(2, OnlineBackupManager.GetBackupHistory(Name).Single().ID);
            Assert.Equal(RDMODeleteResult.Success, OnlineBackupManager.DeleteBackup(Name));
            // DeleteBackup removes the data source's whole history, so a second call gives
            // NotFound.
            Assert.Equal(RDMODeleteResult.NotFound, OnlineBackupManager.DeleteBackup(Name));
        }

        [Fact]
        public void AWrongPasswordShowsTheDecryptError()
        {
            Backup();
            // The backup was made with "backup"; the restore now uses "other".
            OptionManager.Options.BackupPassword = "other";
            using (var dialogs = new DialogAnswers(Click("OK")))
            {
                Assert.Null(OnlineBackupManager.Restore(Name, 1));
                // The failed restore returns null and shows a single dialog holding the decrypt
                // error, which is answered with OK.
                Assert.Contains(MsgResources.UnableToDecryptTheData, dialogs.Seen.Single());
            }
        }

        [Fact]
        public void OldBackupsAreRestoredRemovedOrKeptOnCancel()
        {
            SaveOldFormat();
            // The old-format entry 1 restores directly.
            AssertRestored(1);
            // The first dialog is canceled, so Backup throws; the next time, the remove option is
            // checked before OK is clicked.
            using (new DialogAnswers(Click("Cancel"), Click("OK", "Remove the old backups")))
            {
                Assert.Throws<UserCancelConnectionException>(() => Backup());
                Assert.Equal(RDMOSaveBackupResult.Success, Backup());
            }

            // The old backups are removed after Backup returns, so the test polls for up to ten
            // seconds until only the new entry, ID 2, remains.
            Assert.True(SpinWait.SpinUntil(() => OnlineBackupManager.GetBackupHistory(Name).Length == 1, 10000));
            AssertRestored(2);
        }

        [Fact]
        public void OldBackupsAreReencryptedAndOnesThatDoNotDecryptAreKept()
        {
            OptionManager.Options.BackupPassword = "before";
            Backup();
            // Entry 1 is a new-format backup made under "before"; entry 2 is in the old format.
            SaveOldFormat();
            OptionManager.Options.BackupPassword = "backup";
            using (var dialogs = new DialogAnswers(Click("OK", "Re-encrypt the old backups with the backup password"), Click("OK"), Click("OK")))
            {
                Assert.Equal(RDMOSaveBackupResult.Success, Backup());
                // The re-encryption dialogs appear after Backup returns. DoEvents pumps messages
                // so the WinForms timer in DialogAnswers can answer them while this thread waits.
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return dialogs.Seen.Count == 2; }, 20000));
                // A fixed pause after the second dialog lets the rewrite finish before the stored
                // entry is read.
                Thread.Sleep(2000);
                Assert.Null(UnsafeEncryptionManager.Deobfuscate(CloudManager.WebProxy.RestoreBackupHistory(Name, 2), "{ONLINE-BACKUP-OBFUSCATION-KEY}"));
                AssertRestored(2);
                OptionManager.Options.BackupPassword = "before";
                // Entry 1 can't be decrypted with "backup", so it is left as it was and still
                // restores with "before".
                AssertRestored(1);
            }
        }
    }
}
