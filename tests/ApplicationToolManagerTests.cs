/*
 * Checks that RegisterAddOn keeps only add-ons with an ID. A null add-on and one whose AddOnID is
 * left at Guid.Empty are dropped. The one with a new Guid becomes the single registered entry,
 * held by reference and flagged IsAddOn.
 */
using Daldevel.RemoteDesktopManager.Managers;
using RemoteDesktopManager.AddOn;
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ApplicationToolManagerTests
    {
        private class AddOn : IApplicationToolAddOn
        {
            public Guid AddOnID { get; set; }
        }

        [Fact]
        public void RegisterAddOnKeepsTheAddOnsWithAnID()
        {
            var addOn = new AddOn { AddOnID = Guid.NewGuid() };
            ApplicationToolManager.RegisterAddOn(null, true);
            ApplicationToolManager.RegisterAddOn(new AddOn(), true);
            ApplicationToolManager.RegisterAddOn(addOn, true);

            var registered = ApplicationToolManager.ApplicationToolAddOns.Single();
            Assert.Same(addOn, registered.AddOn);
            Assert.True(registered.IsAddOn);
        }
    }
}
