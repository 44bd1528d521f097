/*
 * Tests OnePasswordManager.Initialize against accounts listed in a JSON file whose path goes in
 * ONEPASSWORD_ACCOUNTS, and answers the second-factor dialogs with DialogAnswers. Each account
 * gives a domain, its credentials or a service-account token, a second factor with its expected
 * code, and the vaults that a successful sign-in exposes through OnePasswordManager.Vaults. The
 * tests cover a TOTP account reached by URL, a service account, a WebAuthn account reached by
 * region that is remembered after the first prompt, a Duo account that asks for a device and then
 * a passcode, and a cancel at each factor. The constructor clears the remember-me list so WebAuthn
 * prompts start fresh in each test.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Tests.DialogAnswers;

namespace Tests
{
    public class OnePasswordSignInTests
    {
        /// <summary>
        /// Login method for every username, password and account-key sign-in here; only the
        /// service-account call uses another.
        /// </summary>
        private const OnePasswordLoginMethod Account = OnePasswordLoginMethod.UsernamePasswordAndAccountKey;

        public OnePasswordSignInTests()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, @"[
{ 'Domain': 'team.1password.com', 'Username': 'totp@x', 'Password': 'pw', 'AccountKey': 'K', 'SecondFactor': 'totp', 'Code': '123456', 'Vaults': [ { 'Name': 'Private' }, { 'Name': 'Shared' } ] },
{ 'Domain': 'my.1password.eu', 'Username': 'key@x', 'Password': 'pw', 'AccountKey': 'K', 'SecondFactor': 'webauthn', 'Vaults': [ { 'Name': 'Europe' } ] },
{ 'Domain': 'us1.1password.com', 'Username': 'duo@x', 'Password': 'pw', 'AccountKey': 'K', 'SecondFactor': 'duo', 'Code': '777', 'Vaults': [ { 'Name': 'Duo' } ] },
{ 'Domain': 'my.1password.com', 'Token': 'ops_token', 'Vaults': [ { 'Name': 'Servers' } ] } ]");
            // Each test instance writes its own temporary file, and this points the manager at it.
            Environment.SetEnvironmentVariable("ONEPASSWORD_ACCOUNTS", path);
            OptionManager.OptionExtension.OnePasswordWebRememberMeList.Clear();
        }

        /// <summary>
        /// Comma-joined names of the vaults the manager currently holds, in its order.
        /// </summary>
        private static string VaultNames => string.Join(",", OnePasswordManager.Vaults.Select(v => v.Name));

        [Fact]
        public void InitializeOnAUrlSignsInWithACodeOrAServiceAccount()
        {
            using (var dialogs = new DialogAnswers(Click("OK", "123456")))
            {
                Assert.Null(OnePasswordManager.Initialize("totp@x", "wrong", "K", "d1", "https://team.1password.com/", Account));
                // The wrong password fails before the second factor, so no dialog opens and the
                // queued TOTP answer is left for the next call.
                Assert.Empty(dialogs.Seen);
                // 123456 matches the account's Code in the file, so this sign-in succeeds.
                Assert.NotNull(OnePasswordManager.Initialize("totp@x", "pw", "K", "d1", "https://team.1password.com/", Account));
                Assert.Equal("Private,Shared", VaultNames);
            }

            // The service account passes only its token, in the password argument, plus a bare
            // domain; the username, account key and device are null.
            Assert.NotNull(OnePasswordManager.Initialize(null, "ops_token", null, null, "my.1password.com", OnePasswordLoginMethod.ServiceAccount));
            Assert.Equal("Servers", VaultNames);
        }

        [Fact]
        public void InitializeOnARegionRemembersTheWebAuthnDevice()
        {
            // Only one answer is queued, so the second sign-in below must open no dialog.
            using (var dialogs = new DialogAnswers(Click(UIResources.lblProceedAndRememberThisDevice)))
            {
                Assert.NotNull(OnePasswordManager.Initialize("key@x", "pw", "K", "d1", OnePasswordWebEndpoint.Europe, Account));
                Assert.Contains(MsgResources.AuthenticationWillContinueUsingWebAuthnDoYouWantToProceed, dialogs.Seen[0]);
                // Choosing remember adds one device entry, and after it the second sign-in shows
                // no further prompt.
                Assert.Single(OptionManager.OptionExtension.OnePasswordWebRememberMeList);
                Assert.NotNull(OnePasswordManager.Initialize("key@x", "pw", "K", "d1", OnePasswordWebEndpoint.Europe, Account));
                Assert.Single(dialogs.Seen);
                Assert.Equal("Europe", VaultNames);
            }
        }

        [Fact]
        public void DuoAsksTheDeviceThenThePasscode()
        {
            // First dialog: choose the "Phone: Passcode" option; second dialog: type 777, the Code
            // in the file.
            using (var dialogs = new DialogAnswers(Click("OK", "Phone: Passcode"), Click("OK", "777")))
            {
                Assert.NotNull(OnePasswordManager.Initialize("duo@x", "pw", "K", "d1", OnePasswordWebEndpoint.SanFrancisco, Account));
                Assert.Equal("Duo", VaultNames);
            }
        }

        [Fact]
        public void ACanceledSecondFactorEndsTheSignIn()
        {
            // Every dialog is canceled; each sign-in returns null, with three dialogs in all for
            // the three calls.
            using (var dialogs = new DialogAnswers(Click("Cancel"), Click("Cancel"), Click("Cancel")))
            {
                Assert.Null(OnePasswordManager.Initialize("totp@x", "pw", "K", "d1", "team.1password.com", Account));
                Assert.Null(OnePasswordManager.Initialize("key@x", "pw", "K", "d1", OnePasswordWebEndpoint.Europe, Account));
                Assert.Null(OnePasswordManager.Initialize("duo@x", "pw", "K", "d1", OnePasswordWebEndpoint.SanFrancisco, Account));
                Assert.Equal(3, dialogs.Seen.Count);
            }
        }
    }
}
