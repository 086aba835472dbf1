using System;
using System.Collections.Generic;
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
namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Data transfer object for pricing item details.
    /// </summary>
    public class PricingItem
    {
        #region PublicMembers

        /// <summary>
        /// Gets and Sets name of the item.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Gets and Sets cost of the item.
        /// </summary>
        public decimal Cost { get { return _cost; } set { _cost = value; } }

        /// <summary>
        /// Gets and Sets quantity of the item.
        /// </summary>
        public long Quantity { get { return _quantity; } set { _quantity = value; } }

        /// <summary>
        /// Gets and Sets total cost of the item.
        /// </summary>
        public decimal TotalCost { get { return _totalCost; } set { _totalCost = value; } }

        #endregion PublicMembers

        #region PrivateMembers

        private string _name = string.Empty;
        private decimal _cost;
        /// <summary>
        /// A quantity of -1 marks an item whose quantity was never set, as distinct from a real
        /// zero.
        /// </summary>
        private long _quantity = -1;
        private decimal _totalCost;

        #endregion PrivateMembers
    }
}
