/*
 * A medical document type as a key-value model: each property reads and writes a value under its
 * own name through GetValue and SetValue, so an element given to it must use the names ID, Name
 * and DocumentTypeGroupID.
 */
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// A medical document type as a scheduler task's configuration lists it: its ID, name and
    /// document type group.
    /// </summary>
    public class MedicalDocumentTypeModel : ModelBase
    {
        public MedicalDocumentTypeModel()
        {
        }

        /// <summary>
        /// Wraps a client's element; its values are what the properties read.
        /// </summary>
        public MedicalDocumentTypeModel(Element element)
            : base(element)
        {
        }

        public MedicalDocumentTypeModel(long id, string name, long documentTypeGroupID)
        {
            ID = id;
            Name = name;
            DocumentTypeGroupID = documentTypeGroupID;
        }

        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public long DocumentTypeGroupID
        {
            get { return GetValue<long>("DocumentTypeGroupID"); }
            set { SetValue("DocumentTypeGroupID", value); }
        }
    }
}
