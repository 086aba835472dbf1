using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A service line of a claim extracted from an EOB document, with the codes found on it.
    /// </summary>
    public class EOBClaimDetail
    {
        public EOBClaimDetail()
        {
            CodeDefinitions = new List<EOBCodeDefinition>();
        }

        /// <summary>
        /// The stored line's item number, set once its row is inserted.
        /// </summary>
        public long ClaimDetailItemNum { get; set; }

        public long PageFound { get; set; }

        public DateTime DateOfServiceBegin { get; set; }

        public DateTime DateOfServiceEnd { get; set; }

        public string ProcedureCode { get; set; }

        public string ProcedureDescription { get; set; }

        /// <summary>
        /// The unit count as captured from the page.
        /// </summary>
        public string UnitCount { get; set; }

        /// <summary>
        /// The captured unit count as a number (rounded to whole units); 0 when it is empty or not a number.
        /// </summary>
        public long ConvertedUnitCount
        {
            get
            {
                decimal units;
                if (decimal.TryParse(UnitCount, NumberStyles.Number, CultureInfo.InvariantCulture, out units))
                {
                    return (long)Math.Round(units, MidpointRounding.AwayFromZero);
                }

                return 0;
            }
        }

        public string ExplanationCode { get; set; }

        public string DiagnosisCode { get; set; }

        public string ModifierData { get; set; }

        public decimal BilledAmount { get; set; }

        public decimal DiscountAmount { get; set; }

        public decimal AllowedAmount { get; set; }

        public decimal DeductibleAmount { get; set; }

        public decimal PatientAmount { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal DeniedAmount { get; set; }

        public decimal CoinsuranceAmount { get; set; }

        public decimal CopayAmount { get; set; }

        public List<EOBCodeDefinition> CodeDefinitions { get; set; }
    }
}
