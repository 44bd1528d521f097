/*
 * Static helpers that each build a DialogForm from fresh controls, show it modally and return a
 * tuple whose Canceled flag is true unless OK was pressed. Values are read from the controls after
 * ShowDialog returns, even on cancel, so callers must check Canceled before using them.
 * ShowSelectOnePasswordEntry fills its list from OnePasswordManager.GetKeyChain, and
 * ShowPasswordManagerAccessDuo2FA maps the chosen row back to its device and factor through a
 * parallel array.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Managers;
using OnePasswordManagement;
using PasswordManagerAccess.Duo;
using System.Linq;
using System.Windows.Forms;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static class UIService
    {
        /// <summary>
        /// Shared button pair; OK comes first so Enter accepts, and Cancel answers Escape.
        /// </summary>
        private static readonly (string, DialogResult)[] okCancel = { ("OK", DialogResult.OK), ("Cancel", DialogResult.Cancel) };

        public static (bool Canceled, string Passphrase) ShowOnePasswordLogin(string databaseName)
        {
            var label = new Label { Text = databaseName, AutoSize = true };
            var passphrase = new TextBox { PasswordChar = '*', Width = 300 };
            using (var dialog = new DialogForm("1Password", new Control[] { label, passphrase }, okCancel))
            {
                // The typed passphrase is returned even when Canceled is true.
                return (dialog.ShowDialog() != DialogResult.OK, passphrase.Text);
            }
        }

        public static (bool Canceled, string UuId) ShowSelectOnePasswordEntry(CredentialsConnection credentialsConnection)
        {
            var items = new ListBox { Width = 300, Height = 150, DisplayMember = nameof(KeychainItem.Title) };
            var keychain = OnePasswordManager.GetKeyChain(credentialsConnection);
            // A null keychain leaves the list empty, so pressing OK can only end in Canceled
            // because nothing is selected.
            if (keychain != null)
            {
                // DisplayMember shows each item's Title while SelectedItem stays the KeychainItem
                // itself.
                items.Items.AddRange(keychain.Items);
            }

            using (var dialog = new DialogForm("1Password", new Control[] { items }, okCancel))
            {
                // OK with nothing selected counts as canceled; Uuid can still be set when Canceled
                // is true if an item was selected before Cancel was pressed.
                var canceled = dialog.ShowDialog() != DialogResult.OK || items.SelectedItem == null;
                return (canceled, (items.SelectedItem as KeychainItem)?.Uuid);
            }
        }

        public static void ShowMessage(string message)
        {
            // The only button is OK, so Escape does nothing; the caption is ApplicationName.
            using (var dialog = new DialogForm(ApplicationManager.ApplicationName, new Control[] { new Label { Text = message, AutoSize = true } }, ("OK", DialogResult.OK)))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Lists each device's factors; when showFactors is false, only its first.
        /// </summary>
        public static (bool Canceled, DuoDevice DuoDevice, DuoFactor DuoFactor) ShowPasswordManagerAccessDuo2FA(DuoDevice[] devices, bool showFactors)
        {
            // One row per device and factor pair, e.g. devices A with factors push and sms and B
            // with call give A: push, A: sms, B: call, or A: push, B: call when showFactors is
            // false; a device with no factors adds no row.
            var choices = devices.SelectMany(d => d.Factors.Take(showFactors ? d.Factors.Length : 1).Select(f => (Device: d, Factor: f))).ToArray();
            var choiceList = new ListBox { Width = 300, Height = 100 };
            choiceList.Items.AddRange(choices.Select(c => $"{c.Device.Name}: {c.Factor}").ToArray());
            // Preselects the first row so OK works without a click; -1 when there are no rows.
            choiceList.SelectedIndex = choices.Length > 0 ? 0 : -1;

            using (var dialog = new DialogForm("Duo", new Control[] { choiceList }, okCancel))
            {
                var canceled = dialog.ShowDialog() != DialogResult.OK || choiceList.SelectedIndex < 0;
                // Rows were added in the same order as choices, so SelectedIndex picks the
                // matching device and factor; a canceled or empty choice returns null and a
                // default factor.
                return canceled ? (true, null, default) : (false, choices[choiceList.SelectedIndex].Device, choices[choiceList.SelectedIndex].Factor);
            }
        }

        public static (bool Canceled, string Result, bool Remember) ShowPasswordManagementTwoFactorLogin(PasswordManagerAccessTwoFactorMode mode, bool rememberMeVisible)
        {
            // Only DuoSecurity changes the label; OnePassword mode asks for an authenticator code.
            var text = mode == PasswordManagerAccessTwoFactorMode.DuoSecurity ? "Duo passcode" : "Authenticator code";
            var label = new Label { Text = text, AutoSize = true };
            var code = new TextBox { Width = 300 };
            // When hidden the box cannot be ticked and starts unchecked, so Remember is always
            // false.
            var remember = new CheckBox { Text = "Remember this device", AutoSize = true, Visible = rememberMeVisible };
            using (var dialog = new DialogForm("Two-factor authentication", new Control[] { label, code, remember }, okCancel))
            {
                return (dialog.ShowDialog() != DialogResult.OK, code.Text, remember.Checked);
            }
        }

        public static (bool Canceled, BackupCleanUpOptions Option) ShowSelectBackupCleanUpOption()
        {
            var label = new Label { Text = "Old backups", AutoSize = true };
            // Remove starts checked; both radio buttons share the same panel, so checking one
            // clears the other.
            var remove = new RadioButton { Text = "Remove the old backups", AutoSize = true, Checked = true };
            var reencrypt = new RadioButton { Text = "Re-encrypt the old backups with the backup password", AutoSize = true };
            using (var dialog = new DialogForm("Online backup", new Control[] { label, remove, reencrypt }, okCancel))
            {
                // Reencypt only when its radio button is checked; an option is returned even on
                // cancel.
                return (dialog.ShowDialog() != DialogResult.OK, reencrypt.Checked ? BackupCleanUpOptions.Reencypt : BackupCleanUpOptions.Remove);
            }
        }
    }
}
