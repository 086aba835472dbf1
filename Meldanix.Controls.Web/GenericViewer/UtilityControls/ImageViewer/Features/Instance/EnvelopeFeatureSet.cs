/*
 * Adds the envelope-removal feature to an image viewer's feature set. The base class receives all
 * the constructor's state, including a viewer model whose data model is an
 * HtmlImageViewerDataModel.
 */
using System.Collections.Specialized;

using Meldanix.Common;
using Meldanix.Common.Core.Enumerations;

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features.Instance 
{
    internal class EnvelopeFeatureSet : ViewerFeatureSet
    {
        #region Feature Properties

        #region removeEnvelope

        private Feature _removeFromEnvelope = null;
        public override Feature removeEnvelope
        {
            get
            {
                // Built on the first read and then cached, so later reads return the same Feature
                // even if envelope data changes. Show is called only when the user owns the
                // envelope or has the DeleteDocumentEnvelopes flag, and only when EnvelopeId is
                // zero or greater. For example, an owner with EnvelopeId -1 gets a Feature on
                // which Show was never called.
                if (_removeFromEnvelope == null)
                {
                    _removeFromEnvelope = new Feature();
                    if ((_viewerModel.DataModel.Envelope.IsEnvelopeOwner || FlagUtility.IsFlagSet(_viewerModel.DataModel.Envelope.EnvelopePermissions, EnvelopePermissionFlags.DeleteDocumentEnvelopes))
                        && _viewerModel.DataModel.Envelope.EnvelopeId > -1)
                    {
                        _removeFromEnvelope.Show();
                    }
                }
                return _removeFromEnvelope;
            }
        }

        #endregion removeEnvelope

        #endregion Feature Properties

        internal EnvelopeFeatureSet(ContextMenus ctxMenuState, DocumentModel documentModel, StringDictionary docPrivileges, StringDictionary ctxMenuSettings, StringDictionary webConfigSettings, StringDictionary requestParameters, Web.GenericViewer.Models.ViewerModel<Web.GenericViewer.Models.DataModels.HtmlImageViewerDataModel> viewerModel)
            : base(ctxMenuState, documentModel, docPrivileges, ctxMenuSettings, webConfigSettings, requestParameters, viewerModel)
        {
        }
    }
}
