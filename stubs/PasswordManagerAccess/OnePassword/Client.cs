// Stand-in for the PasswordManagerAccess library: the 1Password account service, with the
// accounts of the file that ONEPASSWORD_ACCOUNTS names.
using System;
using System.IO;
using System.Linq;
using Daldevel.Utils;
using Newtonsoft.Json;
using PasswordManagerAccess.Common;
using PasswordManagerAccess.Duo;
using PasswordManagerAccess.OnePassword.Ui;

namespace PasswordManagerAccess.OnePassword
{
    public static class Client
    {
        private const string RememberMeName = "remember-me-token";

        /// <summary>
        /// This stub checks the credentials against the accounts in the file that
        /// ONEPASSWORD_ACCOUNTS names and ignores app, whereas the library logs in over the network
        /// to the 1Password servers.
        /// </summary>
        public static Session LogIn(Credentials credentials, AppInfo app, IUi ui, ISecureStorage storage)
        {
            var account = Accounts().FirstOrDefault(a => string.IsNullOrEmpty(a.Token)
                && string.Equals(a.Domain, credentials.Domain, StringComparison.OrdinalIgnoreCase)
                && string.Equals(a.Username, credentials.Username, StringComparison.OrdinalIgnoreCase));
            if (account == null || account.Password != credentials.Password || account.AccountKey != credentials.AccountKey)
            {
                throw new UnauthorizedAccessException("Invalid username, password or account key.");
            }

            var rememberMeToken = UnsafeEncryptionUtils.CreateSHAHash($"{account.Domain}|{account.Username}|{credentials.DeviceUuid}");
            if (storage.LoadString(RememberMeName) != rememberMeToken && PassSecondFactor(account, ui))
            {
                storage.StoreString(RememberMeName, rememberMeToken);
            }

            return new Session(account);
        }

        /// <summary>
        /// The token is looked up in that same file rather than checked by the 1Password service.
        /// </summary>
        public static Session LogIn(ServiceAccount serviceAccount, AppInfo app)
        {
            var account = Accounts().FirstOrDefault(a => !string.IsNullOrEmpty(a.Token) && a.Token == serviceAccount.Token);
            if (account == null)
            {
                throw new UnauthorizedAccessException("Invalid service account token.");
            }

            return new Session(account);
        }

        public static VaultInfo[] ListAllVaults(Session session)
        {
            return session.Account.Vaults ?? new VaultInfo[0];
        }

        private static bool PassSecondFactor(Account account, IUi ui)
        {
            switch (account.SecondFactor)
            {
                case "totp":
                    var passcode = Answered(ui.ProvideGoogleAuthPasscode());
                    CheckCode(account, passcode.Code);
                    return passcode.RememberMe;
                case "webauthn":
                    return Answered(ui.ProvideWebAuthnRememberMe()).RememberMe;
                case "duo":
                    var duoUi = (IDuoUi)ui;
                    // The stub offers one fixed phone with only a passcode factor, where the
                    // library lists the Duo devices enrolled for the account.
                    var choice = duoUi.ChooseDuoFactor(new[] { new DuoDevice("phone1", "Phone", new[] { DuoFactor.Passcode }) });
                    if (choice == null)
                    {
                        throw new OperationCanceledException("The second factor was canceled.");
                    }

                    CheckCode(account, duoUi.ProvideDuoPasscode(choice.Device));
                    duoUi.UpdateDuoStatus(DuoStatus.Success, "Passcode accepted.");
                    return choice.RememberMe;
                default:
                    return false;
            }
        }

        private static Passcode Answered(Passcode passcode)
        {
            if (passcode == null || passcode == Passcode.Cancel)
            {
                throw new OperationCanceledException("The second factor was canceled.");
            }

            return passcode;
        }

        private static void CheckCode(Account account, string code)
        {
            if (code != account.Code)
            {
                throw new UnauthorizedAccessException("Invalid second factor code.");
            }
        }

        private static Account[] Accounts()
        {
            var path = Environment.GetEnvironmentVariable("ONEPASSWORD_ACCOUNTS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new Account[0];
            }

            return JsonConvert.DeserializeObject<Account[]>(File.ReadAllText(path));
        }
    }
}
