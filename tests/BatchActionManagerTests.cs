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

            Assert.Equal(BatchActionResultStatus.Success, done.Status);
            Assert.Equal(web.ID, done.ConnectionId);
            Assert.True(web.AutomaticWebLogin);
            Assert.Equal(BatchActionResultStatus.Failed, refused.Status);
            Assert.Equal(rdg.ID, refused.ConnectionId);
            Assert.Equal(MsgResources.BatchActionCouldNotBeExecuted, refused.Message);
            Assert.False(rdg.AutomaticWebLogin);

            BatchActionManager.ExecuteBatchAction(action, web, new BatchActionParameter { Enabled = false });
            Assert.False(web.AutomaticWebLogin);
        }
    }
}
