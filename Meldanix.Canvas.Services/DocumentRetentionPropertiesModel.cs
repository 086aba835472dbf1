/*
 * Exposes each retention property as a typed value, stored under a key equal to the property name
 * and read and written through the GetValue and SetValue calls inherited from ModelBase. The
 * constructor gives the base the element name DocumentRetentionProperties. Dates, text, the icon
 * ID and the hold flag are stored as their own types, while the view type is stored as a long.
 */
using System;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The document retention properties GetRetentionProperties sends, kept as the properties of
    /// one element.
    /// </summary>
    public class DocumentRetentionPropertiesModel : ModelBase
    {
        public DocumentRetentionPropertiesModel()
            : base("DocumentRetentionProperties")
        {
        }

        public DocumentRetentionPropertiesViewType RetentionTabViewType
        {
            // The view type is stored as a long and read with a default of 0, so an element
            // without the value reads as NoRetentionConfigured. The cast does not check the range,
            // so a stored 7 comes back as an enum value with no name.
            get { return (DocumentRetentionPropertiesViewType)GetValue<long>("RetentionTabViewType", 0L); }
            set { SetValue("RetentionTabViewType", (long)value); }
        }

        public DateTime DestroyedDate
        {
            get { return GetValue<DateTime>("DestroyedDate"); }
            set { SetValue("DestroyedDate", value); }
        }

        public string DocumentName
        {
            get { return GetValue<string>("DocumentName"); }
            set { SetValue("DocumentName", value); }
        }

        public long IconID
        {
            get { return GetValue<long>("IconID"); }
            set { SetValue("IconID", value); }
        }

        public string RetentionPeriod
        {
            get { return GetValue<string>("RetentionPeriod"); }
            set { SetValue("RetentionPeriod", value); }
        }

        public string DateOption
        {
            get { return GetValue<string>("DateOption"); }
            set { SetValue("DateOption", value); }
        }

        public bool OnHold
        {
            get { return GetValue<bool>("OnHold"); }
            set { SetValue("OnHold", value); }
        }

        public DateTime DispositionDate
        {
            get { return GetValue<DateTime>("DispositionDate"); }
            set { SetValue("DispositionDate", value); }
        }

        public string RetentionType
        {
            get { return GetValue<string>("RetentionType"); }
            set { SetValue("RetentionType", value); }
        }
    }
}
