using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes DocumentType objects.
    /// </summary>
    internal class DocumentTypeDeserializer : FullDeserializer<DocumentType, DocumentTypeList>
    {
        /// <summary>
        /// Deserializer for KeywordRecordType objects
        /// </summary>
        private IElementListDeserializer<KeywordRecordType, KeywordRecordTypeList> KeywordRecordTypeDeserializer { get; }

        /// <summary>
        /// Deserializer for KeywordType objects
        /// </summary>
        private IElementListDeserializer<KeywordType, KeywordTypeList> KeywordTypeDeserializer { get; }

        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        internal DocumentTypeDeserializer(Application application) : base(application)
        {
            this.KeywordRecordTypeDeserializer = new KeywordRecordTypeDeserializer(application);
            this.KeywordTypeDeserializer = new KeywordTypeDeserializer(application);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Creates a new, empty list of DocumentType objects.
        /// </summary>
        /// <returns>New, empty DocumentTypeList object.</returns>
        public override DocumentTypeList CreateItemList()
        {
            return new DocumentTypeList();
        }

        /// <summary>
        /// Deserializes the serialized form of a DocumentType object into
        /// a DocumentType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized DocumentType object.</param>
        /// <returns>New DocumentType object.</returns>
        public override DocumentType Deserialize(ElementObject element)
        {
            var Result = new DocumentType(Application);

            // Every field is read by its server key name, so a renamed key silently yields the
            // accessor's default rather than an error.
            Result.ID = element.GetID("ID");
            Result.Name = element.GetString("Name");
            Result.DocumentTypeGroupID = element.GetID("DocumentTypeGroupID");
            Result.AutoFillKeysetID = element.GetID("KeysetID");
            Result.IconID = element.GetID("IconID");
            Result.IconBitmapID = element.GetID("BitmapID");
            Result.Revisable = element.GetBool("Revisable");
            Result.Renditionable = element.GetBool("Renditionable");
            Result.DefaultFileTypeID = element.GetID("DefaultFileTypeID");
            // The privileges key is read in lower camel case, unlike the other keys here; when it
            // is absent, the privileges fall back to None.
            Result.Privileges = element.GetFlags("documentTypePrivileges", DocumentTypePrivileges.None);
            Result.RedactedDocumentTypeID = element.GetID("RedactedDocumentTypeID");
            Result.DocumentDateDisplayName = element.GetString("DocumentDateDisplayName");
            Result.TranslatedName = element.GetString("TranslatedName");
            // This must run before the keyword record type step below, because the loose-keyword
            // move copies from Result.KeywordTypes, which this call fills.
            PopulateAllKeywordTypes(element, Result);
            Result.KeywordRecordTypes.PopulateList<KeywordRecordType, KeywordRecordTypeList>(
                Application,
                element.GetIDListFromElementList("KeywordRecordTypes"),
                Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypesByIdsOrNames);

            // Look for a record type with ID 0 that came back with no keyword types; this is the
            // shape the inline comment reads as loose keywords.
            var zeroId = Result.KeywordRecordTypes.Find(0L);
            if (zeroId != null
                && zeroId.KeywordTypes?.Count == 0
                && Result.KeywordRecordTypes.Remove(zeroId))
            {
                //If the core returned a KeywordRecordType with an ID of 0, then the document type is probably actually configured to use loose keywords.
                //We move these loose keywords over into a keyword record type in our list.
                zeroId = zeroId.Clone();
                // The clone, not the removed original, receives the loose keyword types, so the
                // instance returned by the server lookup is left unchanged.
                foreach (KeywordType looseKw in Result.KeywordTypes)
                {
                    zeroId.KeywordTypes.Add(looseKw);
                }
                // The clone goes back in at the end of the list, so its position can differ from
                // the place the original held.
                Result.KeywordRecordTypes.Add(zeroId);
            }

            return Result;
        }
        #endregion


        #region Helpers
        /// <summary>
        /// Populate the various keyword type lists for a document type object from a
        /// serialized document type.
        /// </summary>
        /// <param name="element">element properties of a document type object</param>
        /// <param name="docType">the DocumentType to populate</param>
        private void PopulateAllKeywordTypes(ElementObject element, DocumentType docType)
        {
            // The IDs from all six lists are gathered so that the keyword types are fetched in one
            // service call rather than one call per list.
            var keywordTypeIds = new List<long>();
            var kwTypesList = element.GetIDListFromElementList("KeywordTypes");
            keywordTypeIds.AddRange(kwTypesList);

            var kwTypesRequiredArchivalList = element.GetIDListFromElementList("KeywordTypesRequiredForArchival");
            keywordTypeIds.AddRange(kwTypesRequiredArchivalList);

            var kwTypesRequiredRetrievalList = element.GetIDListFromElementList("KeyTypesRequiredForRetrieval");
            keywordTypeIds.AddRange(kwTypesRequiredRetrievalList);

            var kwTypesForNewDocUniquenessList = element.GetIDListFromElementList("KeywordTypesUsedForNewDocumentUniqueness");
            keywordTypeIds.AddRange(kwTypesForNewDocUniquenessList);

            var read_only_keysTypesList = element.GetIDListFromElementList("ReadOnlyKeyTypes");
            keywordTypeIds.AddRange(read_only_keysTypesList);

            var hidden_keysTypesList = element.GetIDListFromElementList("HiddenKeyTypes");
            keywordTypeIds.AddRange(hidden_keysTypesList);

            var keywordTypes = new KeywordTypeList();
            // Distinct() keeps an ID that appears in several lists from being requested more than
            // once. For example, with lists {1,2} and {2,3}, only {1,2,3} is requested.
            keywordTypes.PopulateList<KeywordType, KeywordTypeList>(
                this.Application,
                keywordTypeIds.Distinct().ToList(),
                Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames);

            // Each list is rebuilt in its own serialized order. Find can return null for an ID the
            // service did not resolve, and such IDs are skipped.
            foreach (long kwId in kwTypesList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.KeywordTypes.Add(keywordTypes.Find(kwId));
            }
            foreach (long kwId in kwTypesRequiredArchivalList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.KeywordTypesRequiredForArchival.Add(keywordTypes.Find(kwId));
            }
            foreach (long kwId in kwTypesRequiredRetrievalList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.KeywordTypesRequiredForRetrieval.Add(keywordTypes.Find(kwId));
            }
            foreach (long kwId in kwTypesForNewDocUniquenessList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.KeywordTypesUsedForNewDocumentUniqueness.Add(keywordTypes.Find(kwId));
            }
            foreach (long kwId in read_only_keysTypesList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.ReadOnlyKeywordTypes.Add(keywordTypes.Find(kwId));
            }
            foreach (long kwId in hidden_keysTypesList.Where(id => keywordTypes.Find(id) != null))
            {
                docType.HiddenKeywordTypes.Add(keywordTypes.Find(kwId));
            }
        }
        #endregion
    }
}
