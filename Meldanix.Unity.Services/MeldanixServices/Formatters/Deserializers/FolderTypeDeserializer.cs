using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializer for FolderType objects
    /// </summary>
    internal class FolderTypeDeserializer : FullDeserializer<FolderType, FolderTypeList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="app">Application associated with the deserialized object.</param>
        public FolderTypeDeserializer(Application app) : base(app)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of FolderType objects.
        /// </summary>
        /// <returns>New, empty FolderTypeList object.</returns>
        public override FolderTypeList CreateItemList()
        {
            return new FolderTypeList();
        }

        /// <summary>
        /// Deserializes the serialized form of an FolderType object into
        /// an FolderType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized FolderType object.</param>
        /// <returns>New FolderType object.</returns>
        public override FolderType Deserialize(Element element)
        {
            var folderType = new FolderType(Application)
            {
                ID = element.GetID("ID"), 
                Name = element.GetName("Name"), 
                IconID = element.GetID("IconID"),
                IconBitmapID = element.GetID("BitmapID"),
                ContentType = element.GetEnum<FolderContentType>("ContentType", FolderContentType.NoneConfigured)
            };

            // This must run before the loose-keyword move below, which copies from
            // LooseKeywordTypes.
            PopulateKeywordTypeListsForFolderType(element, folderType);           
            
            // Unlike DocumentType, record types are resolved only when the element carries the
            // key, so an absent key leaves the list untouched.
            if (element.ContainsProperty("KeywordRecordTypes"))
            {
                folderType.KeywordRecordTypes.PopulateList<KeywordRecordType, KeywordRecordTypeList>(
                    Application,
                    element.GetIDListFromElementList("KeywordRecordTypes"),
                    Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypesByIdsOrNames);

                // A record type with ID 0 and no keyword types is replaced by a clone that holds
                // the loose keyword types.
                var zeroId = folderType.KeywordRecordTypes.Find(0L);
                if (zeroId != null
                    && zeroId.KeywordTypes?.Count == 0
                    && folderType.KeywordRecordTypes.Remove(zeroId))
                {
                    //If the core returned a KeywordRecordType with an ID of 0, then the folder type is probably actually configured to use loose keywords.
                    //We want to move these loose keywords over into a keyword record type in our list, so that a ToStoreInFolder knows how to get them from the document into the folder. 
                    zeroId = zeroId.Clone();
                    foreach (KeywordType looseKw in folderType.LooseKeywordTypes)
                    {
                        zeroId.KeywordTypes.Add(looseKw);
                    }
                    folderType.KeywordRecordTypes.Add(zeroId); 
                }
            }

            return folderType;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Create a list of loose keywordTypes
        /// </summary>
        /// <param name="element">serialized simple folder type</param>
        /// <param name="folderType"></param>
        private void PopulateKeywordTypeListsForFolderType(Element element, FolderType folderType)
        {
            var keywordTypeIds = new List<long>();

            var looseKeywordTypesList = element.GetIDListFromElementList("LooseKeywordTypes");
            keywordTypeIds.AddRange(looseKeywordTypesList);

            var kwTypesRequiredArchivalList = element.GetIDListFromElementList("KeywordTypesRequiredForArchival");
            keywordTypeIds.AddRange(kwTypesRequiredArchivalList);

            var keywordTypes = new KeywordTypeList();
            // Unlike the document type path, the IDs are not made distinct, so an ID that appears
            // in both lists is passed twice.
            keywordTypes.PopulateList<KeywordType, KeywordTypeList>(
                this.Application, 
                keywordTypeIds, 
                Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames);

            // Find can return null for an unresolved ID, and such IDs are skipped.
            foreach (var kwId in looseKeywordTypesList.Where(id => keywordTypes.Find(id) != null))
            {
                folderType.LooseKeywordTypes.Add(keywordTypes.Find(kwId));
            }
            foreach (var kwId in kwTypesRequiredArchivalList.Where(id => keywordTypes.Find(id) != null))
            {
                folderType.KeywordTypesRequiredForArchival.Add(keywordTypes.Find(kwId));
            }
        }
        #endregion
    }
}
