/*
 * Holds the set of viewer features as objects made on first use. Each property getter creates its
 * Feature the first time it is read, calls Show() on it, caches it in the matching field and
 * returns that same object on later reads. Nothing is built when the set is constructed, so a
 * feature exists only once something reads its property. Serializing the set is one such read. A
 * derived set adds more features in the same lazy way.
 */
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features;

namespace Meldanix.Controls.Web.PreCaptureViewer.Features
{
    internal class PreCaptureViewerFeatureSet
    {
        private Feature _rotation = null;
        private Feature _pageReorder = null;
        private Feature _deletePage = null;
        private Feature _pageZoom = null;
        
        #region Methods
        /// <summary>
        /// The null check runs the create-and-Show step only on the first read, so every later read
        /// returns the same object as the first.
        /// </summary>
        public virtual Feature rotation
        {
            get
            {
                if (_rotation == null)
                {
                    _rotation = new Feature();
                    _rotation.Show();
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
                    _pageReorder.Show();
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
                    _deletePage.Show();
                }
                return _deletePage;
            }
        }

        public virtual Feature pageZoom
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

        #endregion
    }
}
