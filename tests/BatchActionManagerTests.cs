/*
 * Finds the single automatic-web batch action and runs it, with Enabled set, on a web-browser
 * entry and on an RDG entry. The web entry gets AutomaticWebLogin turned on and a Success result
 * carrying its ID. The RDG entry gets a Failed result with the could-not-be-executed message and
 * keeps AutomaticWebLogin off.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using System.Linq;
using Xunit;

namespace Tests
{
    public class BatchActionManagerTests
    {
        [Fact]
        public void AutomaticWebRunsOnWebEntriesAndFailsOnOthers()
        {
            var action = BatchActionManager.Actions.OfType<BatchActionAutomaticWeb>().Single();
            var web = new Connection { ConnectionType = ConnectionType.WebBrowser };
            var rdg = new Connection { ConnectionType = ConnectionType.RDG };

            var done = BatchActionManager.ExecuteBatchAction(action, web, new BatchActionParameter { Enabled = true });
            var refused = BatchActionManager.ExecuteBatchAction(action, rdg, new BatchActionParameter { Enabled = true });

            Assert.Equal((BatchActionResultStatus.Success, web.ID, true), (done.Status, done.ConnectionId, web.AutomaticWebLogin));
            Assert.Equal((BatchActionResultStatus.Failed, rdg.ID, MsgResources.BatchActionCouldNotBeExecuted), (refused.Status, refused.ConnectionId, refused.Message));
            Assert.False(rdg.AutomaticWebLogin);
        }
    }
}
