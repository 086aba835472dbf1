using System;

using Meldanix.Common.Core.Configuration;

using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents the Overview and Details documentation fields for a <see cref="RepositoryItem" />.
    /// </summary>
    public class RepositoryItemDocumentation
    {
        #region Constants
        
        /// <summary>
        /// These keys must match those written by ToElement and read by the Element constructor, or
        /// documentation will not round-trip.
        /// </summary>
        private static class ElementNames
        {
            public static readonly string ID = "ID";
            public static readonly string Overview = "Overview";
            public static readonly string Details = "Details";
        }
        #endregion

        #region Private Fields

        private readonly ItemID _id;
        private readonly string _overview;
        private readonly string _details;

        #endregion

        #region Constructor

        public RepositoryItemDocumentation(ItemID id, string overview, string details)
        {
            _id = id;
            _overview = overview;
            _details = details;
        }

        /// <summary>
        /// Initializes a new <see cref="RepositoryItemDocumentation"/> from an <see cref="Element"/>.
        /// </summary>
        /// <param name="element">The <see cref="Element"/> containing <see cref="RepositoryItemDocumentation"/>.</param>
        public RepositoryItemDocumentation(Element element)
        {
            // Throws if the element has no ID child; Overview and Details may be missing, since
            // Convert.ToString turns null into null or an empty string.
            _id = new ItemID((Element)element[ElementNames.ID]);
            _overview = Convert.ToString(element[ElementNames.Overview]);
            _details = Convert.ToString(element[ElementNames.Details]);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ItemID of the RepositoryItem this documentation belongs to.
        /// </summary>
        public ItemID ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the Overview field, or <c>null</c> if it is not set.
        /// </summary>
        /// <value>The overview documentation.</value>
        public string Overview
        {
            get { return _overview; }
        }

        /// <summary>
        /// Gets the Details field, or <c>null</c> if it is not set.
        /// </summary>
        /// <value>The details documentation.</value>
        public string Details
        {
            get { return _details; }
        }

        /// <summary>
        /// Gets a value indicating whether this documentation is blank.
        /// </summary>
        /// <value>
        /// <c>true</c> if this <see cref="RepositoryItemDocumentation"/> is blank; <c>false</c> otherwise.
        /// </value>
        public bool IsBlank
        {
            // Whitespace-only text counts as blank, so such documentation can be treated as having
            // none.
            get { return String.IsNullOrWhiteSpace(_overview) && String.IsNullOrWhiteSpace(_details); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <param name="cloneToUseThisID">The ItemID to use with the newly cloned instance.</param>
        public RepositoryItemDocumentation Clone(ItemID cloneToUseThisID)
        {
            // Strings are immutable, so sharing them gives a clone that is independent in effect;
            // only the ID changes.
            return new RepositoryItemDocumentation(cloneToUseThisID, _overview, _details);
        }

        /// <summary>
        /// Converts this instance to an <see cref="Element" />.
        /// </summary>
        public Element ToElement()
        {
            // Keeps the ID as a nested element, matching the cast in the Element constructor.
            return new Element("Documentation")
            {
                [ElementNames.ID] = ID.ToElement(),
                [ElementNames.Overview] = Overview,
                [ElementNames.Details] = Details
            };
        }
        #endregion
    }
}
