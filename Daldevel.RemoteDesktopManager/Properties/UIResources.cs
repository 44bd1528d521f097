/*
 * Fixed English labels for the proceed and remember-device choices.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class UIResources
    {
        public const string mnuProceed = "Proceed";

        public const string lblProceedAndRememberThisDevice = "Proceed and remember this device";
    }
}
