using System;
using Meldanix.Common;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents individual settings associated with browsing a particular result set of objects.
    /// </summary>
    public class FilterSettings
    {
        /// <summary>
        /// The id of a desired Object Model.
        /// </summary>
        public long RelatedObjectId
        {
            // This is a plain settings holder with no validation; every field keeps its default
            // until it is set.
            get { return relatedObjectId; }
            set { relatedObjectId = value; }
        }

        /// <summary>
        /// The id of a desired Relationship.
        /// </summary>
        public long AssociationId
        {
            get { return associationId; }
            set { associationId = value; }
        }

        /// <summary>
        /// The id of a desired DocType. Only used within Meldanix source.
        /// </summary>
        public long DocTypeId
        {
            get { return docTypeId; }
            set { docTypeId = value; }
        }

        /// <summary>
        /// The id of a desired Object. Only used within Meldanix source.
        /// </summary>
        public long DocId
        {
            get { return docId; }
            set { docId = value; }
        }

        /// <summary>
        /// The id of a desired Class.
        /// </summary>
        public long FilterByClassId
        {
            get { return filterByClassId; }
            set { filterByClassId = value; }
        }

        /// <summary>
        /// The desired number of results to be returned from a search.
        /// </summary>
        public long MaxResults
        {
            // The value is stored as given; nothing here checks for zero or negative numbers.
            get { return maxResults; }
            set { maxResults = value; }
        }

        /// <summary>
        /// The id of Class#2 of a Relationship.
        /// </summary>
        public long RelatedClassId
        {
            get { return relatedClassId; }
            set { relatedClassId = value; }
        }

        /// <summary>
        /// The filter id of a Filter, or 0.
        /// </summary>
        public long FilterId
        {
            // Zero means no filter.
            get { return filterId; }
            set { filterId = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public long FilterBarId
        {
            get { return filterBarId; }
            set { filterBarId = value; }
        }

        /// <summary>
        /// Whether object(s) being used are deleted or not.
        /// </summary>
        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public bool BindToParent
        {
            get { return bindToParent; }
            set { bindToParent = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public bool ExcelResult
        {
            get { return excelResult; }
            set { excelResult = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public bool LookupGlobe
        {
            get { return lookupGlobe; }
            set { lookupGlobe = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public bool NeedUserOptions
        {
            get { return needUserOptions; }
            set { needUserOptions = value; }
        }

        /// <summary>
        /// Whether or not the relationship attribute is being looked at in Thin Desktop.
        /// </summary>
        public bool IsRelationshipAttributeLookup
        {
            get { return isRelationshipAttributeLookup; }
            set { isRelationshipAttributeLookup = value; }
        }

        /// <summary>
        /// Allows for variations of context related to the filter settings.
        /// ie. Browselab: Unused.
        /// ie. Thin Desktop: ObjectRelationship; Relationship of the BaseObject object.
        /// </summary>
        public string Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public long ParentClassId
        {
            get { return parentClassId; }
            set { parentClassId = value; }
        }

        /// <summary>
        /// Obsolete: Taken care of in filter definition. (Unity)
        /// </summary>
        public string KeywordXml
        {
            get { return keywordXml; }
            set { keywordXml = value; }
        }

        /// <summary>
        /// Obsolete: Taken care of in filter definition. (Unity)
        /// </summary>
        public string EntryAttributeId
        {
            get { return entryAttributeId; }
            set { entryAttributeId = value; }
        }

        /// <summary>
        /// Obsolete: Taken care of in filter definition. (Unity)
        /// </summary>
        public string EntryAttributeValue
        {
            get { return entryAttributeValue; }
            set { entryAttributeValue = value; }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        public string filterPopKW
        {
            // The property name differs from its backing field; it is kept in the old lowercase
            // form.
            get { return filterKW; }
            set { filterKW = value; }
        }

        /// <summary>
        /// Gets or sets the flag whether to get an object relationship within the same class or not.
        /// </summary>
        public bool IsSameClassAssociation
        {
            // This is derived with no setter; it is true only when SameClassAssociationId is
            // positive, so 0 or a negative id reads as false.
            get { return SameClassAssociationId > 0; }
        }

        /// <summary>
        /// The id of the desired relationship found within the same class.
        /// </summary>
        public long SameClassAssociationId { get; set; }

        /// <summary>
        /// Represents a pseudo object (namely either the parent or child object) that the relationship is being fetched based on.
        /// </summary>
        public PseudoObjectModel BaseObject
        {
            // This holds a reference to the caller's object, so changes made through it are seen
            // by both.
            get { return baseObject; }
            set { baseObject = value; }
        }

        private long relatedObjectId;
        private long associationId;
        private long docTypeId;
        private long docId;
        private long maxResults;
        private long relatedClassId;
        private long filterId;
        private long filterBarId;
        private long filterByClassId;
        private bool isDeleted;
        private bool bindToParent;
        private bool excelResult;
        private bool lookupGlobe;
        private bool needUserOptions;
        private bool isRelationshipAttributeLookup;
        private string mode;
        private long parentClassId;
        private string keywordXml;
        private string entryAttributeId;
        private string entryAttributeValue;
        private string filterKW;
        private PseudoObjectModel baseObject;
    }
}
