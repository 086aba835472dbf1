using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueClass wraps the TRUE/FALSE values of checkboxes.
    /// </summary>
    public class AttributeValueBoolean : AttributeValueClass<bool> {
        public AttributeValueBoolean(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Boolean; }
        }

        /// <summary>
        /// A checkbox always holds a value.
        /// </summary>
        public override bool IsBlank {
            get { return false; }
        }

        /// <summary>
        /// "1" and "TRUE" (any case) are true; anything else, null and empty included, is false.
        /// </summary>
        protected override void setValue(String value) {
            this.ActualValue = WorkViewUtility.StandardizeBooleanLiteral(value);
        }

        protected override string getDBValue(bool value) {
            return value ? "1" : "0";
        }

        protected override string getValue(bool value) {
            return value.ToString();
        }
    }
}
