/*
 * Creates a new form document from a configured form template. It either suspends the workflow so
 * a client can display the form for input, or builds the document directly from keywords inherited
 * from the work item. In the display path, Execute builds and registers a form instance, stores
 * its IDs in a suspended-task container and returns a result carrying that suspended task. Resume
 * later rebuilds the container, reloads the same template revision and saves the submitted data.
 * Both the direct path and a completed Resume can then write the new document's handle to a
 * keyword on the primary document and to a workflow property.
 */
using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Infrastructure;
using Base = Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm.Configuration;

namespace Meldanix.Core.Workflow.Tasks.UnityForms.Actions.CreateForm
{
    internal class Execution : ExecutionBase<Base, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Base configuration,
            ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Session session = (Session)sessionIn;

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(sessionIn, configuration.PropertyBagType, item, args);

            IUnityFormRepository formRepository = new FormTemplateRepository(session);
            UnityForm form = formRepository.GetFormTemplateByID(configuration.FormID);

            // An unknown form ID is a configuration error and throws instead of returning a
            // result.
            if (form == null)
            {
                throw new TaskTypeConfigurationException("Invalid Form '{0}' configured.", configuration.FormID);
            }

            // Checked before anything is created, so when the client cannot show the form no
            // instance is registered and the task returns None.
            if (configuration.DisplayForInput && !args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayUnityForm))
            {
                args.WorkflowTrace.Write("Cannot create Form of type '{0}' ({1}) as the action cannot display any UI.", form.TitleLocalized, form.ID);
                return ExecutionResult.None;
            }

            ExecutionResult executionResult = ExecutionResult.None;
            if (configuration.DisplayForInput)
            {
                // The adapter is built from the work item, the configuration and the property bag,
                // so the new instance can take its starting values from them.
                UnityFormDataAdapter dataAdapter = new DocumentWorkItemDataAdapter(session, form, item, configuration, propertyBag);
                FormInstance formInstance = FormInstance.CreateInstance(form, dataAdapter);
                // Fields sourced from current-user document properties are filled first. Auto-fill
                // keysets are expanded next, and only then is the instance registered under its
                // ID.
                SetCurrentUserDocumentProperties(formRepository, formInstance, form);
                formInstance.ExpandAutoFillKeysets(formRepository);
                formRepository.AddFormInstance(formInstance.ID, formInstance);

                // The container records the template ID and revision and the instance ID. Resume
                // reads them back to reload the same template revision and to save the submitted
                // data against that instance.
                CreateFormSuspendedTaskContainer dataContainer = new CreateFormSuspendedTaskContainer(session, item)
                {
                    FormID = form.ID,
                    RevisionNumber = form.RevisionNum,
                    InstanceID = formInstance.ID,
                    AllowDiscardAndCancel = configuration.AllowDiscardAndCancel,
                    AllowDiscardAndContinue = configuration.AllowDiscardAndContinue,
                    LanguageID = configuration.LanguageID,
                };

                executionResult = new ExecutionResult(dataContainer.SuspendedTask);
            }
            else
            {
                DocumentType objectType = DocumentType.FromID(session.DataSourceName, form.ObjectTypeID);
                // Keywords for the new document are copied from the work item as the configuration
                // directs, using the document type mapped from the form's object type ID.
                KeywordRecordList keywordRecordList = Utility.CreateInheritedKeywordRecordList(session, objectType, item, configuration, propertyBag, new KeywordRecordCopyCreationStrategy());

                if (form.PersistLanguage)
                {
                    // If the configured language cannot be set on a form that persists its
                    // language, the persisted language falls back to "default".
                    if (!form.TrySetPersistedLanguage(configuration.LanguageID))
                    {
                        form.PersistedLanguage = "default";
                    }
                }

                UnityFormDocumentDataAdapter dataAdapter = new UnityFormDocumentDataAdapter(session, form, keywordRecordList, true);
                // The instance is disposed once it is saved; the adapter's DataSourceID then
                // identifies the stored document.
                using (FormInstance formInstance = FormInstance.CreateInstance(form, dataAdapter, CreateInstanceFlags.UpdateSchemaValues))
                {
                    formInstance.Save(false, dataAdapter, formRepository);
                }

                DataSourceIdentifier documentDataSource = dataAdapter.DataSourceID;
                // The handle keyword is applied only when the work item itself is a document; the
                // property copy below has no such condition.
                if (configuration.FillDocumentHandleKeyword && item.WorkItemType == WorkItemType.Document)
                {
                    // Apply document handle of newly created Form to primary document.
                    Document primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                    ApplyFormDocumentHandleToPrimaryDocument(session, primaryDocument, documentDataSource.ID, args);
                }

                if (configuration.CopyDocHandleToProperty)
                {
                    propertyBag.Set(configuration.DocHandlePropertyName, documentDataSource.ID);
                }

                // The direct path does not suspend, returns None and leaves LastExecutionStatus as
                // the caller set it.
                executionResult = ExecutionResult.None;
            }

            return executionResult;
        }

        /// <summary>
        /// For each document-property field, FieldSourceParameter is converted with Convert.ToInt64
        /// and cast to DocumentProperty. The current user's value for that property is set only if
        /// it parses in storage format; otherwise the field is left as created.
        /// </summary>
        private static void SetCurrentUserDocumentProperties(IUnityFormRepository formRepository, FormInstance instance, UnityForm form)
        {
            foreach (FormField field in form.DocumentPropertyFields)
            {
                DocumentProperty documentPropertyType = (DocumentProperty)Convert.ToInt64(field.FieldSourceParameter);
                string valueString = formRepository.GetCurrentUserDocumentPropertyValue(documentPropertyType);
                FieldValue fieldValue = field.CreateValue();
                SetValueResult setValueResult = fieldValue.TrySetLocalizedValue(valueString, ValueFormat.UnityFormStorageFormat);
                if (setValueResult == SetValueResult.Success)
                {
                    instance.SetFieldValue(field, fieldValue);
                }
            }
        }

        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Base configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Session session = (Session)sessionIn;

            ExecutionResult executionResult = ExecutionResult.None;
            // The resumed task must be a DisplayUnityFormSuspendedTask; any other type makes this
            // cast throw InvalidCastException.
            DisplayUnityFormSuspendedTask suspendedTask = (DisplayUnityFormSuspendedTask)resumedTask;

            // Only a Completed result raises the status to Success. Cancelled, Discarded and any
            // other result keep Error.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            if (suspendedTask.Result == SuspendedTaskResult.Completed)
            {
                CreateFormSuspendedTaskContainer container = new CreateFormSuspendedTaskContainer(suspendedTask);

                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

                IUnityFormRepository formRepository = new Meldanix.Core.Forms.FormTemplateRepository(session);
                UnityForm form = formRepository.GetFormTemplateByID(container.FormID, container.RevisionNumber);
                // Resume uses its own adapter type. FormReader then writes the submitted XML into
                // the instance ID recorded when the task was suspended.
                UnityFormDataAdapter adapter = ResumeCreateDocumentDataAdapter.Create(session, form, item, configuration, propertyBag);

                FormReader reader = new FormReader(form, adapter);
                XmlFormInput input = new XmlFormInput(container.SubmittedData);
                reader.SaveFormData(container.InstanceID, input);

                DataSourceIdentifier documentDataSource = adapter.DataSourceID;
                if (configuration.FillDocumentHandleKeyword && item.WorkItemType == WorkItemType.Document)
                {
                    // Apply document handle of newly created Form to primary document.
                    Document primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                    this.ApplyFormDocumentHandleToPrimaryDocument(session, primaryDocument, documentDataSource.ID, args);
                }

                if (configuration.CopyDocHandleToProperty)
                {
                    propertyBag.Set(configuration.DocHandlePropertyName, documentDataSource.ID);
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;

                executionResult = ExecutionResult.True;
            }
            else if (suspendedTask.Result == SuspendedTaskResult.Cancelled)
            {
                // Cancelling returns BreakAll, while discarding returns None; both keep the Error
                // status.
                executionResult = ExecutionResult.BreakAll;
                args.LastExecutionStatus = LastExecutionStatus.Error;
            }
            else if (suspendedTask.Result == SuspendedTaskResult.Discarded)
            {
                executionResult = ExecutionResult.None;
                args.LastExecutionStatus = LastExecutionStatus.Error;
            }
            return executionResult;
        }

        /// <summary>
        /// Does nothing when keywords are read-only or the primary document's type has no
        /// DocumentHandle keyword type. The handle is stored as a decimal keyword value, so handle
        /// 1234 becomes 1234m. Keywords are stored with standard user-save validation only when
        /// TryAddKeyword succeeds; a failed add is only traced.
        /// </summary>
        private void ApplyFormDocumentHandleToPrimaryDocument(Session session, Document primaryDocument, long formDocumentHandle, ITaskExecutionArgs args)
        {
            if (!args.IsKeywordsReadOnly)
            {
                var keywordType = primaryDocument.DocumentType.KeywordTypes.Find((long)Meldanix.Common.Core.DefaultKeywordTypes.DocumentHandle);
                if (keywordType != null)
                {
                    var keyword = KeywordType.CreateKeyword(session, keywordType);
                    keyword.SetValue((decimal)formDocumentHandle);

                    if (primaryDocument.TryAddKeyword(keyword))
                    {
                        var kwProps = new DocumentStorageProperties.DSPKeywordProperties()
                        {
                            KeywordStorageValidationOptions = KeywordStorageValidationOptions.StandardForUserDocumentSave
                        };

                        primaryDocument.StoreKeywords(kwProps);
                    }
                    else
                    {
                        args.WorkflowTrace.Write("Failed to add Document Handle of newly created Form ({0}) to primary Document ({1}).", formDocumentHandle, primaryDocument.ID);
                    }
                }
            }
        }
    }
}
