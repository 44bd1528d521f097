/*
 * Fixed English user messages as compile-time constants; const values are copied into code that
 * uses them, so changing one needs every such assembly rebuilt.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class MsgResources
    {
        public const string BatchActionCouldNotBeExecuted = "The batch action could not be executed on this entry.";

        public const string UnableToOpenOnePasswordDataFolder = "Unable to open the 1Password data folder.";

        public const string UnableToLoadOnePasswordEntryHasItBeenDeleted = "Unable to load the 1Password entry. Has it been deleted?";

        public const string AuthenticationWillContinueUsingWebAuthnDoYouWantToProceed = "Authentication will continue using WebAuthn. Do you want to proceed?";

        public const string UnableToDecryptTheDataPleaseMakeSureYouAreUsingTheRightMasterkey = "Unable to decrypt the data. Please make sure you are using the right master key.";

        public const string UnableToDecryptTheData = "Unable to decrypt the data.";
    }
}
