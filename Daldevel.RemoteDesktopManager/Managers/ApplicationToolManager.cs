/*
 * Keeps an in-memory list of application tool add-ons, wrapping each registered interface in an
 * ApplicationToolAddOn and exposing the list as an array copy.
 */
using Daldevel.RemoteDesktopManager.Business;
using RemoteDesktopManager.AddOn;
using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ApplicationToolManager
    {
        private static readonly List<ApplicationToolAddOn> applicationToolAddOns = new List<ApplicationToolAddOn>();

        public static ApplicationToolAddOn[] ApplicationToolAddOns { get => applicationToolAddOns.ToArray(); }

        public static void AddDefaultApplicationTools()
        {
            
        }

        /// <summary>
        /// Null add-ons and ones with an empty AddOnID are ignored; there is no duplicate check, so
        /// registering the same ID twice adds two entries.
        /// </summary>
        public static void RegisterAddOn(IApplicationToolAddOn applicationToolAddOn, bool isAddOn)
        {
            if (applicationToolAddOn is null || applicationToolAddOn.AddOnID == Guid.Empty)
            {
                return;
            }

            ApplicationToolAddOn addOn = new ApplicationToolAddOn(applicationToolAddOn);
            addOn.IsAddOn = isAddOn;

            applicationToolAddOns.Add(addOn);
        }
    }
}
