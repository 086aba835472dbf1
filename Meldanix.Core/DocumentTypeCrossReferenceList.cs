namespace Meldanix.Core
{
	using System;

    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// Collection for document type cross references
    /// </summary>
    public class DocumentTypeCrossReferenceList : DataObjectList<DocumentTypeCrossReference>
    {
        /// <summary>
        /// Starts true, so an empty list reports that a keyword cross reference can run.
        /// </summary>
        private bool _runKwXref = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeCrossReferenceList"/> class.
        /// </summary>
        public DocumentTypeCrossReferenceList()
        {
            
        }

        /// <summary>
        /// Gets a value indicating whether a keyword cross reference can be run.
        /// </summary>
        public bool CanRunKeywordCrossReference
        {
            get
            {
                return _runKwXref;
            } 
            private set
            {
                // Once set false the value stays false, so a single non-standard entry turns
                // keyword cross references off for the whole list.
                if (_runKwXref)
                {
                    _runKwXref = value;
                }
            }
        }

        #region Object Accessor Methods

        public override void Add(DocumentTypeCrossReference item)
        {
            // Evaluated for every item added, so the first Template entry clears the flag for
            // good; item must be non-null.
            CanRunKeywordCrossReference = item.CrossReferenceType == DocumentTypeCrossReference.XRefType.Standard;
            base.Add(item);
        }

        #endregion
    }
}
