using System;
using System.Globalization;
using Meldanix;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// The typed attribute value that the WorkView value classes derive from.
    /// </summary>
    public abstract class AttributeValueClass<T> : AttributeValue<T> {
        protected AttributeValueClass(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {
        }
    }
}
