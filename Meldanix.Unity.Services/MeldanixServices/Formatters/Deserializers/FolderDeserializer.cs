using Meldanix.Types;
using Meldanix.Unity.Extensions;
using ElementObject = Meldanix.Types.Element;
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes a non-searchable Folder
    /// </summary>
    internal class FolderDeserializer : FullDeserializer<Folder, FolderList>
    {
        internal IElementListDeserializer<KeywordRecord, KeywordRecordList> KeywordRecordDeserializer { get; }

        #region Constructor
        /// <summary>
        /// Deserializes a non-searchable Folder.
        /// </summary>
        /// <param name="application">Application in which this serializer lives.</param>
        internal FolderDeserializer(Application application) : base(application)
        {
            KeywordRecordDeserializer = new KeywordRecordDeserializer(application);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new list of non-searchable Folders
        /// </summary>
        /// <returns>Empty list of Folders</returns>
        public override FolderList CreateItemList()
        {
            return new FolderList();
        }

        /// <summary>
        /// Deserializes a non-searchable Folder.
        /// </summary>
        /// <param name="element">ElementObject to deserialize.</param>
        /// <returns>New list of Folders</returns>
        public override Folder Deserialize(ElementObject element)
        {
            // Only the folder's own fields are set here; keyword records are filled in separately
            // below.
            var ret = new Folder(Application)
            {
                CreateDate = element.GetDateTime("CreateDate"),
                CreatedByUserID = element.GetID("CreatedBy"),
                FolderTypeID = element.GetID("FolderType"),
                ID = element.GetID("ID"),
                ModifiedDate = element.GetDateTime("ModifiedDate"),
                Name = element.GetName("Name"),
                ParentFolderID = element.GetID("ParentFolderID")
            };

            // Keyword records are included only when the request asked for them. When they are
            // absent, ret.KeywordRecords keeps whatever the Folder constructor set.
            var keyRecordsElement = element.GetRequestProperty("KeywordRecords", (ElementList)null);
            if (keyRecordsElement != null) ret.KeywordRecords = KeywordRecordDeserializer.DeserializeList(keyRecordsElement);
            return ret;
        }

        #endregion
    }
}
