namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A page image handed to the viewer: the image file's details and how to display it.
    /// </summary>
    public class ImagePageDataModel : ModelBase
    {
        public ImagePageDataModel()
        {
        }
        public ImagePageDataModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public ImageDetailsModel ImageDetailsModel
        {
            get { return new ImageDetailsModel(GetValue<Meldanix.Types.Element>("ImageDetailsModel")); }
            set { SetValue("ImageDetailsModel", value == null ? null : value.BackingElement); }
        }
        public DisplayInfoModel DisplayInfoModel
        {
            get { return new DisplayInfoModel(GetValue<Meldanix.Types.Element>("DisplayInfoModel")); }
            set { SetValue("DisplayInfoModel", value == null ? null : value.BackingElement); }
        }
    }
}
