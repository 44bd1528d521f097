using Core;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using System;
using System.IO;
using Xunit;
using static Tests.DialogAnswers;

namespace Tests
{
    public class OnePasswordDataFolderTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public OnePasswordDataFolderTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "items.json"), $"{{ 'PasswordHash': '{UnsafeEncryptionUtils.CreateSHAHash("master")}', 'Items': [ {{ 'Uuid': 'u1', 'Title': 'Router', 'Username': 'admin' }} ] }}");
        }

        [Fact]
        public void GetKeyChainExpandsThePathAndRefusesAWrongPasswordOrMissingFolder()
        {
            Environment.SetEnvironmentVariable("ONEPASSWORD_TEST_FOLDER", folder);
            Assert.True(OnePasswordManager.GetKeyChain("%ONEPASSWORD_TEST_FOLDER%", "master").TryGetItem("u1", out _));
            Assert.Null(OnePasswordManager.GetKeyChain(folder, "wrong"));
            Assert.Null(OnePasswordManager.GetKeyChain(folder + "x", "master"));
        }

        [Fact]
        public void GetKeyChainPromptsUntilThePasswordOpensItAndCachesIt()
        {
            using (var dialogs = new DialogAnswers(Click("OK", "wrong"), Click("OK", "master"), Click("Cancel")))
            {
                Assert.Null(OnePasswordManager.GetKeyChain(folder));
                Assert.NotNull(OnePasswordManager.GetKeyChain(folder));
                Assert.NotNull(OnePasswordManager.GetKeyChain(folder));
                Assert.Null(OnePasswordManager.GetKeyChain(folder + "x"));
                Assert.Equal(3, dialogs.Seen.Count);
            }

            Assert.Equal("master", OnePasswordManager.GetDatabasePassword(folder).SecureStringToString());
            OnePasswordManager.AddDatabasePassword(folder, "new".ToSecureString());
            Assert.Equal("new", OnePasswordManager.GetDatabasePassword(folder).SecureStringToString());
            Assert.False(OnePasswordManager.HasDatabasePassword(folder + "x"));
        }

        [Fact]
        public void GetKeyChainOfAnEntryUsesItsPasswordOrPrompts()
        {
            var stored = new CredentialsConnection { OnePasswordDatabase = folder, OnePasswordDatabasePassword = "master" };
            var prompted = new CredentialsConnection { OnePasswordDatabase = folder, OnePasswordDatabasePassword = "master", OnePasswordAlwaysPromptForPassword = true };
            using (var dialogs = new DialogAnswers(Click("OK", "master")))
            {
                Assert.NotNull(OnePasswordManager.GetKeyChain(stored));
                Assert.Empty(dialogs.Seen);
                Assert.NotNull(OnePasswordManager.GetKeyChain(prompted));
                Assert.Single(dialogs.Seen);
                Assert.Null(OnePasswordManager.GetKeyChain(new CredentialsConnection()));
            }
        }

        [Fact]
        public void SelectOnePasswordEntryReturnsTheChosenItemOrNullOnCancel()
        {
            var entry = new CredentialsConnection { OnePasswordDatabase = folder, OnePasswordDatabasePassword = "master" };
            using (var dialogs = new DialogAnswers(Click("OK", "Router"), Click("Cancel"), Click("OK")))
            {
                Assert.Equal("admin", OnePasswordManager.SelectOnePasswordEntry(entry).Username);
                Assert.Null(OnePasswordManager.SelectOnePasswordEntry(entry));
                entry.OnePasswordDatabasePassword = "wrong";
                Assert.Null(OnePasswordManager.SelectOnePasswordEntry(entry));
                Assert.Equal(2, dialogs.Seen.Count);
            }
        }
    }
}
