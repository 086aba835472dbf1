/*
 * Serializable entry for one document in a folder. It holds only the name, which is always
 * written.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FolderDocumentModel
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        public FolderDocumentModel()
        {
        }

        public FolderDocumentModel(string name)
        {
            this.Name = name;
        }
    }
}
