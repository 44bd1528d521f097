/*
 * Gives the application access to OnePassword data in two ways: local keychain databases opened
 * with a passphrase, and web accounts reached through the PasswordManagerAccess client.
 * Passphrases the user types in are kept per database name in a static SecureString cache, so
 * later GetKeyChain calls for the same database do not prompt again. Web logins send their
 * two-factor and Duo prompts through the nested OnePasswordUI. They keep remember-me values
 * through OnePasswordSecureStorage in an option list keyed by a hash of username plus domain. A
 * successful Initialize also replaces the static Vaults list. SelectOnePasswordEntry opens a
 * keychain, lets the user pick an entry and looks it up by its UUID.
 */
using Core;
using Daldevel.Cryptography;
using Daldevel.Cryptography.Argon2;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using Newtonsoft.Json;
using OnePasswordManagement;
using PasswordManagerAccess.Common;
using PasswordManagerAccess.Duo;
using PasswordManagerAccess.OnePassword;
using PasswordManagerAccess.OnePassword.Ui;
using System;
using System.Collections.Generic;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Region = PasswordManagerAccess.OnePassword.Region;
using Session = PasswordManagerAccess.OnePassword.Session;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OnePasswordManager
    {
        public enum OnePasswordStatus
        {
            Running,
            NotInstalled,
            NotRunning,
            UserAbort,
            WrongVersion
        }

        private static readonly string encryptionKey = "{ONEPASSWORD-OBFUSCATION-KEY}";

        /// <summary>
        /// Process-wide and unsynchronized. Keyed by the database name as passed in, before
        /// variable expansion, so two spellings that expand to the same file get separate entries.
        /// </summary>
        private static readonly Dictionary<string, SecureString> OnePasswordCredentialCache = new Dictionary<string, SecureString>();

        /// <summary>
        /// Replaced only after a login and vault listing both succeed; a failed Initialize leaves
        /// the previous list in place.
        /// </summary>
        public static VaultInfo[] Vaults { get; set; }

        /// <summary>
        /// Insert-or-replace: the last password stored for a name wins.
        /// </summary>
        public static void AddDatabasePassword(string databaseName, SecureString password)
        {
            if (OnePasswordCredentialCache.ContainsKey(databaseName))
            {
                OnePasswordCredentialCache[databaseName] = password;
                return;
            }

            OnePasswordCredentialCache.Add(databaseName,password);
        }

        /// <summary>
        /// Returns null rather than throwing when the name has no entry.
        /// </summary>
        public static SecureString GetDatabasePassword(string databaseName)
        {
            if (OnePasswordCredentialCache.ContainsKey(databaseName))
            {
                return OnePasswordCredentialCache[databaseName];
            }

            return null;
        }

        /// <summary>
        /// Opens with the given passphrase and never reads or writes the cache. Only
        /// ArgumentException is turned into a logged null; other exceptions reach the caller.
        /// </summary>
        public static Keychain GetKeyChain(string databaseName,string password)
        {
            var database = VariableManager.ExpandVariables(databaseName);
            try
            {
                return new Keychain(database, password);
            }
            catch(ArgumentException ex)
            {
                LogManager.LogSilentError(ex);
                return null;
            }
        }

        /// <summary>
        /// Uses the cached passphrase if one exists, otherwise prompts the user. A failure on the
        /// cached path leaves the entry in place, so later calls keep using it without prompting.
        /// </summary>
        public static Keychain GetKeyChain(string databaseName)
        {
            var database = VariableManager.ExpandVariables(databaseName);
            Keychain kc;
            if (HasDatabasePassword(databaseName))
            {
                try
                {
                    // The keychain takes a plain string, so the cached SecureString is converted
                    // back here.
                    kc = new Keychain(database,
                        OnePasswordCredentialCache[databaseName].SecureStringToString());
                }
                catch (ArgumentException ex)
                {
                    LogManager.LogSilentError(ex);
                    kc = null;
                }
            }
            else
            {
                var ret = UIService.ShowOnePasswordLogin(databaseName);
                if(ret.Canceled)
                {
                    // Cancel returns null without touching the cache.
                    return null;
                }
                // Cached before the open is attempted. The catch below removes it again, so only a
                // passphrase that opened the keychain stays cached.
                AddDatabasePassword(databaseName,ret.Passphrase.ToSecureString());

                try
                {
                    kc = new Keychain(database,ret.Passphrase);
                }
                catch (ArgumentException ex)
                {
                    LogManager.LogSilentError(ex);
                    OnePasswordCredentialCache.Remove(databaseName);
                    kc = null;
                }
            }

            return kc;
        }

        /// <summary>
        /// Priority: no database gives null. The always-prompt flag or an empty stored password
        /// goes through the cache-or-prompt path. Otherwise the stored password is used directly
        /// and is never cached.
        /// </summary>
        public static Keychain GetKeyChain(CredentialsConnection credentialsConnection)
        {
            if (string.IsNullOrEmpty(credentialsConnection.OnePasswordDatabase))
            {
                return null;
            }

            if (credentialsConnection.OnePasswordAlwaysPromptForPassword || string.IsNullOrEmpty(credentialsConnection.OnePasswordDatabasePassword))
            {
                return GetKeyChain(credentialsConnection.OnePasswordDatabase);
            }

            try
            {
                return new Keychain(VariableManager.ExpandVariables(credentialsConnection.OnePasswordDatabase), credentialsConnection.OnePasswordDatabasePassword);
            }
            catch (ArgumentException ex)
            {
                LogManager.LogSilentError(ex);
                return null;
            }
        }

        // ReSharper disable once UnusedMethodReturnValue.Global
        public static bool HasDatabasePassword(string databaseName)
        {
            return OnePasswordCredentialCache.ContainsKey(databaseName);
        }       

        public class OnePasswordSecureStorage : ISecureStorage
        {
            private readonly string identifier;

            public OnePasswordSecureStorage(string identifier)
            {
                this.identifier = identifier;
            }

            /// <summary>
            /// Only the identifier selects the entry; the name argument plays no part. The match is
            /// by prefix, and a matching entry that does not split into exactly two parts is
            /// skipped while the scan goes on. Returns null when nothing matches.
            /// </summary>
            public string LoadString(string name)
            {
                foreach (var device in OptionManager.OptionExtension.OnePasswordWebRememberMeList)
                {
                    if (device.StartsWith(identifier))
                    {
                        var arr = device.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        if(arr.Length == 2)
                            return ObfuscationUtils.Deobfuscate(arr[1], encryptionKey);
                    }
                }
                return null;
            }

            public void StoreString(string name, string value)
            {
                var list = OptionManager.OptionExtension.OnePasswordWebRememberMeList;
                // Scans from the end and overwrites the first match found there, so at most one
                // entry changes; with no match a new entry is appended.
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].StartsWith(identifier))
                    {
                        list[i] = identifier + "|" + ObfuscationUtils.Obfuscate(value, encryptionKey);
                        return;
                    }
                }

                list.Add(identifier + "|" + ObfuscationUtils.Obfuscate(value, encryptionKey));
            }
        }

        /// <summary>
        /// Bridges the web client's prompts to the application's dialogs. For the methods returning
        /// Passcode or DuoChoice, a null result means the user canceled.
        /// </summary>
        public class OnePasswordUI : IUi,IDuoUi
        {
            public Passcode ProvideGoogleAuthPasscode()
            {
                return ProvideTwoFactor(true,PasswordManagerAccessTwoFactorMode.OnePassword);
            }

            public Passcode ProvideWebAuthnRememberMe()
            {
                // Yes gives a passcode without remember; No gives one with remember set; any other
                // result cancels. The code is empty because no text is typed for this step.
                var dr = UIManager.ShowYesNoCancelMessage(ImageResources.DashboardOnePasswordLarge,MsgResources.AuthenticationWillContinueUsingWebAuthnDoYouWantToProceed,UIResources.mnuProceed,UIResources.lblProceedAndRememberThisDevice);

                return dr switch
                {
                    DialogResult.Yes => new Passcode(string.Empty, false),
                    DialogResult.No => new Passcode(string.Empty, true),
                    _ => Passcode.Cancel
                };
            }

            public DuoChoice ChooseDuoFactor(DuoDevice[] devices)
            {
                var ret = UIService.ShowPasswordManagerAccessDuo2FA(devices,true);

                if(ret.Canceled)
                {
                    return null;
                }

                // The remember flag is always false for Duo choices.
                return new DuoChoice(ret.DuoDevice,ret.DuoFactor, false);
            }

            public string ProvideDuoPasscode(DuoDevice device)
            {
                // The remember-me box is hidden here and only the typed code is returned.
                return ProvideTwoFactor(false, PasswordManagerAccessTwoFactorMode.DuoSecurity).Code;
            }

            public void UpdateDuoStatus(DuoStatus status, string text)
            {
               
            }

            private Passcode ProvideTwoFactor(bool rememberMeVisible, PasswordManagerAccessTwoFactorMode mode)
            {
                var ret = UIService.ShowPasswordManagementTwoFactorLogin(mode,rememberMeVisible);

                return ret.Canceled ? null : new Passcode(ret.Result,ret.Remember);
            }
        }

        /// <summary>
        /// Logs in against a caller-supplied server address, lists the vaults and returns the
        /// session, or null on any failure.
        /// </summary>
        public static Session Initialize(string username, string password,string accountKey, string uuid,string url, OnePasswordLoginMethod loginMethod)
        {
            try
            {
                url = Regex.Replace(url, @"https://|http://", string.Empty, RegexOptions.IgnoreCase).TrimEnd('/');

                if (string.IsNullOrEmpty(url))
                {
                    // An address that strips down to nothing stops here, before any login is
                    // attempted.
                    return null;
                }

                var appInfo = new AppInfo { Name = ApplicationManager.ApplicationName, Version = Application.ProductVersion };
                Session session;
                if (loginMethod == OnePasswordLoginMethod.UsernamePasswordAndAccountKey)
                {
                    // The storage identifier hashes username plus domain, so remember-me values
                    // stay separate per account and server.
                    session = Client.LogIn(
                        new Credentials
                        {
                            Username = username,
                            Password = password,
                            AccountKey = accountKey,
                            DeviceUuid = uuid,
                            Domain = url
                        },
                        appInfo,
                        new OnePasswordUI(),
                        new OnePasswordSecureStorage(UnsafeEncryptionUtils.CreateSHAHash(username + url)));
                }
                else
                {
                    // For any other login method the password field carries a service-account
                    // token, and no UI or storage is passed, so no two-factor prompt can appear.
                    session = Client.LogIn(
                        new ServiceAccount
                        {
                            Token = password
                        },
                        appInfo);
                }

                Vaults = Client.ListAllVaults(session);



                return session;
            }
            catch (Exception ex)
            {
                // Every exception, including user cancellation inside the client, is logged at
                // debug level and becomes null, so callers cannot tell cancel from failure.
                LogManager.LogDebug(ex);
                return null;
            }
        }

        public static Session Initialize(string username, string password, string accountKey, string uuid, OnePasswordWebEndpoint webEndpoint, OnePasswordLoginMethod loginMethod)
        {
            try
            {
                // Also the result for any endpoint value the switch does not list.
                var region = Region.USA_Canada;
                switch (webEndpoint)
                {
                    case OnePasswordWebEndpoint.Canada:
                    case OnePasswordWebEndpoint.UnitedStates:
                        region = Region.USA_Canada;
                        break;
                    case OnePasswordWebEndpoint.Europe:
                        region = Region.EU;
                        break;
                    case OnePasswordWebEndpoint.SanFrancisco:
                        region = Region.US_1;
                        break;
                }

                // The region's domain stands in for the address, so the storage identifier hashes
                // username plus that domain.
                var url = region.ToDomain();

                var appInfo = new AppInfo { Name = ApplicationManager.ApplicationName, Version = Application.ProductVersion };
                Session session;
                if (loginMethod == OnePasswordLoginMethod.UsernamePasswordAndAccountKey)
                {
                    session = Client.LogIn(
                        new Credentials
                        {
                            Username = username,
                            Password = password,
                            AccountKey = accountKey,
                            DeviceUuid = uuid,
                            Domain = url
                        },
                        appInfo,
                        new OnePasswordUI(),
                        new OnePasswordSecureStorage(UnsafeEncryptionUtils.CreateSHAHash(username + url)));
                }
                else
                {
                    session = Client.LogIn(
                        new ServiceAccount
                        {
                            Token = password
                        },
                        appInfo);
                }
                Vaults = Client.ListAllVaults(session);

                return session;
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the chosen keychain item, or null on any failure or cancel; some failures also
        /// show a message.
        /// </summary>
        public static KeychainItem SelectOnePasswordEntry(CredentialsConnection credentialConnection)
        {
            Keychain kc = null;
            if (!string.IsNullOrEmpty(credentialConnection.OnePasswordDatabase))
            {
                try
                {
                    kc = GetKeyChain(credentialConnection);
                }
                catch (ArgumentException ex)
                {
                    // Only a "folder" argument error shows a message and stops here. Any other
                    // ArgumentException falls through with kc still null and ends at the null
                    // check below.
                    if (ex.ParamName == "folder")
                    {
                        LogManager.LogSilentError(ex);
                        UIService.ShowMessage(MsgResources.UnableToOpenOnePasswordDataFolder);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                    return null;
                }
            }

            // Also reached when the connection names no database, or when GetKeyChain returned
            // null after a canceled prompt.
            if (kc == null)
            {
                LogManager.LogSilentError("Unable to get KeyChain");
                return null;
            }

            var id = string.Empty;
            var ret = UIService.ShowSelectOnePasswordEntry(credentialConnection);
            if (!ret.Canceled)
            {
                id = ret.UuId;
            }
            else
            {
                return null;
            }

            // The picked UUID is looked up again in the opened keychain; a missing item means it
            // was removed since the list was shown.
            if (!kc.TryGetItem(id, out var item))
            {
                LogManager.LogSilentError("Unable to find credential in 1Password : " + credentialConnection.OnePasswordName);
                UIService.ShowMessage(MsgResources.UnableToLoadOnePasswordEntryHasItBeenDeleted);
                return null;
            }

            return item;
        }
    }
}
