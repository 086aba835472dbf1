/*
 * Extends the viewer feature set with two more features. Like the inherited ones, each is created
 * on first read, has Show() called on it, and is then cached for later reads.
 */
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features;
using Meldanix.Controls.Web.PreCaptureViewer.Features;

namespace Meldanix.Controls.Web.ScanFileUpload.Features
{
    internal class ScanFileUploadFeatureSet : PreCaptureViewerFeatureSet
    {
        private Feature _scan = null;
        private Feature _sweep = null;

        #region Methods
        public virtual Feature scan
        {
            get
            {
                if (_scan == null)
                {
                    _scan = new Feature();
                    _scan.Show();
                }
                return _scan;
            }
        }

        public virtual Feature sweep
        {
            get
            {
                if (_sweep == null)
                {
                    _sweep = new Feature();
                    _sweep.Show();
                }
                return _sweep;
            }
        }
        #endregion
    }
}
