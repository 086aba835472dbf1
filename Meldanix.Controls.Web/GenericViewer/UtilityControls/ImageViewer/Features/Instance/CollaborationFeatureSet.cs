/*
 * Feature set for the collaboration view of the viewer: it forwards all seven constructor
 * arguments unchanged to ViewerFeatureSet and replaces only the deleteDocument option, which here
 * starts hidden and disabled.
 */
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using System.Collections.Specialized;

#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features.Instance
{
    internal class CollaborationFeatureSet : ViewerFeatureSet
    {
        #pragma warning disable SA1202 // Elements should be ordered by access
        /// <summary>
        /// The override has only a getter: the first read creates a hidden Feature and caches it,
        /// and later reads return that same object, so a Show or Hide call on it stays in effect
        /// for this instance.
        /// </summary>
        public override Feature deleteDocument
        {
            get
            {
                if (_deleteDocument == null)
                {
                    _deleteDocument = Feature.Hidden();
                }

                return _deleteDocument;
            }
        }

        private Feature? _deleteDocument = null;
        #pragma warning restore SA1202 // Elements should be ordered by access

        public CollaborationFeatureSet(
            ContextMenus ctxMenuState,
            DocumentModel documentModel,
            StringDictionary docPrivileges,
            StringDictionary ctxMenuSettings,
            StringDictionary webConfigSettings,
            StringDictionary requestParameters,
            ViewerModel<HtmlImageViewerDataModel> viewerModel)
            : base(
                ctxMenuState,
                documentModel,
                docPrivileges,
                ctxMenuSettings,
                webConfigSettings,
                requestParameters,
                viewerModel)
        {
        }
    }
}
