/*
 * Carries a list of PageTransformationModel entries and a bool, both kept in a backing element.
 * The getter wraps the stored element list in a new ModelListBase on every read. The setter stores
 * the list's BackingElementList, or null when it is given null.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The rotations and flips to save on a document's pages; SaveTransformsOnly saves them alone.
    /// </summary>
    public class PageTransformSaveStateModel : ModelBase
    {
        public PageTransformSaveStateModel()
        {
        }
        public PageTransformSaveStateModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public Meldanix.Common.Core.ModelListBase<PageTransformationModel> PageTransforms
        {
            get { return new Meldanix.Common.Core.ModelListBase<PageTransformationModel>(GetValue<Meldanix.Types.ElementList>("PageTransforms")); }
            set { SetValue("PageTransforms", value == null ? null : value.BackingElementList); }
        }
        public bool SaveTransformsOnly
        {
            get { return GetValue<bool>("SaveTransformsOnly"); }
            set { SetValue("SaveTransformsOnly", value); }
        }
    }
}
