using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM.Conditions
{
	/// <summary>
	/// This class represents an approval rule condition that compares the value of a UF form field to another value.
	/// </summary>
	internal class CompareUnityFormFieldValue : ApprovalRuleCondition
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataSourceName">data source name</param>
		/// <param name="dbObject">database object</param>
		/// <param name="approvalProviderFacade">approval provider facade</param>
		internal CompareUnityFormFieldValue(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade) : 
			base(dataSourceName, dbObject, approvalProviderFacade)
		{
			Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dbObject, "dbObject");
			Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");
		}


		/// <summary>Evaluates the condition.</summary>
		/// <param name="session">Session</param>
		/// <param name="rule"><see cref="IApprovalRule" /> to use in context of the evaluation</param>
		/// <param name="approvalQueue">queue</param>
		/// <param name="scopedPropertyBag">scopedPropertyBag</param>
		/// <param name="content">ApprovalQueueEntry being evaluated</param>
		/// <returns>The condition evaluation result</returns>
		public override ConditionEvalResult Evaluate(Meldanix.ISession session, IApprovalRule rule, IApprovalQueue approvalQueue, IPropertyBag scopedPropertyBag, IWorkItem content)
		{
			//argument checking
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rule, "rule");
			Guard.DoNotVerify(approvalQueue);
			Guard.VerifyArgumentNotNull(scopedPropertyBag, "scopedPropertyBag");
			Guard.VerifyArgumentNotNull(content, "content");

			//grab current trace
			IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

			// Work items that are not Unity or image forms always fail this condition.
			if (WorkflowUtils.IsUnityOrImageForm(content))
			{
				//Get Unity Form
				var repository = new FormTemplateRepository((Meldanix.Core.Session)session);
				FormInstanceData instanceData = FormInstanceData.GetDocumentInstanceData(content.ID);
				UnityFormInstance instance = repository.GetFormInstance(instanceData);
				if (instance is null)
				{
					trace.Write("Failed to locate form instance from work item {0} '{1}'.", content.ID, content.NameLocalized);
					return ConditionEvalResult.Fail;
				}
				//Get stored condition properties
				IConfigurationProperties props = this.GetProperties();
				long flags = props.GetPropertyAsLong("Flags", 0);
				OperatorType op = (OperatorType)props.GetPropertyAsLong("Operator", 0);
				//if the field is being compared to another field, use the SegmentSeparator instead of the user provided value as separator.
				bool isFieldComparison = OperatorRequiresValue(op) && FlagUtility.IsFlagSet(flags, ApprovalConditionPropsFlags.CompareWithOtherControl);
				string fieldKey = props.GetPropertyAsString("FieldKey", string.Empty);
				//get form field by id
				UnityForm formTemplate = repository.GetFormTemplateByID(instance.Template.ID, instance.Template.RevisionNum, true, true);
				FormField formField = this.GetFormField(formTemplate, fieldKey, trace);

				//load FormInstance to get FieldValue for the field in question
				FormField comparedFormField = null;
				if (isFieldComparison)
				{
					//Get our second form field since we're comparing field to field.
					string comparedToFieldKey = props.GetPropertyAsString("ComparedToFieldKey", string.Empty);
					comparedFormField = this.GetFormField(formTemplate, comparedToFieldKey, trace);
				}

				// A field key that cannot be resolved, or a resolved field that is not a
				// FormField, ends the evaluation as Fail. GetFormField has already written the
				// reason to the trace.
				if (formField == null || (isFieldComparison && comparedFormField == null))
				{
					//end as we can't find a field or one of the fields we're comparing can't be found.
					return ConditionEvalResult.Fail;
				}

				FieldValue fieldValue = null, comparedFieldValue = null;
				if (formField != null)
				{
					//get form data adapter for the document
					UnityFormDataAdapter dataAdapter = repository.GetFormDataAdapterForDocument(formTemplate, content.ID, true);
					using (FormInstance formInstance = FormInstance.LoadInstance(formTemplate, dataAdapter))
					{
						// A value that cannot be read leaves fieldValue null, and that null is
						// compared below rather than treated as an error.
						formInstance.TryGetFieldValue(formField, out fieldValue);
						if (comparedFormField != null)
						{
							formInstance.TryGetFieldValue(comparedFormField, out comparedFieldValue);
						}
					}
				}

				//by default we are always going to make a case insensitive compare
				bool makesCaseInsensitiveCompare = true;

				//now we compare the values
				//if operator is isPartialMatch then we split on segment and then compare with EQUALS operator else use original operator
				if (op == OperatorType.IS_SEGMENT_MATCH)
				{
					// Defaults to 1, the first segment, when the property is not set.
					long segmentNumber = props.GetPropertyAsLong("SegmentNumber", 1);
					//make this 1-based which is more natural to the user
					segmentNumber--;
					if (segmentNumber >= 0)
					{
						// Defaults to "." when no separator is configured.
						string separator = props.GetPropertyAsString("SegmentSeparator", ".");

						List<string> compareValues = new();
						if (isFieldComparison)
						{
							// A blank or missing compared field adds no candidate values, so the
							// segment match cannot pass in that case.
							if (comparedFieldValue != null && !comparedFieldValue.IsBlank)
							{
								//format to User Control's Format
								compareValues.Add(comparedFieldValue.GetNormalizedString(ValueFormat.UnityFormStorageFormat));
							}
						}
						else
						{
							//since the operator we're using is text based, this value should be as well.
							string compareValue = props.GetPropertyAsString("Value", string.Empty);
							compareValues.Add(compareValue);
						}

						List<FieldValue> fieldValues = new() { fieldValue };
						foreach (FieldValue fieldValueItem in fieldValues)
						{
							//if value is null or empty then there is nothing to match
							if (fieldValueItem != null && !fieldValueItem.IsBlank)
							{
								// The separator is matched as a whole string, not per character,
								// and empty segments are kept, so "A..B" with "." gives three
								// tokens and segment 2 is empty.
								string[] tokens = fieldValueItem.GetNormalizedString(ValueFormat.UnityFormStorageFormat).Split(new string[] { separator }, StringSplitOptions.None);
								//only match if segment number exists
								if (tokens.Length > segmentNumber)
								{
									string token = tokens[(int)segmentNumber];
									foreach (string compareValue in compareValues)
									{
										trace.Write("Comparing field value '{0}' (segment '{1}') to value '{2}' ({3}, {4})", fieldValueItem, token, compareValue, op, (makesCaseInsensitiveCompare ? "case-insensitive" : "case-sensitive"));
										// Every segment comparison is case-insensitive, whatever
										// operator string appears in the trace line.
										if (WorkflowUtils.CompareObjectValues(session, token, compareValue, 0, makesCaseInsensitiveCompare))
										{
											return ConditionEvalResult.Pass;
										}
									}
								}
							}
						}
					}

					//NOTE: failing to match will fall through to bottom and return false condition result.  I should not have to do anything here.
				}
				else
				{
					List<object> compareValues = new();

					if (isFieldComparison)
					{
						// Unlike the segment branch, a blank but non-null compared value is still
						// added here.
						if (comparedFieldValue != null)
						{
							compareValues.Add(comparedFieldValue.Value);
						}
					}
					else
					{
						string compareValue = props.GetPropertyAsString("Value", string.Empty);
						compareValues.Add(compareValue);
					}

					//primitive comparison
					bool orMatching = op == OperatorType.NOT_EQUALS || op == OperatorType.IS_NOT_IN_LIST || op == OperatorType.DOES_NOT_CONTAIN_IN_LIST;
					bool success = false;
					bool requiredValue = false;

					// A missing field value is still compared as null, so the operators decide how
					// an empty field behaves.
					List<object?> fieldValueObjects = new() { fieldValue is not null ? fieldValue.Value : null };
					foreach (object? fieldValueObject in fieldValueObjects)
					{
						//set marker that value is required so that we can force failure for empty field if operator is OR compare
						foreach (object compareValue in compareValues)
						{
							// requiredValue records that at least one compare value was tried. It
							// stays false only when a field comparison found no value on the other
							// field.
							if (!requiredValue)
							{
								requiredValue = true;
							}
							bool currResult = WorkflowUtils.ComparePrimitiveObjects(session, fieldValueObject, compareValue, op, false, true);
							trace.Write("'{0}' '{1}' '{2}' evaluated '{3}'", fieldValueObject, compareValue, op, currResult);

							// Once any comparison has succeeded, success stays true even when
							// later comparisons fail.
							success = currResult ? currResult : success;
							if ((!orMatching) && success)
							{
								//just need one success, so bail out.
								break;
							}
							else if (orMatching && (!success))
							{
								//both values need to be equal, so bail out.
								break;
							}
						}

						//break out if we have both values and not matching or just 1 value and matching.
						if ((!orMatching) && success)
						{
							break;
						}
						else if (orMatching && (!success))
						{
							break;
						}
					}

					//NOTE: if we gained an empty match and there was no value required then this should pass.
					if (orMatching && (!requiredValue))
					{
						success = true;
					}

					//evaluate success
					if (!success)
					{
						return ConditionEvalResult.Fail;
					}

					return ConditionEvalResult.Pass;
				}
			}
			else
			{
				trace.Write("Work item {0} '{1}' is not a Unity form", content.ID, content.NameLocalized);
			}
			return ConditionEvalResult.Fail;
		}

		/// <summary>
		/// Only IS_EMPTY and IS_NOT_EMPTY need no comparison value. Every other operator takes one.
		/// </summary>
		private bool OperatorRequiresValue(OperatorType op)
		{
			//handle empty/notEmpty operators
			bool requiresValue = true;
			if (op == OperatorType.IS_EMPTY || op == OperatorType.IS_NOT_EMPTY)
			{
				requiresValue = false;
			}
			return requiresValue;
		}

		private FormField GetFormField(UnityForm unityForm, string? fieldKey, IWorkflowTrace trace)
		{
			Guard.VerifyArgumentNotNull(unityForm, "unityForm");
			Guard.DoNotVerify(fieldKey);
			Guard.VerifyArgumentNotNull(trace, "trace");
			FormField formField = null;
			FormFieldBase unityFormField = null;
			// The key is passed through unchecked, so an empty key is left to the template lookup
			// to reject.
			if (unityForm.TryGetFieldByID(fieldKey, out unityFormField))
			{
				formField = unityFormField as FormField;
				if (formField == null)
				{
					trace.Write("Specified field '{0}' has invalid field type", fieldKey);
				}
			}
			else
			{
				trace.Write("Invalid field specified '{0}'", fieldKey);
			}
			return formField;
		}


		/// <summary>
		/// ToString override
		/// </summary>
		/// <returns>String version of the condition</returns>
		public override string ToString()
		{
			IConfigurationProperties props = this.GetProperties();
			//this does not seem to be used?
			long formTypeID = props.GetPropertyAsLong("FormTypeID", 0);
			string fieldKey = props.GetPropertyAsString("FieldKey", string.Empty);
			OperatorType op = (OperatorType)props.GetPropertyAsLong("Operator", 0);
			string displayStr = string.Empty;

			// The flag alone picks which property is shown, even for operators that take no value.
			if (FlagUtility.IsFlagSet(props.GetPropertyAsLong("Flags", 0L), (long)ApprovalConditionPropsFlags.CompareWithOtherControl))
			{
				displayStr = props.GetPropertyAsString("ComparedToFieldKey", string.Empty);
			}
			else
			{
				displayStr = props.GetPropertyAsString("Value", string.Empty);
			}
			string toString;
			if (OperatorRequiresValue(op))
			{
				// A blank or whitespace value is shown as "<blank>" so the text still reads as a
				// complete comparison.
				toString = string.Format("[{0}] Compares {1} {2} {3}", this.ID, fieldKey, op, string.IsNullOrWhiteSpace(displayStr) ? "<blank>" : displayStr);
			}
			else
			{
				toString = string.Format("[{0}] Compares {1} {2}", this.ID, fieldKey, op);
			}
			return toString;
		}
	}
}
