/*
 * A start and end date pair; nothing here checks their order.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DateRangeModel {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
