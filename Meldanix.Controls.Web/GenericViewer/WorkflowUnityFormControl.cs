/*
 * Renders a unity form inside an iframe for a workflow client and surrounds it with
 * workflow-specific controls and scripts. The constructor hands the properties to the base form
 * control and also keeps them for its own use. CreateChildControls assembles the output: an unload
 * script, a wrapper holding the iframe and context menu, and a div of two discard buttons whose
 * state comes from the properties. The service provider override emits a JavaScript init function
 * that passes the iframe ID, queue, lock state, localized text, UI key, callback and document GUID
 * to initializeWorkflowServiceProviderObject. Each value goes through _serializer before being
 * placed in script, except the completed callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Provides wrapper for displaying unity forms within workflow status client.
    /// </summary>
    public class WorkflowUnityFormControl : UnityFormControl
    {
        /// <summary>
        /// Encapsulates the <see cref="Properties"/> property.
        /// </summary>
        private WorkflowUnityFormControlProperties _properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowUnityFormControl"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public WorkflowUnityFormControl(WorkflowUnityFormControlProperties properties)
            : base(properties, null, null)
        {
            // Kept as the workflow type so that workflow-only members such as QueueID,
            // LockAcquired and AllowDiscardCancel can be read here.
            _properties = properties;
        }

        /// <summary>
        /// Overriden method from <see cref="System.Web.UI.WebControls.WebControl"/>.
        /// </summary>
        protected override void CreateChildControls()
        {
            CreateResourceLinks();

            // Styles the outer control itself, while the inner wrapper gets its own content class.
            base.Attributes.Add("class", "uformViewerContainer");
            HtmlGenericControl wrapper = new HtmlGenericControl("div");
            wrapper.Attributes.Add("class", "uformViewerContainer_content");
            HtmlGenericControl iframeControl = GetIFrameElement();
            wrapper.Controls.Add(iframeControl);

            // Added to this control before the wrapper, so the unload script renders ahead of the
            // iframe and the buttons.
            this.Controls.Add(new System.Web.UI.LiteralControl(GetCleanupOnUnloadScript()));

            wrapper.Controls.Add(GetContextMenuControl());

            // The button group is built here but added after the wrapper, so it renders below the
            // form content.
            HtmlGenericControl discardContinueCancelDiv = GetTasksDiv();
            
            this.Controls.Add(wrapper);
            this.Controls.Add(discardContinueCancelDiv);

            // Marks the children as built so that ASP.NET does not call CreateChildControls again
            // for this request.
            base.ChildControlsCreated = true;
        }

        /// <summary>
        /// Gets the cleanup on unload script.
        /// </summary>
        /// <returns></returns>
        private string GetCleanupOnUnloadScript()
        {
            // Registers an unload finalizer that calls unloadHandler with the virtual root,
            // document handle and document GUID, each serialized before being placed in the
            // script.
            return String.Format(@"
                <script type='text/javascript'>
                    UnloadManager.RegisterFinalizer(function() {{ unloadHandler({0}, {1}, '{2}'); }} ); 
                </script>            
            ",
            _serializer.Serialize(_properties.VirtualRoot),
            _serializer.Serialize(_properties.DocumentHandle),
            _serializer.Serialize(_properties.DocGuid));
        }

        /// <summary>
        /// Gets the tasks div.
        /// </summary>
        /// <returns></returns>
        private HtmlGenericControl GetTasksDiv()
        {
            HtmlGenericControl discardContinueCancelDiv = new HtmlGenericControl("div");
            discardContinueCancelDiv.Attributes.Add("class", "btnGroup dialogBorder");

            HtmlButton btnDiscardContinue = new HtmlButton()
            {
                InnerText = Localize("STR_RC_UFORMS_DISCARDANDCONTINUE")
            };
            // An explicit type of button keeps a click from submitting the surrounding page form,
            // because HTML buttons default to submit.
            btnDiscardContinue.Attributes.Add("type", "button");
            btnDiscardContinue.Attributes.Add("class", "btn btn-warning");
            // When the flag is false, the button renders disabled with no click handler. When it
            // is true, the button calls discardContinue with the serialized iframe client ID. For
            // example, a false AllowDiscardContinue yields disabled="disabled" and no onclick.
            if (!_properties.AllowDiscardContinue)
            {
                btnDiscardContinue.Attributes.Add("disabled", "disabled");
            }
            else
            {
                btnDiscardContinue.Attributes.Add("onclick", "discardContinue(" + _serializer.Serialize(iframeClientID) + ");");
            }
            discardContinueCancelDiv.Controls.Add(btnDiscardContinue);

            HtmlButton btnDiscardCancel = new HtmlButton()
            {
                InnerText = Localize("STR_RC_UFORMS_DISCARDANDCANCEL")
            };
            btnDiscardCancel.Attributes.Add("type", "button");
            btnDiscardCancel.Attributes.Add("class", "btn btn-danger");
            // Follows the same pattern as the first button, driven by AllowDiscardCancel and
            // calling discardCancel.
            if (!_properties.AllowDiscardCancel)
            {
                btnDiscardCancel.Attributes.Add("disabled", "disabled");
            }
            else
            {
                btnDiscardCancel.Attributes.Add("onclick", "discardCancel(" + _serializer.Serialize(iframeClientID) + ");");
            }
            discardContinueCancelDiv.Controls.Add(btnDiscardCancel);
            return discardContinueCancelDiv;
        }

        /// <summary>
        /// Script to initialize the service provider
        /// </summary>
        /// <returns></returns>
        protected override string GetServiceProviderInitializationScript()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Localized strings are passed as a map from resource key to text, which is serialized
            // into a script object keyed by resource name.
            dictionary.Add("STR_RC_COMPLETEANOTHERFORM", Localize("STR_RC_COMPLETEANOTHERFORM"));
            // initializeWorkflowServiceProviderObject receives these values by position, so
            // reordering them changes which parameter gets which value. CompletedCallback is
            // concatenated without serializing, so it is written as script code, such as a
            // function name, rather than as a string literal.
            return
                    Environment.NewLine
                    + "<script type='text/javascript'>" + Environment.NewLine
                    + "// Call the specific init function for this script service provider." + Environment.NewLine
                    + "function " + ScriptInitMethodName + "() { initializeWorkflowServiceProviderObject(" + Environment.NewLine
                    + _serializer.Serialize(this.iframeClientID) + ", "
                    + _serializer.Serialize(_properties.QueueID) + ", "
                    + _serializer.Serialize(_properties.VirtualRoot) + ", "
                    + _serializer.Serialize(_properties.LockAcquired) + ", "
                    + _serializer.Serialize(dictionary) + ", "
                    + _serializer.Serialize(_properties.UserInterfaceKey) + ", "
                    + _properties.CompletedCallback + ", "
                +_serializer.Serialize(_properties.DocGuid)
                + "); };" + Environment.NewLine
                    + Environment.NewLine + "</script>" + Environment.NewLine;
        }
    }
}
