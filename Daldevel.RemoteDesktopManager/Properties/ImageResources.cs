using System.Drawing;

namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class ImageResources
    {
        /// <summary>
        /// A blank placeholder for the missing artwork.
        /// </summary>
        public static Image DashboardOnePasswordLarge => new Bitmap(48, 48);
    }
}
