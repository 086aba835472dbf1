/*
 * Gives a document's descriptive properties as typed accessors over the keyed value store
 * inherited from ModelBase, each property reading and writing the entry whose key is its own name.
 * The class declares no constructor, so only the implicit parameterless one exists and, unlike its
 * sibling models, it cannot be built around an existing element. Nothing here checks values
 * against each other, for example PageCount against IsMultiPageDocument.
 */
namespace Meldanix.Common.Core.Model
{
    public class DocumentProperties : ModelBase
    {
        public bool AllowNativeFormat
        {
            get { return GetValue<bool>("AllowNativeFormat"); }
            set { SetValue("AllowNativeFormat", value); }
        }
        public bool AllowTextFormat
        {
            get { return GetValue<bool>("AllowTextFormat"); }
            set { SetValue("AllowTextFormat", value); }
        }
        public bool CreateNewDocument
        {
            get { return GetValue<bool>("CreateNewDocument"); }
            set { SetValue("CreateNewDocument", value); }
        }
        public string DisplayType
        {
            get { return GetValue<string>("DisplayType"); }
            set { SetValue("DisplayType", value); }
        }
        /// <summary>
        /// Identifiers here are long while NoteCount and RevisionCount are int, so code copying
        /// counts into those two must stay within the int range.
        /// </summary>
        public long DocumentId
        {
            get { return GetValue<long>("DocumentId"); }
            set { SetValue("DocumentId", value); }
        }
        public string DocumentTypeName
        {
            get { return GetValue<string>("DocumentTypeName"); }
            set { SetValue("DocumentTypeName", value); }
        }
        public string Extension
        {
            get { return GetValue<string>("Extension"); }
            set { SetValue("Extension", value); }
        }
        public string FileType
        {
            get { return GetValue<string>("FileType"); }
            set { SetValue("FileType", value); }
        }
        public bool IsMultiPageDocument
        {
            get { return GetValue<bool>("IsMultiPageDocument"); }
            set { SetValue("IsMultiPageDocument", value); }
        }
        /// <summary>
        /// Typed as object rather than bool, so callers get whatever the store holds under this key
        /// and must test its runtime type before treating it as a flag.
        /// </summary>
        public object IsOcrFileType
        {
            get { return GetValue<object>("IsOcrFileType"); }
            set { SetValue("IsOcrFileType", value); }
        }
        public bool IsRenditionable
        {
            get { return GetValue<bool>("IsRenditionable"); }
            set { SetValue("IsRenditionable", value); }
        }
        public bool IsReadOnly
        {
            get { return GetValue<bool>("IsReadOnly"); }
            set { SetValue("IsReadOnly", value); }
        }
        public bool IsRevisable
        {
            get { return GetValue<bool>("IsRevisable"); }
            set { SetValue("IsRevisable", value); }
        }
        public bool IsUnindexed
        {
            get { return GetValue<bool>("IsUnindexed"); }
            set { SetValue("IsUnindexed", value); }
        }
        public Meldanix.Common.Core.Model.AutoDisplayKeywordLocation KeywordLocation
        {
            get { return GetValue<Meldanix.Common.Core.Model.AutoDisplayKeywordLocation>("KeywordLocation"); }
            set { SetValue("KeywordLocation", value); }
        }
        /// <summary>
        /// Both dates are non-nullable DateTime, so a document without a revision cannot report its
        /// revision date as null through these properties.
        /// </summary>
        public System.DateTime LastModified
        {
            get { return GetValue<System.DateTime>("LastModified"); }
            set { SetValue("LastModified", value); }
        }
        public System.DateTime LastRevisionDate
        {
            get { return GetValue<System.DateTime>("LastRevisionDate"); }
            set { SetValue("LastRevisionDate", value); }
        }
        public int NoteCount
        {
            get { return GetValue<int>("NoteCount"); }
            set { SetValue("NoteCount", value); }
        }
        /// <summary>
        /// PageCount is long, the same type as PagesMetaData.PageCount, so a count can pass between
        /// the two models without a cast.
        /// </summary>
        public long PageCount
        {
            get { return GetValue<long>("PageCount"); }
            set { SetValue("PageCount", value); }
        }
        /// <summary>
        /// RenditionId and RevisionId are separate keys, and setting one leaves the other as it
        /// was.
        /// </summary>
        public long RenditionId
        {
            get { return GetValue<long>("RenditionId"); }
            set { SetValue("RenditionId", value); }
        }
        public int RevisionCount
        {
            get { return GetValue<int>("RevisionCount"); }
            set { SetValue("RevisionCount", value); }
        }
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
    }
}
