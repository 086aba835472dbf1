/*
 * Shows a stored form document for input inside a workflow, then saves what the user submitted.
 * Execute checks that the client can display the form and that the item is a form document. It
 * then loads the form instance, tries to lock the document and registers the instance. Finally it
 * returns a suspended task that pauses the workflow. Resume runs later with that same suspended
 * task: it saves the submitted XML into the instance on OK, breaks the sequence on CancelSequence,
 * and unlocks the document if Execute had locked it. Everything Resume needs is written onto the
 * suspended task during Execute, so Execute must run first.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using UnityForm = Meldanix.Common.Forms.UnityForm;
using UnityFormDataAdapter = Meldanix.Common.Forms.UnityFormDataAdapter;

namespace Meldanix.Core.Workflow.Tasks.UnityForms.Actions.DisplayFormforInput
{
    using Configuration = global::Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput.Configuration;

    /// <summary>
    /// Workflow action whose Execute and Resume are called separately, with the suspended task as
    /// the only state carried between them.
    /// </summary>
    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Typed view over a DisplayUnityFormSuspendedTask. Every property reads and writes
        /// straight through to the wrapped task, so the values survive while the workflow is
        /// suspended.
        /// </summary>
        private class DisplayFormForInputSuspendedTaskContainer
        {
            private readonly DisplayUnityFormSuspendedTask _suspendedTask;

            /// <summary>
            /// Used by Execute: builds a new suspended task for the given work item.
            /// </summary>
            public DisplayFormForInputSuspendedTaskContainer(Session session, IWorkItem content)
            {
                _suspendedTask = new DisplayUnityFormSuspendedTask(content);
            }

            /// <summary>
            /// Used by Resume: wraps the suspended task handed back by the workflow, so the values
            /// set during Execute can be read again.
            /// </summary>
            public DisplayFormForInputSuspendedTaskContainer(DisplayUnityFormSuspendedTask suspendedTask)
            {
                _suspendedTask = suspendedTask;
            }

            public System.Collections.Generic.IEnumerable<IWorkItem> Documents => _suspendedTask.Documents;

            public bool AllowDiscardAndCancel
            {
                get
                {
                    return _suspendedTask.AllowDiscardAndCancel;
                }
                set
                {
                    _suspendedTask.AllowDiscardAndCancel = value;
                }
            }

            public bool AllowDiscardAndContinue
            {
                get
                {
                    return _suspendedTask.AllowDiscardAndContinue;
                }
                set
                {
                    _suspendedTask.AllowDiscardAndContinue = value;
                }
            }

            public long FormID
            {
                get { return _suspendedTask.FormID; }
                set { _suspendedTask.FormID = value; }
            }

            public string InstanceID
            {
                get { return _suspendedTask.InstanceID; }
                set { _suspendedTask.InstanceID = value; }
            }

            public long RevisionNumber
            {
                get { return _suspendedTask.RevisionNumber; }
                set { _suspendedTask.RevisionNumber = value; }
            }

            /// <summary>
            /// Has no setter here. Resume parses this string as XML form input before saving it to
            /// the instance.
            /// </summary>
            public string SubmittedData
            {
                get { return _suspendedTask.SubmittedData; }
            }

            public bool CancelPressed
            {
                get
                {
                    return _suspendedTask.CancelPressed;
                }
                set
                {
                    _suspendedTask.CancelPressed = value;
                }
            }


            /// <summary>
            /// Exposes the wrapped task. Execute returns it inside the ExecutionResult and attaches
            /// security clearances to it.
            /// </summary>
            public DisplayUnityFormSuspendedTask SuspendedTask => _suspendedTask;

            public long DocumentID
            {
                get { return _suspendedTask.DocumentID; }
                set { _suspendedTask.DocumentID = value; }
            }

            /// <summary>
            /// Tells Resume whether Execute obtained the document lock. The finally block in Resume
            /// unlocks only when this is true.
            /// </summary>
            public bool DocumentLockAquired
            {
                get { return _suspendedTask.DocumentLockAquired; }
                set { _suspendedTask.DocumentLockAquired = value; }
            }

            /// <summary>
            /// Execute sets this to a new GUID on each run, so each suspension carries its own
            /// value.
            /// </summary>
            public string WorkflowGuidLock
            {
                get { return _suspendedTask.WorkflowGuidLock; }
                set { _suspendedTask.WorkflowGuidLock = value; }
            }
        }

        /// <summary>
        /// Returns None without suspending if the client cannot show Unity forms, if the item is
        /// not a form document, or if no form instance is found. Otherwise it returns a suspended
        /// result.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Cast the session back to our Session object
            // We can do this since we are inside internal code
            // and know that the Session object passed will
            // always of our internal Session type
            Session session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;
            // Marked Incomplete up front, so every early return leaves the status Incomplete.
            // Resume is what sets Complete.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            //if the client does not support HTML UnityForms, this task will be skipped
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.UnityForm))
            {
                // Get repo
                IUnityFormRepository repo = new FormTemplateRepository(session);
                // The work item's ID is used as the document ID for the instance lookup, the lock
                // and the data adapter.
                long documentId = item.ID;
                // Check if it is a form document
                if (!IsUnityOrImageForm(item))
                {
                    // Skipped items are reported only through the workflow trace. No exception is
                    // thrown, and the workflow continues with None.
                    args.WorkflowTrace.Write($"Display Form for Input can only be used on Form Documents. Id '{documentId}' is not Form document.");
                    return ExecutionResult.None;
                }

                // Need to open the instance.  Need to get a reference to the Unity Form.  This should now always be revision 1.
                FormInstanceData data = FormInstanceData.GetDocumentInstanceData(documentId);
                UnityFormInstance formInstance = repo.GetFormInstance(data);

                // Form not found
                if (formInstance == null)
                {
                    args.WorkflowTrace.Write($"Failed to locate form instance '{documentId}'.  Invalid id specified.");
                    return ExecutionResult.None;
                }

                // Loads the template by the ID and revision stored on the instance, so the form
                // matches the stored data rather than some other revision.
                UnityForm unityForm = repo.GetFormTemplateByID(formInstance.Template.ID, formInstance.Template.RevisionNum, true, true);
                // Copies the instance's language only when the template asks for it. Otherwise the
                // template keeps its own PersistedLanguage.
                if (unityForm.PersistLanguage)
                {
                    unityForm.PersistedLanguage = formInstance.PersistedLanguage;
                }
                if (!args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.UnityForm))
                {
                    args.WorkflowTrace.Write("Cannot create Form of type '{0}' ({1}) as the action cannot display any UI.", unityForm.TitleLocalized, unityForm.ID);
                    return ExecutionResult.None;
                }

                // The result is reused twice. When the lock is not obtained, the instance below is
                // loaded read-only (!documentLockAquired), and the flag is saved on the task so
                // Resume knows whether to unlock.
                bool documentLockAquired = repo.GetDocumentLock(documentId, true, string.Empty);
                // Create FormData Adapter
                UnityFormDataAdapter adapter = repo.GetFormDataAdapterForDocument(unityForm, documentId, true);

                // FormInstance object is needed for suspended task information.  FormSuspendedTask will create a new instance object.
                FormInstance instance = FormInstance.LoadInstance(unityForm, adapter, !documentLockAquired);

                // Need to register this loaded instance with our repository so when the task is resumed it can re-use
                // the existing instance.  The ID will be stored in the XML packet.  If this wasn't done or the read only
                // parameter isn't specified and the instance is loaded read-only when the document is locked then the
                // create task would create a new instance for the resume operation.
                repo.AddFormInstance(instance.ID, instance);

                // Stores the document, the form revision, the registered instance ID and the
                // configured discard options on the suspended task. Resume rebuilds its objects
                // from exactly these values.
                DisplayFormForInputSuspendedTaskContainer task =
                    new DisplayFormForInputSuspendedTaskContainer(session, item)
                {
                    DocumentID = documentId,
                    FormID = unityForm.ID,
                    RevisionNumber = unityForm.RevisionNum,
                    InstanceID = instance.ID,
                    AllowDiscardAndCancel = configuration.AllowDiscardAndCancel,
                    AllowDiscardAndContinue = configuration.AllowDiscardAndContinue,
                    DocumentLockAquired = documentLockAquired,
                    WorkflowGuidLock = Guid.NewGuid().ToString()
                };
                
                // Builds a clearance for the item from the current session. The next line
                // serializes it and attaches it to the suspended task, so the clearance travels
                // with it.
                Meldanix.Workflow.Internal.Security.IWorkflowSecurityClearance clearance = WorkflowSecurityClearance.For(session, item, false)
                    .CreateUnmanagedClearance();
                task.SuspendedTask.SecurityClearances = Meldanix.Workflow.Shared.ItemEnumerableExtensions.AsEnumerable(clearance.AsSerializable());

                // Returns the suspended task, which pauses the workflow until Resume is called
                // with it.
                result = new ExecutionResult(task.SuspendedTask);
            }

            return result;
        }

        /// <summary>
        /// Uses only the IDs stored on the suspended task; the document is reloaded by DocumentID
        /// rather than taken from the item.
        /// </summary>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            // Cast the session back to our Session object
            // We can do this since we are inside internal code
            // and know that the Session object passed will
            // always of our internal Session type
            Session session = (Session)sessionIn;

            // Create return value
            ExecutionResult result = ExecutionResult.None;

            // Cast the suspended task
            DisplayUnityFormSuspendedTask suspendedTask = (DisplayUnityFormSuspendedTask)resumedTaskIn;

            // Wrap our task
            DisplayFormForInputSuspendedTaskContainer task = new DisplayFormForInputSuspendedTaskContainer(suspendedTask);

            //cache results
            Document cachedDoc = null;

            // The finally block releases the lock on every path out of this method, including an
            // exception thrown while saving.
            try
            {
                // Only OK saves data. Any other result leaves the document as it was.
                if (suspendedTask.Result == SuspendedTaskResult.OK)
                {
                    // Get repo cache
                    IUnityFormRepository repo = new FormTemplateRepository(session);

                    // Get form template
                    UnityForm form = repo.GetFormTemplateByID(task.FormID, task.RevisionNumber, true, true);
                    // If the template is not found, nothing is saved, the status is left unchanged
                    // and the result stays None.
                    if (form != null)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Complete;
                        // Create Adapter
                        cachedDoc = Document.FromID(session, task.DocumentID);
                        // The document loaded here is kept in cachedDoc so the finally block
                        // unlocks this same object, with the changes just made, rather than
                        // reloading it.
                        UnityFormDataAdapter adapter = repo.GetFormDataAdapterForDocument(form, cachedDoc, -1, true);

                        // Create form reader
                        FormReader reader = new FormReader(form, adapter);

                        // Create input
                        Meldanix.Common.Forms.XmlFormInput input = new Meldanix.Common.Forms.XmlFormInput(task.SubmittedData);

                        // Save our data
                        reader.SaveFormData(task.InstanceID, input);

                        // True lets the workflow follow its success path after the data was saved.
                        result = ExecutionResult.True;

                    }
                }
                else if (suspendedTask.Result == SuspendedTaskResult.CancelSequence)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Incomplete;
                    // The configuration chooses the scope of the cancel: BreakAll when
                    // CancelAllForms is set, otherwise BreakCurrent.
                    if (configuration.CancelAllForms)
                    {
                        result = ExecutionResult.BreakAll;
                    }
                    else
                    {
                        result = ExecutionResult.BreakCurrent;
                    }
                }
                else
                {
                    // Any other result, such as a plain cancel, gives None and Incomplete, and
                    // nothing is saved.
                    args.LastExecutionStatus = LastExecutionStatus.Incomplete;
                    result = ExecutionResult.None;
                }
            }
            finally
            {
                // Unlocks only when Execute recorded that it had obtained the lock.
                if (task.DocumentLockAquired)
                {
                    //ensure this context uses the same doc changes we just made before unlocking.
                    if (cachedDoc == null)
                    {
                        cachedDoc = Document.FromID(session, task.DocumentID);
                    }
                    // Stores the return value of TryUnlock back into the task's lock flag.
                    task.DocumentLockAquired = cachedDoc.TryUnlock(LockTypes.TaskUnlock);
                }
            }

            // Return result
            return result;
        }

        /// <summary>
        /// Returns false for any work item that is not a Document. For documents, the answer
        /// depends on the display type of the file.
        /// </summary>
        private bool IsUnityOrImageForm(IWorkItem content)
        {
            if (content.WorkItemType != WorkItemType.Document)
            {
                return false;
            }
            Document document = content as Document;

            // Starts from the document's default file type, which is kept when the latest
            // revision's default rendition has no pages.
            FileType fileType = document.DefaultFileType;
            ISecurityOverride security = document.Session.Security;
            var minimumPrivileges =
                new System.Collections.Generic.List<DocumentPrivilege> { DocumentPrivilege.AttachRenditionFile, DocumentPrivilege.APFlexFormSubmit };
            
            // Privilege checks for the listed document privileges are overridden only while the
            // rendition is read. Disposing the using scope ends the override.
            using (security.OverrideDocumentTypePrivilegeChecks(minimumPrivileges))
            {
                if (document.DefaultRenditionOfLatestRevision.Pages.Count > 0)
                {
                    // When pages exist, the first page's file type replaces the default file type.
                    fileType = document.DefaultRenditionOfLatestRevision.Pages[0].FileType;
                }
            }


            // True only when the chosen file type displays as Unity.
            return fileType.DisplayType == DisplayType.Unity;
        }
    }
}
