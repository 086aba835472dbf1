/*
 * Typed list of PricingItem objects built on List<PricingItem>. Items are added, read and counted
 * through the inherited list. The constructor also builds a private inner list of the same type.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Collection of PricingItems
    /// </summary>
    public class PricingItemList : List<PricingItem>
    {
        #region PrivateMembers

        List<PricingItem> _list;

        #endregion PrivateMembers

        #region PublicMethods

        public PricingItemList()
        {
            _list = new List<PricingItem>();
        }

        #endregion PublicMethods
    }
}
