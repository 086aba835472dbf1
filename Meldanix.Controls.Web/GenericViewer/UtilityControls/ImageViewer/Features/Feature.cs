/*
 * Base switch for viewer options: a pair of flags that Hide and Show always set together, and that
 * subclasses nest to build option trees.
 */
#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public bool visible { get; set; }
        public bool enabled { get; set; }

        public void Hide()
        {
            this.visible = false;
            this.enabled = false;
        }

        public void Show()
        {
            this.visible = true;
            this.enabled = true;
        }

        /// <summary>
        /// Equal in flags to new Feature(), because both properties default to false.
        /// </summary>
        public static Feature Hidden()
        {
            return new Feature { visible = false, enabled = false };
        }
    }
}
