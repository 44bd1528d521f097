/*
 * Batch action that copies the parameter's Enabled flag into a web-browser connection's
 * AutomaticWebLogin.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class BatchActionAutomaticWeb : BaseBatchAction
    {
        public override bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
        {
            // Only WebBrowser connections qualify; every other type gives false.
            return connection.ConnectionType == ConnectionType.WebBrowser;
        }

        public override BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter)
        {
            // Reports Success whatever the connection, tagging the result with the connection's ID
            // so results can be matched to entries.
            connection.AutomaticWebLogin = batchActionParameter.Enabled;
            return new BatchActionResult { Status = BatchActionResultStatus.Success, ConnectionId = connection.ID };
        }
    }
}
