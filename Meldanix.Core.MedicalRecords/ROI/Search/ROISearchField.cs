/*
 * Describes one release-of-information search criterion and decides whether it has been filled in.
 * What counts as filled depends on Type: date fields parse Value as an epoch time, date ranges
 * check the two nullable bounds, and other types check the Value string.
 */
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
using System; 
using System.Web;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare.Gender;
using Meldanix.Core.MedicalRecords.ROI.Search;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization; 

namespace Meldanix.Core.MedicalRecords.ROI.Search
{
    public class ROISearchField
    {
        public SearchFieldType Type { get; set; }
        public long MetaDataType { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
        public string Mask { get; set; }
        public string Static { get; set; }
        public bool IsRequired { get; set; }

        public DateTime DateValue
        {
            get
            {
                // Value is read as a whole-number epoch time, and a non-numeric string makes
                // Convert.ToInt64 throw. A null or empty Value gives BelviZaEmptyTime.Value
                // instead.
                return ((Value != null) && !Value.IsNullOrEmpty()) ? Convert.ToInt64(Value).FromEpochTime() : BelviZaEmptyTime.Value;
            }
        }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        public ROISearchField()
        {
            // A new field is alphanumeric with an empty Value, so HasValue reports false until a
            // value is set.
            Type = SearchFieldType.AlphaNumeric;
            Value = String.Empty;
        }

        public bool HasValue()
        {
            var hasValue = false;
            switch (Type)
            {
                // Date fields go through DateValue, so an empty Value counts as unset and a
                // non-numeric Value throws here too.
                case SearchFieldType.Date: hasValue = !DateValue.IsBelviZaNull(); break;
                case SearchFieldType.DateRange: hasValue = FromDate.HasValue || ToDate.HasValue; break;
                default: hasValue = (Value != null) && !Value.ToString().IsNullOrEmpty(); break;
            }
            return hasValue;
        }
    }
}
