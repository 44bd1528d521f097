/*
 * Holds the fixed set of batch actions, built once in the static constructor, and runs an action
 * against a connection only after the action's own CanExecute check.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class BatchActionManager
    {
        private static readonly List<BaseBatchAction> batchActions;

        static BatchActionManager()
        {
            batchActions = new List<BaseBatchAction>();
            batchActions.Add(new BatchActionAutomaticWeb());
        }

        /// <summary>
        /// Returns a new array on each read, so callers cannot change the registered list through
        /// it.
        /// </summary>
        public static BaseBatchAction[] Actions { get => batchActions.ToArray(); }

        /// <summary>
        /// If CanExecute refuses, the action is not run and a Failed result carrying the
        /// connection's ID and a resource message is returned instead.
        /// </summary>
        public static BatchActionResult ExecuteBatchAction(BaseBatchAction baseBatchAction, Connection connection, BatchActionParameter batchActionParameter)
        {
            if (baseBatchAction.CanExecute(connection, batchActionParameter))
            {
                return baseBatchAction.Execute(connection, batchActionParameter);
            }

            return new BatchActionResult { Status = BatchActionResultStatus.Failed, Message = MsgResources.BatchActionCouldNotBeExecuted, ConnectionId = connection.ID };
        }
    }
}
