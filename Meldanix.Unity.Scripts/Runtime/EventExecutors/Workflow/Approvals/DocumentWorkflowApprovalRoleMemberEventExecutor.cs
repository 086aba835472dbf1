/*
 * Supplies a document to the approval role member script. SetParameters turns the "Document"
 * element into a document through DocumentDeserializer and leaves null when the element is absent.
 * BeforeExecuteEvent refuses a null document and wraps it with the two property bags into the
 * arguments the base class hands the script.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal class DocumentWorkflowApprovalRoleMemberEventExecutor : WorkflowApprovalRoleMemberEventExecutor
    {
	    #region Properties

	    public Meldanix.Unity.Document Document { get; set; }

	    private WorkflowApprovalArgs EventArgs { get; set; }

	    protected override WorkflowApprovalArgs WorkflowApprovalArgs => EventArgs;

	    #endregion

	    #region Overriden Methods

	    public override void SetParameters(ISetParametersCollection parameters)
	    {
		    base.SetParameters(parameters);

            var dspc = new DefaultSetParametersCollection(parameters);

		    var docElement = dspc.GetParameter<Element>("Document");
		    Document = (docElement == null)
				    ? null
				    : new Services.MeldanixServices.Formatters.Deserializers.DocumentDeserializer(Application)
						    .Deserialize(docElement);
	    }

	    protected override void BeforeExecuteEvent()
	    {
		    base.BeforeExecuteEvent();

		    if (Document == null)
		    {
			    throw new InvalidParameterException(nameof(Document));
		    }

		    // Until this runs EventArgs is null, so the base class would read null arguments.
		    EventArgs = new WorkflowApprovalArgs(Document, SessionPropertyBag, ScopedPropertyBag);
	    }

	    #endregion
    }
}
