/*
 * Names image palettes, grouped by blank lines into named palettes, plain colours, white and
 * black, and custom image colours; members are numbered by position, so inserting one renumbers
 * all later members.
 */
namespace Daldevel.RemoteDesktopManager.Managers;

public enum ImagePaletteType
{
    /// <summary>
    /// Default comes first, so default(ImagePaletteType) is Default rather than None.
    /// </summary>
    Default,
    None,

    Batch,
    Contact,
    Credential,
    Dashboard,
    DataSource,
    DataEntry,
    Document,
    Folder,
    MacroScript,
    Ribbon,
    Session,
    Sync,
    Nav,
    Report,
    Section,
    VPN,
    Application,
    Preferences,
    EditorButton,
    Light,
    Dark,
    Watermark,

    Blue,
    BlueDevo,
    BlueDark,
    BlueClear,
    Gray,
    LightGray,
    GrayDark,
    Green,
    GreenDark,
    Orange,
    Red,
    RedDark,
    Yellow,
    Violet,

    White,
    Black,

    CustomImageBlue,
    CustomImageForest,
    CustomImageGreen,
    CustomImageGrey,
    CustomImageOrange,
    CustomImagePurple,
    CustomImageRed,
    CustomImageRoyal,
    CustomImageYellow,
    CustomImageBlack,
}
