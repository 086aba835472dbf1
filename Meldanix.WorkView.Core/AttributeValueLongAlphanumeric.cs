using System;
using System.Globalization;
using Meldanix;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Alphanumeric values longer than 256 characters, which are kept in the separate text table
    /// under <see cref="AttributeValueLongString.RelatedId"/>.
    /// </summary>
    public class AttributeValueLongAlphanumeric : AttributeValueLongString {
        public AttributeValueLongAlphanumeric(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }

        public override AttributeType Type {
            get { return AttributeType.Char; }
        }
    }
}
