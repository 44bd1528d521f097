// Stand-in for the online backup service and its client proxy: the backups live in the folder
// that ONLINE_BACKUP_FOLDER names (else one in the user's application data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Daldevel.RemoteDesktopManager.Rpc
{
    public class CloudWebProxy
    {
        private static readonly object sync = new object();

        private bool logged;

        private static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ONLINE_BACKUP_FOLDER");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OnlineBackup") : folder;
            }
        }

        /// <summary>
        /// Signs in; refused when the service's folder can't be had.
        /// </summary>
        public bool Login()
        {
            try
            {
                Directory.CreateDirectory(Folder);
                logged = true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                logged = false;
            }

            return logged;
        }

        public RDMOSaveBackupResult SaveBackupHistory(RDMOSaveBackupInfo info, byte[] data)
        {
            return Call(RDMOSaveBackupResult.Unauthorized, () =>
            {
                // IDs are never reused, so a deleted entry's ID can't name a newer one.
                var lastID = Path.Combine(DataSourceFolder(info.DataSourceName), "last.id");
                Directory.CreateDirectory(DataSourceFolder(info.DataSourceName));
                var id = (File.Exists(lastID) ? int.Parse(File.ReadAllText(lastID)) : 0) + 1;
                File.WriteAllText(lastID, id.ToString());
                var history = ReadHistory(info.DataSourceName);
                var entry = new RDMOBackupHistory
                {
                    ID = id,
                    MachineName = info.MachineName,
                    UserName = info.UserName,
                    EntryCount = info.EntryCount,
                    ItemCount = info.ItemCount,
                    ManualBackup = info.ManualBackup,
                    Star = info.Star
                };
                File.WriteAllBytes(DataPath(info.DataSourceName, entry.ID), data);
                history.Add(entry);
                WriteHistory(info.DataSourceName, history);
                return RDMOSaveBackupResult.Success;
            });
        }

        public string[] GetBackupDataSources()
        {
            return Call(null, () => Directory.GetDirectories(Folder).Select(d => Uri.UnescapeDataString(Path.GetFileName(d))).ToArray());
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public RDMOBackupHistory[] GetBackupHistory(string dataSourceName)
        {
            return Call(null, () => ReadHistory(dataSourceName).OrderByDescending(h => h.ID).ToArray());
        }

        public byte[] RestoreBackupHistory(string dataSourceName, int id)
        {
            return Call(null, () => File.Exists(DataPath(dataSourceName, id)) ? File.ReadAllBytes(DataPath(dataSourceName, id)) : null);
        }

        public RDMOSaveBackupResult UpdateBackupHistory(RDMOUpdateBackupInfo info, byte[] data)
        {
            return Update(info.DataSourceName, info.ID, entry => File.WriteAllBytes(DataPath(info.DataSourceName, info.ID), data));
        }

        public RDMOSaveBackupResult SaveBackupHistoryNote(string dataSourceName, int id, string note)
        {
            return Update(dataSourceName, id, entry => entry.Note = note);
        }

        public RDMOSaveBackupResult StarBackupHistory(string dataSourceName, int id, bool star)
        {
            return Update(dataSourceName, id, entry => entry.Star = star);
        }

        public Task<SaveResult> DeleteBackup(string dataSourceName)
        {
            return Task.FromResult(Call(SaveResult.Unauthorized, () =>
            {
                if (!Directory.Exists(DataSourceFolder(dataSourceName)))
                {
                    return SaveResult.NotFound;
                }

                Directory.Delete(DataSourceFolder(dataSourceName), true);
                return SaveResult.Success;
            }));
        }

        public Task<SaveResult> DeleteBackupHistory(string dataSourceName, int id)
        {
            return Task.FromResult(Call(SaveResult.Unauthorized, () =>
            {
                var history = ReadHistory(dataSourceName);
                if (history.RemoveAll(h => h.ID == id) == 0)
                {
                    return SaveResult.NotFound;
                }

                File.Delete(DataPath(dataSourceName, id));
                WriteHistory(dataSourceName, history);
                return SaveResult.Success;
            }));
        }

        private RDMOSaveBackupResult Update(string dataSourceName, int id, Action<RDMOBackupHistory> change)
        {
            return Call(RDMOSaveBackupResult.Unauthorized, () =>
            {
                var history = ReadHistory(dataSourceName);
                var entry = history.FirstOrDefault(h => h.ID == id);
                if (entry == null)
                {
                    return RDMOSaveBackupResult.Error;
                }

                change(entry);
                WriteHistory(dataSourceName, history);
                return RDMOSaveBackupResult.Success;
            });
        }

        private T Call<T>(T unauthorized, Func<T> call)
        {
            lock (sync)
            {
                return logged ? call() : unauthorized;
            }
        }

        private static string DataSourceFolder(string dataSourceName) => Path.Combine(Folder, Uri.EscapeDataString(dataSourceName));

        private static string DataPath(string dataSourceName, int id) => Path.Combine(DataSourceFolder(dataSourceName), id + ".bak");

        private static List<RDMOBackupHistory> ReadHistory(string dataSourceName)
        {
            var path = Path.Combine(DataSourceFolder(dataSourceName), "history.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<List<RDMOBackupHistory>>(File.ReadAllText(path)) : new List<RDMOBackupHistory>();
        }

        private static void WriteHistory(string dataSourceName, List<RDMOBackupHistory> history)
        {
            File.WriteAllText(Path.Combine(DataSourceFolder(dataSourceName), "history.json"), JsonConvert.SerializeObject(history));
        }
    }
}
