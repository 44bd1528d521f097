/*
 * Base for actions applied to one Connection at a time; CanExecute tells whether Execute applies
 * to that connection.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public abstract class BaseBatchAction
    {
        public abstract bool CanExecute(Connection connection, BatchActionParameter batchActionParameter);

        public abstract BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter);
    }
}
