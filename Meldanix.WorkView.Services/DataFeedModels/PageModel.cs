/*
 * Serializable document page: photo data held as a string plus a rotation value. Both are always
 * written, and Rotate stays 0 unless set.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class PageModel
    {
        [DataMember(Name = "photoData")]
        public string PhotoData { get; set; }

        [DataMember(Name = "rotate")]
        public long Rotate { get; set; }

        public PageModel(string photoData)
        {
            PhotoData = photoData;
        }
    }
}
