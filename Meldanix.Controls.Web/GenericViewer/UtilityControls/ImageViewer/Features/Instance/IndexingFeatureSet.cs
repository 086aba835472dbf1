/*
 * Restricts the viewer's context menu for indexing mode by overriding feature properties of
 * ViewerFeatureSet, while the constructor passes every argument straight to the base set. Each
 * override builds its feature on first read, stores it in a private field, and returns that same
 * object afterwards, so the fields are per-instance state with no locking. Most overrides ignore
 * the base feature entirely and return a hidden one. Only sendTo reuses the base result: it hides
 * five of its entries first and then decides whether the whole send-to menu is visible.
 */
using System.Collections.Specialized;


namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features.Instance
{
    /// <summary>
    /// Feature set for indexing mode; each override below hides a menu feature, and only a narrowed
    /// send-to survives.
    /// </summary>
    internal class IndexingFeatureSet : ViewerFeatureSet
    {
        #region Feature Properties

        #region keywords

        /// <summary>
        /// A null field means the feature has not been built yet; nothing sets it back to null, so
        /// the hidden state holds for the life of this instance.
        /// </summary>
        private Feature _keywords = null;
        public override Feature keywords
        {
            get
            {
                // Each feature is created lazily once and cached, so repeated menu builds return
                // the same hidden instance.
                if (_keywords == null)
                {
                    _keywords = Feature.Hidden();
                }
                return _keywords;
            }
        }

        #endregion keywords

        #region reIndex

        private Feature _reIndex = null;
        /// <summary>
        /// The base reIndex is never read here, so privileges or settings that would enable it in
        /// the base set have no effect in indexing mode.
        /// </summary>
        public override Feature reIndex
        {
            get
            {
                if (_reIndex == null)
                {
                    _reIndex = Feature.Hidden();
                }
                return _reIndex;
            }
        }

        #endregion reIndex

        #region deleteDocument

        private Feature _deleteDocument = null;
        /// <summary>
        /// As with reIndex, document deletion stays hidden whatever the document privileges passed
        /// to the constructor allow.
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

        #endregion deleteDocument

        #region dispositionStatus

        private Feature _dispositionStatus = null;
        public override Feature dispositionStatus
        {
            get
            {
                if (_dispositionStatus == null)
                {
                    _dispositionStatus = Feature.Hidden();
                }
                return _dispositionStatus;
            }
        }

        #endregion dispositionStatus

        #region revisionRendition

        private Feature _revisionRendition = null;
        public override Feature revisionRendition
        {
            get
            {
                if (_revisionRendition == null)
                {
                    _revisionRendition = Feature.Hidden();
                }
                return _revisionRendition;
            }
        }

        #endregion revisionRendition

        #region folders

        private Feature _folders = null;
        public override Feature folders
        {
            get
            {
                if (_folders == null)
                {
                    _folders = Feature.Hidden();
                }
                return _folders;
            }
        }
        #endregion folders

        #region collaboration

        private CollaborationFeature _collaboration = null;
        /// <summary>
        /// Built as a new CollaborationFeature rather than from base.collaboration, so none of the
        /// base visibility rules apply to it.
        /// </summary>
        public override CollaborationFeature collaboration
        {
            get
            {
                if (_collaboration == null)
                {
                    // The whole feature and its add-workspace child are hidden separately, so
                    // neither shows even if the child is read on its own.
                    _collaboration = new CollaborationFeature();
                    _collaboration.Hide();
                    _collaboration.addWorkSpace.Hide();
                }
                return _collaboration;
            }
        }

        #endregion collaboration

        #region knowledgeTransfer

        private Feature _knowledgeTransfer = null;
        public override Feature knowledgeTransfer
        {
            get
            {
                if (_knowledgeTransfer == null)
                {
                    _knowledgeTransfer = Feature.Hidden();
                }
                return _knowledgeTransfer;
            }
        }
        #endregion knowledgeTransfer

        #region workflow

        private WorkflowFeature _workflow = null;
        public override WorkflowFeature workflow
        {
            get
            {
                if (_workflow == null)
                {
                    // Also created fresh instead of taken from the base, so base workflow settings
                    // are not consulted before everything is hidden.
                    _workflow = new WorkflowFeature();
                    // Hides every workflow sub-feature, not just the top-level entry.
                    _workflow.HideAll();
                }
                return _workflow;
            }
        }
        #endregion workflow

        #region workView

        private Feature _workview = null;
        public override Feature workView
        {
            get
            {
                if (_workview == null)
                {
                    _workview = Feature.Hidden();
                }
                return _workview;
            }
        }
        #endregion workView

        #region sendTo

        private SendToFeature _sendTo = null;
        public override SendToFeature sendTo
        {
            get
            {
                if (_sendTo == null)
                {
                    // Starts from the base send-to so its file option keeps the base visibility
                    // and enablement rules.
                    _sendTo = base.sendTo;

                    // These go through the property, which returns the cached field just assigned,
                    // so no recursion occurs.
                    sendTo.docPop.Hide();
                    // Hiding envelope here keeps it out of the menu even when the base set would
                    // have shown it.
                    sendTo.envelope.Hide();
                    sendTo.internalUser.Hide();
                    sendTo.printQueue.Hide();
                    sendTo.createNewDocument.Hide();

                    //only performed last because it requires all features to be set explicitly
                    if (sendTo.file.visible && sendTo.file.enabled)
                    {
                        // Showing the parent does not re-show the five entries hidden above, since
                        // they were hidden individually.
                        sendTo.Show();
                    }
                    else
                    {
                        sendTo.Hide();
                    }
                }
                return _sendTo;
            }
        }

        #endregion sendTo

        #endregion Feature Properties

        /// <summary>
        /// The constructor adds no state; every feature override above reads the base data lazily
        /// on first access instead.
        /// </summary>
        internal IndexingFeatureSet(ContextMenus ctxMenuState, DocumentModel documentModel, StringDictionary docPrivileges, StringDictionary ctxMenuSettings, StringDictionary webConfigSettings, StringDictionary requestParameters, Web.GenericViewer.Models.ViewerModel<Web.GenericViewer.Models.DataModels.HtmlImageViewerDataModel> viewerModel)
            : base(ctxMenuState, documentModel, docPrivileges, ctxMenuSettings, webConfigSettings, requestParameters, viewerModel)
        {
        }
    }
}
