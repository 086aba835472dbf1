/*
 * Holds one EOB check's values as plain settable properties, with no logic of its own.
 */
using System;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A check extracted from an EOB document.
    /// </summary>
    public class EOBCheck
    {
        public long EOBCheckId { get; set; }

        public long BatchId { get; set; }

        public long DocumentId { get; set; }

        public long CheckPayorId { get; set; }

        public decimal CheckAmount { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// Not nullable, so a check date that is never set reads DateTime.MinValue.
        /// </summary>
        public DateTime CheckDate { get; set; }

        /// <summary>
        /// Account and routing numbers are strings, so they stay null until assigned.
        /// </summary>
        public string CheckAccountNumber { get; set; }

        public string CheckRoutingNumber { get; set; }

        public long CheckPageNum { get; set; }

        public long CheckPageCount { get; set; }

        public long OriginalItemNum { get; set; }

        public long OriginalPageNum { get; set; }
    }
}
