namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Turns the automatic web login of web-browser entries on or off.
    /// </summary>
    public class BatchActionAutomaticWeb : BaseBatchAction
    {
        public override bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
        {
            return connection.ConnectionType == ConnectionType.WebBrowser;
        }

        public override BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter)
        {
            connection.AutomaticWebLogin = batchActionParameter.Enabled;
            return new BatchActionResult { Status = BatchActionResultStatus.Success, ConnectionId = connection.ID };
        }
    }
}
