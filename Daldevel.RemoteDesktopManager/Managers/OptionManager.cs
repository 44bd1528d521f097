/*
 * Keeps Options in memory only and reads OptionExtension lazily from OptionExtension.xml in the
 * data folder on its first access; SaveOptionExtension writes that cached instance back. Edits
 * made to the cached instance reach disk only when SaveOptionExtension is called.
 */
using Daldevel.RemoteDesktopManager.Business;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OptionManager
    {
        private static OptionExtension optionExtension;

        public static Options Options { get; } = new Options();

        public static OptionExtension OptionExtension
        {
            get
            {
                if (optionExtension == null)
                {
                    var saved = File.Exists(OptionExtensionPath) ? SerializationManager.LoadObjectFromBytes(File.ReadAllBytes(OptionExtensionPath), typeof(OptionExtension)) : null;
                    // A missing file, malformed XML or a different root type falls back to a fresh
                    // OptionExtension instead of failing.
                    optionExtension = saved as OptionExtension ?? new OptionExtension();
                }

                return optionExtension;
            }
        }

        private static string OptionExtensionPath => Path.Combine(ApplicationManager.DataFolder, "OptionExtension.xml");

        public static void SaveOptionExtension()
        {
            Directory.CreateDirectory(ApplicationManager.DataFolder);
            File.WriteAllBytes(OptionExtensionPath, SerializationManager.SaveObjectToBytes(OptionExtension));
        }
    }
}
