using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// One date source of a document type in a relevant date task: the method (a relevant date
    /// job step type), the keyword type it reads for a keyword value, and the name it is shown
    /// under.
    /// </summary>
    public class ItemTypeXClinicalMetaDataModel : ModelBase
    {
        public ItemTypeXClinicalMetaDataModel()
        {
        }

        public ItemTypeXClinicalMetaDataModel(Element element)
            : base(element)
        {
        }

        public ItemTypeXClinicalMetaDataModel(long documentTypeID, long keywordTypeID, long methodType, string name)
        {
            DocumentTypeID = documentTypeID;
            KeywordTypeID = keywordTypeID;
            MethodType = methodType;
            Name = name;
        }

        public long DocumentTypeID
        {
            get { return GetValue<long>("DocumentTypeID"); }
            set { SetValue("DocumentTypeID", value); }
        }

        public long KeywordTypeID
        {
            get { return GetValue<long>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        public long MethodType
        {
            get { return GetValue<long>("MethodType"); }
            set { SetValue("MethodType", value); }
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
