using UnityFormRegular = Meldanix.Common.Forms.UnityForm;
using ApiCustomActionForm = Meldanix.Unity.UnityForm.CustomActionForm;
using ApiFormTemplate = Meldanix.Unity.UnityForm.FormTemplate;
using ApiUnityFormModifier = Meldanix.Unity.UnityForm.CustomActionFormModifier;
using ApiUnityFormCustomActionEventArgs = Meldanix.Unity.UnityForm.UnityFormCustomActionEventArgs;
using System.Collections.Generic;
using Meldanix.Unity.UnityForm;
using static Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm.UnityFormSerialization;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm
{
	/// <summary>
	/// Event executor for the Unity Form Custom Action event
	/// </summary>
	///
	/// <exclude />
	internal class UnityFormCustomActionEventEventExecutor
		: EventExecutor<IUnityFormCustomActionEventScript>
	{
		#region Public members

		/// <summary>
		/// Gets the Custom Action form passed in as a method parameter.
		/// </summary>
		/// <value>The Custom Action form passed in as a method parameter.</value>
		public ApiCustomActionForm CustomActionForm { get; set; }

		/// <summary>
		/// Gets the modifier object that will be used to make changes to the form.
		/// </summary>
		/// <value>The modifier object that will be used to make changes to the form.</value>
		public ApiUnityFormModifier FormModifier { get; private set; }

		#endregion

		#region EventExecutor

		/// <summary>
		/// This allows you to specify the parameters that were supplied by the script.
		/// </summary>
		/// <param name = "parameters">The parameters provided by the script.</param>
		public override void SetParameters(
			EventExecutor.ISetParametersCollection parameters)
		{
			// Builds the Custom Action form up front, so a template or field-data error surfaces
			// here, before any script runs.
			base.SetParameters(parameters);

			DefaultSetParametersCollection p =
				new DefaultSetParametersCollection(parameters);
			Template = p.GetParameter<UnityFormRegular>("Template");
			var editableFields = p.GetParameter<List<string>>("EditableFields");
			var visibleFields = p.GetParameter<List<string>>("VisibleFields");
			// The field data arrives as a JSON string and must deserialize to
			// UnityScriptFormInstance. Null or empty input yields no instance, and the conversion
			// below then fails.
			string formInstanceDataJson = p.GetStringParameter("FormInstanceData");
			System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
			UnityScriptFormInstance formInstanceData = serializer.Deserialize<UnityScriptFormInstance>(formInstanceDataJson);
			CustomActionForm = UnityFormConversion.GenerateUnityScriptTemplate(Application, Template, editableFields, visibleFields, formInstanceData);
		}

		/// <summary>
		/// This allows you to return results back to the script.
		/// This will happen after all event handler scripts have run.
		/// </summary>
		/// <param name = "results">A container to set the results in.</param>
		public override void GetResults(EventExecutor.IGetResultsCollection results)
		{
			// FormModifications is only set when AfterExecuteEvent created a modifier. Otherwise
			// no form changes are returned.
			base.GetResults(results);

			if (FormModifier != null)
			{
				// Changes are reported against the stored template captured in SetParameters.
				UnityScriptFormModificationResult modificationResult = UnityScriptFormModificationResult.GetModificationResult(FormModifier, Template);
				System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

				results.SetResult("FormModifications", serializer.Serialize(modificationResult));
			}
		}

		protected override void BeforeExecuteEvent()
		{
			base.BeforeExecuteEvent();

			// SetParameters must have run first. Without a form, the scripts would get event args
			// with no form instance.
			if (CustomActionForm == null)
			{
				throw new EventExecutor.InvalidParameterException(
					"CustomActionForm");
			}

			EventArgs =
					new ApiUnityFormCustomActionEventArgs(CustomActionForm);
		}

		protected override void ExecuteEvent()
		{
			base.ExecuteEvent();
			// Scripts receive the same event args that AfterExecuteEvent later reads the modifier
			// from, so their changes reach the result.
			TypedEvent.OnCustomActionExecuteAction(Application, EventArgs);
		}

		protected override void AfterExecuteEvent()
		{
			base.AfterExecuteEvent();

			// No event args means BeforeExecuteEvent did not get far enough, so there is no form
			// to create a modifier from.
			if (EventArgs == null)
			{
				return;
			}

			FormModifier =
					(ApiUnityFormModifier)EventArgs.FormInstance.
						CreateUnityFormModifier();
		}

		private UnityFormRegular Template { get; set; }
		private ApiUnityFormCustomActionEventArgs EventArgs { get; set; }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref = "UnityFormCustomActionEventEventExecutor"/> class.
		/// </summary>
		public UnityFormCustomActionEventEventExecutor()
		{
		}
	}
}
