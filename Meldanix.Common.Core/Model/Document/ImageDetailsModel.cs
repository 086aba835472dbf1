namespace Meldanix.Common.Core.Model.Document
{
    public class ImageDetailsModel : ModelBase
    {
        public string FileId
        {
            get { return GetValue<string>("FileId"); }
            set { SetValue("FileId", value); }
        }
    }
}
