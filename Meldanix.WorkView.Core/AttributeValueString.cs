using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps alphanumeric values.
    /// </summary>
    public class AttributeValueString : AttributeValueClass<String> {
        public AttributeValueString(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Char; }
        }

        public override bool IsBlank {
            get { return String.IsNullOrEmpty(this.ActualValue); }
        }

        /// <summary>
        /// The text is kept as given; null and empty both leave the value blank.
        /// </summary>
        protected override void setValue(String value) {
            this.ActualValue = value;
        }

        protected override string getDBValue(String value) {
            return value;
        }

        protected override string getValue(String value) {
            return value ?? String.Empty;
        }
    }
}
