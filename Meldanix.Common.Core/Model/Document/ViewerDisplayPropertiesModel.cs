/*
 * Stores one enum value, the viewer type, as a long in a backing element.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// Which viewer displays a document.
    /// </summary>
    public class ViewerDisplayPropertiesModel : ModelBase
    {
        public ViewerDisplayPropertiesModel()
        {
        }
        public ViewerDisplayPropertiesModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public Meldanix.Common.Core.Canvas.UnityViewerType ViewerType
        {
            // The cast from long does not check the number, so an unnamed UnityViewerType value
            // comes back unchanged.
            get { return (Meldanix.Common.Core.Canvas.UnityViewerType)GetValue<long>("ViewerType"); }
            set { SetValue("ViewerType", (long)value); }
        }
    }
}
