using Meldanix.Core;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow.Core.Unity;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Unity;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM.Conditions
{
	/// <summary>
	/// This class represents an approval rule condition that evaluates to true only when a specified script evaluates to true
	/// </summary>
	internal class RunUnityScript : ApprovalRuleCondition
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataSourceName">data source name</param>
		/// <param name="dbObject">database object</param>
		/// <param name="approvalProviderFacade">approval provider facade</param>
		internal RunUnityScript(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade) : 
			base(dataSourceName, dbObject, approvalProviderFacade)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dbObject, "dbObject");
			Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");
		}

		/// <summary>Evaluates the condition.</summary>
		/// <param name="sessionIn">ISession</param>
		/// <param name="rule"><see cref="IApprovalRule" /> to use in context of the evaluation</param>
		/// <param name="approvalQueue"><see cref="IApprovalQueue"/> associated with the evaluation context</param>
		/// <param name="scopedPropertyBag">propertyBag</param>
		/// <param name="content"><see cref="Meldanix.Types.IWorkItem"/> being evaluated</param>
		/// <returns>The condition evaluation result</returns>
		public override ConditionEvalResult Evaluate(Meldanix.ISession sessionIn, IApprovalRule rule, IApprovalQueue approvalQueue, IPropertyBag scopedPropertyBag, IWorkItem content)
		{
			//argument checking
			Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
			Guard.VerifyArgumentNotNull(rule, "rule");
			Guard.DoNotVerify(approvalQueue);
			Guard.VerifyArgumentNotNull(scopedPropertyBag, "scopedPropertyBag");
			Guard.VerifyArgumentNotNull(content, "content");
			
			Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;

			//Grab our script ID:
			long scriptId = GetProperties().GetPropertyAsLong("ScriptID", 0);
			// A ScriptID of 0 or a missing ScriptID means no script was configured. That is
			// reported as an exception instead of a Fail result.
			if (scriptId == 0)
			{
				throw new ConditionUnconfiguredException(rule, this);
			}

			//create descriptor for evaluation
			IPropertyBag propertyBag = ApprovalProviderFacade.PropertyBagProvider.GetSessionPropertyBag(session, PropertyBagCachePolicy.SessionLocalOnly);

			// The descriptor and both wrappers are disposed when the block exits, including when
			// the script throws. The result must therefore be read before leaving the block.
			using (WorkflowApprovalConditionScriptDescriptor descriptor = new WorkflowApprovalConditionScriptDescriptor(session))
			using (UnityScriptPropertyBag properties = new UnityScriptPropertyBag(propertyBag))
			using (UnityScriptPropertyBag approvalConditionScriptScopedPropertyBag = new UnityScriptPropertyBag(scopedPropertyBag))
			{

				// The script reads the work item, queue and property bags from the descriptor, so
				// they are all set before it runs.
				descriptor.WorkItem = content;
				descriptor.Queue = approvalQueue;
				descriptor.SessionPropertyBag = properties;
				descriptor.ScopedPropertyBag = approvalConditionScriptScopedPropertyBag;

				//Evaluate script
				UnityScriptServices.LegacyExecuteScript(session, scriptId, (CoreScriptDescriptor)descriptor);

				//Check for success
				return descriptor.ConditionResult ? ConditionEvalResult.Pass : ConditionEvalResult.Fail;
			}
		}
	}
}
