/*
 * Storage back ends; DataSourceManager treats SQlServer and DPS as enterprise.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum DataSourceType
    {
        SQLite,
        SQlServer,
        DPS
    }
}
