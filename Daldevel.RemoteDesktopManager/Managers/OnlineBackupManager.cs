using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Daldevel.Cryptography;
using Daldevel.Cryptography.Argon2;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Rpc;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
  public static class OnlineBackupManager
  {
    /// <summary>
    /// Serialized envelope of an encrypted backup; both fields are base64. DerivationParams carries
    /// the Argon2 parameters that restore needs to derive the same key again.
    /// </summary>
    public class EncryptionResult
    {
      public string Data;
      public string DerivationParams;
    }

    /// <summary>
    /// Error when not logged in, when the data source is null or when the backup password is blank;
    /// Unauthorized when the data source has no backup name. A UserCancelConnectionException from
    /// CleanBackups propagates out of this method.
    /// </summary>
    public static RDMOSaveBackupResult Backup(BaseConnectionDataSource dataSource, string connections, int entryCount, int itemCount, bool manualBackup, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged() || dataSource == null)
      {
        return RDMOSaveBackupResult.Error;
      }

      if(string.IsNullOrEmpty(dataSource.OnlineBackupDataSourceName))
      {
        return RDMOSaveBackupResult.Unauthorized;
      }

      var password = BackupManager.GetBackupPassword();

      if (string.IsNullOrWhiteSpace(password))
      {
        return RDMOSaveBackupResult.Error;
      }

      // Runs before the save; any remove or re-encrypt task it starts may still be running while
      // the new backup is stored.
      CleanBackups(dataSource);
      
      var backupData = ProtectBackup(connections, password);
            
      var backupInfo = new RDMOSaveBackupInfo
      {
        DataSourceName = dataSource.OnlineBackupDataSourceName,
        MachineName = EnvironmentUtils.MachineName,
        UserName = EnvironmentUtils.UserName,
        EntryCount = entryCount,
        ItemCount = itemCount,
        ManualBackup = manualBackup,
        Star = false,
      };

      var result = CloudManager.WebProxy.SaveBackupHistory(backupInfo, backupData);
      if (result == RDMOSaveBackupResult.Unauthorized && !tokenRefreshed)
      {
        // The single retry repeats every step, including the password lookup and CleanBackups, so
        // the cleanup prompt can appear twice.
        return Backup(dataSource, connections, entryCount, itemCount, manualBackup, true);
      }

      return result;
    }

    public static RDMODeleteResult DeleteBackup(string dataSourceName, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        return RDMODeleteResult.Unauthorized;
      }

      // .Result blocks the calling thread until the server answers.
      var result = CloudManager.WebProxy.DeleteBackup(dataSourceName).Result.ToRDMODeleteResult();
      if (result == RDMODeleteResult.Unauthorized && !tokenRefreshed)
      {
        return DeleteBackup(dataSourceName, true);
      }

      return result;
    }


    public static RDMODeleteResult DeleteBackupHistory(string dataSourceName, int selectedId, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        return RDMODeleteResult.Unauthorized;
      }

      var result = CloudManager.WebProxy.DeleteBackupHistory(dataSourceName, selectedId).Result.ToRDMODeleteResult();
      if (result == RDMODeleteResult.Unauthorized && !tokenRefreshed)
      {
        return DeleteBackupHistory(dataSourceName, selectedId, true);
      }

      return result;
    }

    public static string[] GetBackupDataSources(bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        return null;
      }

      var result = CloudManager.WebProxy.GetBackupDataSources();
      // A null or empty list also triggers the retry, so a server that truly has no data sources
      // is asked twice.
      if (ArrayUtils.IsNullOrEmpty(result) && !tokenRefreshed)
      {
        return GetBackupDataSources(true);
      }

      return result;
    }

    public static RDMOBackupHistory[] GetBackupHistory(string dataSourceName, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        // Returns an empty array rather than null when not logged in, unlike GetBackupDataSources
        // and Restore.
        return Array.Empty<RDMOBackupHistory>();
      }

      var result = CloudManager.WebProxy.GetBackupHistory(dataSourceName);
      if (ArrayUtils.IsNullOrEmpty(result) && !tokenRefreshed)
      {
        return GetBackupHistory(dataSourceName, true);
      }

      return result;
    }

    public static Connection[] Restore(string dataSourceName, int historyId)
    {
      if (!CloudManager.EnsureLogged())
      {
        return null;
      }

      // UnProtectBackup accepts either format; a failed decrypt yields an empty array, and the
      // "as" cast gives null for anything that is not Connection[].
      return SerializationManager.LoadObjectFromBytes(UnProtectBackup(CloudManager.WebProxy.RestoreBackupHistory(dataSourceName, historyId)), typeof(Connection[])) as Connection[];
    }

    public static RDMOSaveBackupResult SaveBackupHistoryNote(string dataSourceName, int selectedId, string note, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        return RDMOSaveBackupResult.Unauthorized;
      }

      var result = CloudManager.WebProxy.SaveBackupHistoryNote(dataSourceName, selectedId, note);
      if (result == RDMOSaveBackupResult.Unauthorized && !tokenRefreshed)
      {
        return SaveBackupHistoryNote(dataSourceName, selectedId, note, true);
      }

      return result;
    }

    public static RDMOSaveBackupResult StarBackupHistory(string dataSourceName, int selectedId, bool star, bool tokenRefreshed = false)
    {
      if (!CloudManager.EnsureLogged())
      {
        return RDMOSaveBackupResult.Unauthorized;
      }

      var result = CloudManager.WebProxy.StarBackupHistory(dataSourceName, selectedId, star);
      if (result == RDMOSaveBackupResult.Unauthorized && !tokenRefreshed)
      {
        return StarBackupHistory(dataSourceName, selectedId, star, true);
      }

      return result;
    }

    /// <summary>
    /// Looks only at the first history entry to decide whether the history holds fixed-key data.
    /// The remove or re-encrypt work runs on the thread pool, and its exceptions are never
    /// observed.
    /// </summary>
    private static void CleanBackups(BaseConnectionDataSource dataSource)
    {
      var dsName = dataSource.OnlineBackupDataSourceName;

      var history = CloudManager.WebProxy.GetBackupHistory(dsName);
      if (ArrayUtils.IsNullOrEmpty(history))
      {
        return;
      }

      //Check if old save point is encrypted or not and clean up if needed
      var data = CloudManager.WebProxy.RestoreBackupHistory(dsName, history[0].ID);
      if (ArrayUtils.IsNullOrEmpty(data))
      {
        return;
      }

      // A null result means this entry is not in the fixed-key format, so there is nothing to
      // clean.
      var unencrypted = UnsafeEncryptionManager.Deobfuscate(data, GetBackupKey());
      if (unencrypted == null)
      {
        return;
      }

      using (var memoryStream = new MemoryStream(unencrypted))
      {
        memoryStream.Position = 0;
        using (var uncompressedStream = StreamUtils.GetUncompressedGZipStream(memoryStream))
        {
          if (ArrayUtils.IsNullOrEmpty(uncompressedStream.ToArray()))
          {
            return;
          }

          var (canceled, answer) = UIService.ShowSelectBackupCleanUpOption();
          if (canceled)
          {
            // Cancelling the prompt aborts the whole backup through the exception.
            throw new UserCancelConnectionException();
          }

          switch (answer)
          {
            case BackupCleanUpOptions.Remove:
              Task.Run(() => CleanupBackupHistory(history));
              break;
            case BackupCleanUpOptions.Reencypt:
              // The password is read inside the task when it runs, not before the task starts.
              Task.Run(() => ReencryptBackupHistory(history, BackupManager.GetBackupPassword()));
              break;
          }

          return;
        }
      }

      // Deletes every entry in the history passed in, not only the fixed-key ones; a failed delete
      // is logged and the loop continues.
      void CleanupBackupHistory(RDMOBackupHistory[] backupHistory)
      {
        var historyDsName = dataSource.OnlineBackupDataSourceName;

        foreach (var historyEntry in backupHistory)
          try
          {
            CloudManager.WebProxy.DeleteBackupHistory(historyDsName, historyEntry.ID);
          }
          catch (Exception e)
          {
            LogManager.LogDebug(e);
          }
      }

      // Restores each entry, reads it in either format and saves it again in the password-based
      // format under the same ID. Entries that decode to nothing are skipped.
      void ReencryptBackupHistory(RDMOBackupHistory[] backupHistory, string pw)
      {
        var historyDsName = dataSource.OnlineBackupDataSourceName;
        
        foreach (var historyEntry in backupHistory)
        {
          var updateInfo = new RDMOUpdateBackupInfo
          {
            DataSourceName = historyDsName,
            ID = historyEntry.ID
          };

          var historyData = CloudManager.WebProxy.RestoreBackupHistory(dataSource.OnlineBackupDataSourceName, historyEntry.ID);
          var historyUnencrypted = UnProtectBackup(historyData);
          if (ArrayUtils.IsNullOrEmpty(historyUnencrypted))
          {
            continue;
          }

          // The bytes are taken as UTF-8 text because ProtectBackup takes a string, just as Backup
          // receives its connections as a string.
          var encrypted = ProtectBackup(Encoding.UTF8.GetString(historyUnencrypted), pw);
          CloudManager.WebProxy.UpdateBackupHistory(updateInfo, encrypted);
        }
      }
    }

    private static string GetBackupKey()
    {
      return "{ONLINE-BACKUP-OBFUSCATION-KEY}";
    }

    private static Stream ProtectBackup(Stream stream)
    {
      using (var compressedStream = StreamUtils.GetCompressedGZipStream(stream))
      {
        return UnsafeEncryptionManager.Obfuscate(compressedStream, GetBackupKey());
      }
    }

    private static byte[] ProtectBackup(string data, string pw)
    {
      // A fresh parameter set for each call; it is stored next to the ciphertext so restore can
      // derive the same key.
      var derivationParams = new Argon2Parameters();
      var key = Managed.DeriveKey(Encoding.UTF8.GetBytes(pw), derivationParams);
      var encrypted = Managed.Encrypt(CompressionUtils.CompressString(data, CompressionUtilsMode.GZip), key, CipherTextVersion.Latest);
      var result = new EncryptionResult
      {
        DerivationParams  = Convert.ToBase64String(derivationParams.ToByteArray()),
        Data = Convert.ToBase64String(encrypted)
      };

      return SerializationManager.SaveObjectToBytes(result);
    }

    /// <summary>
    /// Outcomes that leave nothing to delete count as Success (notification failed, not updated,
    /// disabled), as does any value not listed.
    /// </summary>
    private static RDMODeleteResult ToRDMODeleteResult(this SaveResult source)
    {
      switch (source)
      {
        case SaveResult.Success:
          return RDMODeleteResult.Success;
        case SaveResult.NotFound:
          return RDMODeleteResult.NotFound;
        case SaveResult.Unauthorized:
          return RDMODeleteResult.Unauthorized;
        case SaveResult.Forbidden:
          return RDMODeleteResult.Forbidden;
        case SaveResult.Error:
          return RDMODeleteResult.Error;
        case SaveResult.Success_NotificationFailed:
          return RDMODeleteResult.Success;
        case SaveResult.Conflict:
          return RDMODeleteResult.Conflict;
        case SaveResult.NotUpdated:
          return RDMODeleteResult.Success;
        case SaveResult.Disabled:
          return RDMODeleteResult.Success;
        case SaveResult.TooManyRequest:
          return RDMODeleteResult.TooManyRequest;
        case SaveResult.TooBig:
          return RDMODeleteResult.TooBig;
        case SaveResult.UnsupportedMediaType:
          return RDMODeleteResult.UnsupportedMediaType;
        default:
          return RDMODeleteResult.Success;
      }
    }

    /// <summary>
    /// Empty input comes back unchanged. The fixed-key format is tried first, then the password
    /// envelope. Decrypting the envelope needs the backup password currently configured to match
    /// the one used when the backup was made.
    /// </summary>
    private static byte[] UnProtectBackup(byte[] data)
    {
      if (ArrayUtils.IsNullOrEmpty(data))
      {
        return data;
      }

      var decrypted = UnsafeEncryptionManager.Deobfuscate(data, GetBackupKey());
      // A non-null result means the data was in the fixed-key format and only needs decompressing.
      if (decrypted != null)
      {
        using (var ms = new MemoryStream(decrypted))
        {
          ms.Position = 0;
          using (var uncompressStream = StreamUtils.GetUncompressedGZipStream(ms))
          {
            return uncompressStream.ToArray();
          }
        }
      }

      var pw = BackupManager.GetBackupPassword();
      var result = (EncryptionResult)SerializationManager.LoadObjectFromBytes(data, typeof(EncryptionResult));
      if (result == null)
      {
        UIManager.ShowErrorMessage(MsgResources.UnableToDecryptTheDataPleaseMakeSureYouAreUsingTheRightMasterkey);
        // An envelope that does not deserialize shows an error and yields an empty array instead
        // of throwing.
        return new byte[] { };
      }

      try
      {
        var param = Argon2Parameters.FromByteArray(Convert.FromBase64String(result.DerivationParams));
        var key = Managed.DeriveKey(Encoding.UTF8.GetBytes(pw), param);

        return CompressionUtils.Decompress(Managed.Decrypt(Convert.FromBase64String(result.Data), key), CompressionUtilsMode.GZip);
      }
      catch
      {
        UIManager.ShowErrorMessage(MsgResources.UnableToDecryptTheData);
        return new byte[] { };
      }
    }
  }
}
