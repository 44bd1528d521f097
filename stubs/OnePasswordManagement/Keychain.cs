// Stand-in for the OnePasswordManagement library: reads a local 1Password data folder.
using System;
using System.IO;
using System.Linq;
using Daldevel.Utils;
using Newtonsoft.Json;

namespace OnePasswordManagement
{
    public class Keychain
    {
        private class ItemsFile
        {
            public string PasswordHash { get; set; }

            public KeychainItem[] Items { get; set; }
        }

        public Keychain(string folder, string password)
        {
            var path = Path.Combine(folder ?? string.Empty, "items.json");
            if (!File.Exists(path))
            {
                throw new ArgumentException("The 1Password data folder or its items file is missing.", nameof(folder));
            }

            var file = JsonConvert.DeserializeObject<ItemsFile>(File.ReadAllText(path));
            if (!string.Equals(file.PasswordHash, UnsafeEncryptionUtils.CreateSHAHash(password ?? string.Empty), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The password does not open this 1Password data folder.", nameof(password));
            }

            Items = file.Items ?? new KeychainItem[0];
        }

        public KeychainItem[] Items { get; }

        public bool TryGetItem(string uuid, out KeychainItem item)
        {
            item = Items.FirstOrDefault(i => i.Uuid == uuid);
            return item != null;
        }
    }
}
