/*
 * Supplies the feature switches for the virtual print viewer. Each of its four properties creates
 * its Feature on first read and returns that same instance on every later read. Rotation, page
 * reorder and page delete start hidden, while page zoom starts shown.
 */
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features;
using Meldanix.Controls.Web.PreCaptureViewer.Features;

namespace Meldanix.Controls.Web.VirtualPrint.Features
{
    internal class VirtualPrintFeatureSet : PreCaptureViewerFeatureSet
    {
        private Feature _rotation = null;
        private Feature _pageReorder = null;
        private Feature _deletePage = null;
        private Feature _pageZoom = null;

        public virtual Feature rotation
        {
            get
            {
                // The Hide call runs only when the object is created, so a later Show on the
                // cached instance is not undone by a later read.
                if (_rotation == null)
                {
                    _rotation = new Feature();
                    _rotation.Hide();
                }

                return _rotation;
            }
        }

        public virtual Feature pageReorder
        {
            get
            {
                if (_pageReorder == null)
                {
                    _pageReorder = new Feature();
                    _pageReorder.Hide();
                }

                return _pageReorder;
            }
        }

        public virtual Feature deletePage
        {
            get
            {
                if (_deletePage == null)
                {
                    _deletePage = new Feature();
                    _deletePage.Hide();
                }

                return _deletePage;
            }
        }

        /// <summary>
        /// The "new" modifier hides the inherited pageZoom. Code that holds this object through the
        /// base type still gets the base member, not this shown instance.
        /// </summary>
        public virtual new Feature pageZoom
        {
            get
            {
                if (_pageZoom == null)
                {
                    _pageZoom = new Feature();
                    _pageZoom.Show();
                }

                return _pageZoom;
            }
        }
    }
}
