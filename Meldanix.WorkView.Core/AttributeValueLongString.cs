using System.Globalization;
using Meldanix;

namespace Meldanix.WorkView.Core {
    /// <summary>
    ///     Handles LongString AttributeTypes
    /// </summary>
    public abstract class AttributeValueLongString : AttributeValueString {
        /// <summary>
        /// A plain field with no validation; zero means it has not been set.
        /// </summary>
        private long _relatedId;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="AttributeValueLongString" />
        ///     class.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public AttributeValueLongString(ISession session, IAttribute attribute, CultureInfo culture)
            : base(session, attribute, culture) {}

        /// <summary>
        ///     Gets or sets the related Id.
        /// </summary>
        /// <value>
        ///     The related Id -- typically the ObjectID of
        ///     the WorkView object that this value is associated with.
        /// </value>
        public long RelatedId {
            get { return _relatedId; }
            set { _relatedId = value; }
        }
    }
}
