/*
 * Copies a value between a workflow property bag entry and a field of a form document, in the
 * direction chosen by PropertyToFieldFlag. Execute first confirms that the item is a form, then
 * finds its form instance and the template revision the instance uses, and looks up the configured
 * field. It loads the instance through a data adapter with keyword and document-query security
 * checks suspended for that block. It then either writes the converted property value into the
 * field and saves, or reads the field's storage-format string into the property. Status starts as
 * Error and becomes Success only when a copy completes.
 */
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Forms;
using Meldanix.Core.Infrastructure;
using Base = Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty.Configuration;

namespace Meldanix.Core.Workflow.Tasks.UnityForms.Actions.CopyProperty
{
    internal class Execution : ExecutionBase<Base, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService), null);
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Base configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Session session = (Session)sessionIn;

            ExecutionResult executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
            // Every early return below relies on this default Error status; only the two completed
            // copy paths set Success.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            if (!Meldanix.Workflow.Core.WorkflowUtils.IsUnityOrImageForm(item))
            {
                args.WorkflowTrace.Write("This document is not a Form. Copy property to/from Form Field can only be used on a Form.");
                return executionResult;
            }

            // The property bag is fetched before the form checks, so it is ready for either copy
            // direction.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            IUnityFormRepository repository = new Meldanix.Core.Forms.FormTemplateRepository(session);
            // Instance data is keyed by the document ID. The template is then loaded at the
            // revision recorded on the instance, so the field lookup matches the instance's own
            // template revision.
            FormInstanceData instanceData = FormInstanceData.GetDocumentInstanceData(item.ID);
            UnityFormInstance instance = repository.GetFormInstance(instanceData);

            if (instance == null)
            {
                args.WorkflowTrace.Write("Failed to locate form instance '{0}'.", item.ID);
                return executionResult;
            }

            UnityForm form = repository.GetFormTemplateByID(instance.Template.ID, instance.Template.RevisionNum);

            FormFieldBase baseField = null;
            // A FieldID not present in that template revision ends the task with result None.
            if (!form.TryGetFieldByID(configuration.FieldID, out baseField))
            {
                args.WorkflowTrace.Write("Invalid field specified '{0}'", configuration.FieldID);
                args.LastExecutionStatus = LastExecutionStatus.Error;
                return ExecutionResult.None;
            }

            // Null when the field exists but is not a FormField. Only the property-to-field
            // direction needs a FormField, and it reports this case as an invalid field type.
            FormField field = baseField as FormField;

            // Both overrides are disposed when the block ends, so the checks stay suspended only
            // while this instance is loaded, read and saved.
            using (session.Security.OverrideKeywordSecurityChecks())
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                UnityFormDataAdapter dataAdapter = repository.GetFormDataAdapterForDocument(form, item.ID);
                using (FormInstance formInstance =
                    FormInstance.LoadInstance(form, dataAdapter))
                {
                    if (configuration.PropertyToFieldFlag)
                    {
                        object value;
                        // The TryGetValue result is not checked. An absent property leaves value
                        // null, which is written to the field as an empty string.
                        propertyBag.TryGetValue(configuration.PropertyName, out value);
                        string fieldValue;
                        if (value != null)
                        {
                            // From an array only the first element is copied; for example a
                            // property holding {"A","B"} sets the field to "A". An empty array is
                            // passed on unchanged to the string conversion.
                            if (value.GetType().IsArray)
                            {
                                System.Array array = (System.Array)value;
                                if (array.Length > 0)
                                {
                                    value = array.GetValue(0);
                                }
                            }
                            // A value that cannot be turned into a string ends the task with None
                            // and Error before any field is changed.
                            if (!Utility.TryConvertPropertyValueToString(configuration.PropertyName, value, session, out fieldValue))
                            {
                                args.LastExecutionStatus = LastExecutionStatus.Error;
                                return ExecutionResult.None;
                            }
                        }
                        else
                        {
                            fieldValue = string.Empty;
                        }
                        if (field != null)
                        {
                            FieldValue fldValue = field.CreateValue();
                            // The string is parsed in the form storage format. Only Success leads
                            // to setting the field, saving the instance and returning True; other
                            // results return False.
                            SetValueResult result = fldValue.TrySetLocalizedValue(fieldValue, ValueFormat.UnityFormStorageFormat);
                            if (result == SetValueResult.Success)
                            {
                                formInstance.SetFieldValue(field, fldValue);
                                formInstance.Save(false, dataAdapter, repository);
                                args.WorkflowTrace.Write(string.Format("Form field {0} is set to '{1}' from workflow property {2}", configuration.FieldID, fieldValue, configuration.PropertyName));
                                args.LastExecutionStatus = LastExecutionStatus.Success;
                                executionResult = ExecutionResult.True;
                                // After the form save, the work item is resolved as a document and
                                // re-read with Refresh.
                                Document workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                                workItem.Refresh();
                            }
                            else
                            {
                                // Any non-Success result other than Failure is reported as invalid
                                // mask characters.
                                string errorMessage = result == SetValueResult.Failure
                                    ? "Value could not be converted to the right datatype"
                                    : "Invalid mask characters";
                                args.WorkflowTrace.Write("Cannot copy property {0} to field {1}.{2}.", configuration.PropertyName, baseField.ID, errorMessage);
                                args.LastExecutionStatus = LastExecutionStatus.Error;
                                return ExecutionResult.False;
                            }
                        }
                        else
                        {
                            args.WorkflowTrace.Write("Cannot copy property {0} to field {1}. Invalid field type.", configuration.PropertyName, baseField.ID);
                            args.LastExecutionStatus = LastExecutionStatus.Error;
                            return ExecutionResult.False;
                        }
                    }
                    else
                    {
                        FieldValue fieldValue;
                        // This direction works with any field type because it uses baseField
                        // rather than the FormField cast. It stores the value as its
                        // storage-format string; a field with no value ends the task with None and
                        // Error.
                        if (formInstance.TryGetFieldValue(baseField, out fieldValue))
                        {
                            _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, fieldValue.GetLocalizedString(ValueFormat.UnityFormStorageFormat));
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                            executionResult = ExecutionResult.True;
                        }
                        else
                        {
                            args.WorkflowTrace.Write("Unable to retrieve value for field {0}.", baseField.ID);
                            args.LastExecutionStatus = LastExecutionStatus.Error;
                            return ExecutionResult.None;
                        }
                    }
                }
            }

            return executionResult;
        }
    }
}
