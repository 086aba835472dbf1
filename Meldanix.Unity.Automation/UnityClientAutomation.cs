using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Meldanix.Canvas.Automation;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.DocumentComposition;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Class that represents the automation for the Unity client.
    /// </summary>
    public sealed class UnityClientAutomation : UnityObject, IAutomation, IDisposable
    {
        #region Fields

        /// <summary>
        /// A process-wide flag. It is null until InsideUnityClient() runs, is never reset, and is
        /// read as false while null.
        /// </summary>
        private static bool? _isInsideUnityClient;
        private readonly PresentationServices _presentationServices = new PresentationServices();
        /// <summary>
        /// Holds one entry per pending synchronous request, keyed by its properties object: the
        /// event to wait on, plus the first error.
        /// </summary>
        private readonly ConcurrentDictionary<Base, Tuple<ManualResetEvent, IServiceError>> _state = new ConcurrentDictionary<Base, Tuple<ManualResetEvent, IServiceError>>();
        /// <summary>
        /// The key and the value are both the path; the map is used as a set of temporary files
        /// still to delete.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _tempFiles = new ConcurrentDictionary<string, string>();
        private bool _isDisposed;
        #endregion

        #region Constructor

        internal UnityClientAutomation(Unity.Application app)
            : base(app)
        {
            // The handler is static and is never detached, so the application keeps no reference
            // to this instance.
            app.Disconnected += app_Disconnected;
        }

        #endregion

        #region Properties

        internal static bool IsInsideUnityClient
        {
            get { return _isInsideUnityClient ?? false; }
        }

        #endregion

        #region IDisposable methods

        /// <summary>
        /// Not thread-safe, and there is no finalizer path, so isDisposing is not used.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }

            // Inside the client the temporary files are left in place, likely because the client
            // may still be reading them.
            if (!IsInsideUnityClient)
            {
                // Works on a snapshot, because DeleteTempFile removes entries while the loop runs.
                foreach (var kvp in _tempFiles.ToArray())
                {
                    DeleteTempFile(kvp.Key);
                }
            }

            // Removing events here makes any synchronous call still waiting fail in GetState or
            // TryRemove, after the event is disposed.
            foreach (Base propBase in _state.Keys)
            {
                Tuple<ManualResetEvent, IServiceError> tuple;
                if (_state.TryRemove(propBase, out tuple))
                {
                    tuple.Item1.Dispose();
                }
            }

            _isDisposed = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Connects to an existing Unity client session.
        /// </summary>
        /// <returns>The connected application, or <c>null</c> if no session is available.</returns>
        public static Unity.Application ConnectToExistingUnityClientSession()
        {
            // Always returns null when running inside the client.
            if (!IsInsideUnityClient)
            {
                if (PresentationServices.IsUnityRunning())
                {
                    string name, password, sessionId;
                    PresentationServices.GetUnityClientCurrentSession(out name, out password, out sessionId);
                    // Connects if any one of the three values is present, even if the others are
                    // empty. The password is read but not used.
                    if (!String.IsNullOrWhiteSpace(name) || !String.IsNullOrWhiteSpace(password) || !String.IsNullOrWhiteSpace(sessionId))
                    {
                        // Authenticates by session ID, not by password.
                        return Application.Connect(Application.CreateSessionIDAuthenticationProperties(name, sessionId, false));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentCompositionProperties" /> object.
        /// </summary>
        /// <param name="template">The Document Composition template.</param>
        /// <returns>
        /// A <see cref="DisplayDocumentCompositionProperties" /> object.
        /// </returns>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="ArgumentNullException">The <paramref name="template"/> is <c>null</c>.</exception>
        public DisplayDocumentCompositionProperties CreateDisplayDocumentCompositionProperties(DocumentTemplate template)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(template, nameof(template));

            return new DisplayDocumentCompositionProperties { Template = template };
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentCompositionProperties" /> object.
        /// </summary>
        /// <returns>
        /// A <see cref="DisplayDocumentCompositionProperties" /> object.
        /// </returns>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayDocumentCompositionProperties CreateDisplayDocumentCompositionProperties()
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            return new DisplayDocumentCompositionProperties();
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentListProperties"/> object for the specified document types.
        /// </summary>
        /// <param name="documentTypes">The document types.</param>
        /// <returns>A <see cref="DisplayDocumentListProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="documentTypes"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayDocumentListProperties CreateDisplayDocumentListProperties(IEnumerable<DocumentType> documentTypes)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(documentTypes, nameof(documentTypes));

            return new DisplayDocumentListProperties { DocumentTypes = documentTypes };
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentListProperties"/> object for the specified document type.
        /// </summary>
        /// <param name="documentType">The document type.</param>
        /// <returns>A <see cref="DisplayDocumentListProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="documentType"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayDocumentListProperties CreateDisplayDocumentListProperties(DocumentType documentType)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));

            return new DisplayDocumentListProperties { DocumentTypes = new[] { documentType } };
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentListProperties"/> object for the specified custom query.
        /// </summary>
        /// <param name="customQuery">The custom query.</param>
        /// <returns>A <see cref="DisplayDocumentListProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="customQuery"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayDocumentListProperties CreateDisplayDocumentListProperties(CustomQuery customQuery)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(customQuery, nameof(customQuery));

            return new DisplayDocumentListProperties { CustomQuery = customQuery };
        }

        /// <summary>
        /// Creates a <see cref="DisplayDocumentProperties"/> object.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>A <see cref="DisplayDocumentProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="document"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayDocumentProperties CreateDisplayDocumentProperties(Document document)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(document, nameof(document));

            return new DisplayDocumentProperties(document);
        }

        /// <summary>
        /// Creates a <see cref="DisplayFolderingProperties"/> object with the specified folder type.
        /// </summary>
        /// <param name="folderType">The folder type.</param>
        /// <returns>A <see cref="DisplayFolderingProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="folderType"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayFolderingProperties CreateDisplayFolderingProperties(FolderType folderType)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(folderType, nameof(folderType));

            return new DisplayFolderingProperties { FolderType = folderType };
        }

        /// <summary>
        /// Creates a <see cref="DisplayWorkflowProperties"/> object with the specified queue.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <returns>A <see cref="DisplayWorkflowProperties"/> object.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="queue"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public DisplayWorkflowProperties CreateDisplayWorkflowProperties(Meldanix.Unity.Workflow.Queue queue)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            return new DisplayWorkflowProperties { Queue = queue };
        }

        /// <summary>
        /// Displays the document using the native viewer to the user.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="properties"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="WebUnityClientServiceException">The client was unable to process the request.</exception>
        public void DisplayDocument(DisplayDocumentProperties properties)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            PrepareForRequest(properties);

            // GetTempFileName creates an empty file, so the Truncate open below succeeds. The path
            // is tracked so Dispose can delete it.
            var filename = Path.GetTempFileName();
            _tempFiles.TryAdd(filename, filename);

            var action = new ShowDocumentAction { DocId = properties.Document.ID };

            var automationFile = new UpopAutomationFile();
            automationFile.AddAction(action);

            // Truncate needs the file to exist already, which GetTempFileName guarantees.
            using (var fs = File.Open(filename, FileMode.Truncate))
            {
                UpopAutomation.WriteAutomationFile(automationFile, fs);
            }

            // Success sends an empty response list, which ProcessResponse reads as no error. The
            // file is deleted only on error or on Dispose.
            Action onComplete = () => ProcessResponse(new ResponseList(), properties);
            Action<Exception> onError = (ex) =>
            {
                DeleteTempFile(filename);
                // A null exception still produces an error, so a synchronous caller is never
                // released without one.
                var serviceError = ex == null ? new ServiceError("Unknow error occurred", string.Empty, string.Empty, string.Empty, string.Empty) : new ServiceError(ex);
                var response = new Types.Response { Error = serviceError };

                var responseList = new ResponseList { response };
                ProcessResponse(responseList, properties);
            };

            // Must run after PrepareForRequest has added the state, because the callbacks may fire
            // before WaitForResponse.
            _presentationServices.PerformUpopAutomation(filename, onComplete, onError, IsInsideUnityClient);

            WaitForResponse(properties);
        }

        /// <summary>
        /// Displays the Document Composition window to the user.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="properties"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="WebUnityClientServiceException">The client was unable to process the request.</exception>
        public void DisplayDocumentComposition(DisplayDocumentCompositionProperties properties)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            PrepareForRequest(properties);

            // Each of these is null for the template default, so the client keeps the template's
            // setting; otherwise it holds the explicit choice.
            bool? showPreviewDocument = properties.PreviewDocument != PreviewDocument.TemplateDefault ? (properties.PreviewDocument == PreviewDocument.Show) : (bool?)null;
            // The default value EnableEmailSending gives null, and DisableEmailSending gives true.
            bool? disableEmailSend = properties.EmailOption != EmailOption.EnableEmailSending ? (properties.EmailOption == EmailOption.DisableEmailSending) : (bool?)null;
            bool? inheritKeywords = properties.InheritKeywordsOption != InheritKeywordsOption.TemplateDefault ? (properties.InheritKeywordsOption == InheritKeywordsOption.Inherit) : (bool?)null;
            bool? disableImportDialog = properties.ImportDialogOption != ImportDialogOption.TemplateDefault ? (properties.ImportDialogOption == ImportDialogOption.Hide) : (bool?)null;
            bool? showOutputDocument = properties.ViewDocument != ViewDocument.TemplateDefault ? (properties.ViewDocument == ViewDocument.Show) : (bool?)null;

            // Missing template, document or object is sent as ID 0, while a missing document type
            // is sent as null.
            _presentationServices.PerformDocComp(properties.Template?.ID ?? 0L,
                                                 properties.Document?.ID ?? 0L,
                                                 properties.Object?.ID ?? 0L,
                                                 properties.Xml,
                                                 properties.DocumentDate,
                                                 properties.DocumentType?.ID,
                                                 inheritKeywords,
                                                 disableImportDialog,
                                                 showPreviewDocument,
                                                 disableEmailSend,
                                                 ProcessResponse,
                                                 properties,
                                                 showOutputDocument);

            WaitForResponse(properties);
        }

        /// <summary>
        /// Displays the keyword query list.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="properties"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="WebUnityClientServiceException">The client was unable to process the request.</exception>
        /// <exception cref="UnityCommunicationException">The Unity Client could not be found to complete the request.</exception>
        public void DisplayDocumentList(DisplayDocumentListProperties properties)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            PrepareForRequest(properties);

            // If QueryType is Unknown, no request is sent and no callback fires, so a synchronous
            // call would wait forever.
            switch (properties.QueryType)
            {
                case QueryType.CustomQuery:
                    _presentationServices.PerformCustomQuery(properties.CustomQuery.ID,
                                                             properties.Keywords,
                                                             properties.FromDate,
                                                             properties.ToDate,
                                                             properties.OpenInNewWindow,
                                                             ProcessResponse,
                                                             properties);
                    break;
                case QueryType.DocumentTypeQuery:
                    _presentationServices.PerformRetrieval(properties.DocumentTypeIDs,
                                                           properties.Keywords,
                                                           properties.FromDate,
                                                           properties.ToDate,
                                                           properties.OpenInNewWindow,
                                                           ProcessResponse,
                                                           properties);
                    break;
            }

            WaitForResponse(properties);
        }

        /// <summary>
        /// Displays the folders to the user.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="properties"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="WebUnityClientServiceException">The client was unable to process the request.</exception>
        public void DisplayFoldering(DisplayFolderingProperties properties)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            PrepareForRequest(properties);

            // The folder type ID is read without a null check; the factory guarantees it is set.
            _presentationServices.PerformFolderRetrieval(properties.FolderType.ID, properties.Keywords, properties.OpenInNewWindow, ProcessResponse, properties);

            WaitForResponse(properties);
        }

        /// <summary>
        /// Displays the workflow of the specified queue to the user.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="properties"/> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        /// <exception cref="WebUnityClientServiceException">The client was unable to process the request.</exception>
        public void DisplayWorkflow(DisplayWorkflowProperties properties)
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            PrepareForRequest(properties);

            _presentationServices.PerformWorkflowRetrieval(properties.DocumentTypeIDs,
                                                           properties.Keywords,
                                                           properties.Queue.LifeCycle.ID,
                                                           properties.Queue.ID,
                                                           properties.FromDate,
                                                           properties.ToDate,
                                                           properties.ShowOnlyTheFirstDocument,
                                                           properties.OpenInNewWindow,
                                                           ProcessResponse,
                                                           properties);

            WaitForResponse(properties);
        }

        /// <summary>
        /// Method used to check if the desktop client is running.
        /// </summary>
        /// <returns>True if client is running; otherwise, false.</returns>
        /// <exception cref="ObjectDisposedException">The object has been disposed of.</exception>
        public bool IsClientRunning()
        {
            if (_isDisposed)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            return PresentationServices.IsUnityRunning();
        }

        /// <summary>
        /// Performs the tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(isDisposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the whole process as hosted by the client. This makes every request asynchronous
        /// and turns off launching and auto-login.
        /// </summary>
        internal static void InsideUnityClient()
        {
            _isInsideUnityClient = true;
        }

        internal static void LaunchClient()
        {
            // Launches only if no client is running, with no session details.
            if (!PresentationServices.IsUnityRunning())
            {
                PresentationServices.LaunchUnity(OnUserExit);
            }
        }

        private static void app_Disconnected(string sessionID)
        {
            // Session bookkeeping in the client is skipped when running inside it.
            if (!IsInsideUnityClient)
            {
                PresentationServices.RemoveSessionID(sessionID);
            }
        }

        private void DeleteTempFile(string filename)
        {
            // Failures are swallowed. If Delete throws, the path stays tracked and is tried again
            // on Dispose.
            try
            {
                File.Delete(filename);
                string name;
                _tempFiles.TryRemove(filename, out name);
            }
            catch { }
        }

        private Tuple<ManualResetEvent, IServiceError> GetState(Base propBase)
        {
            Tuple<ManualResetEvent, IServiceError> tuple;
            // A missing entry means no PrepareForRequest ran for this object, or Dispose already
            // removed it.
            if (!_state.TryGetValue(propBase, out tuple))
            {
                throw new InvalidOperationException("Failed to get state for synchronous call.");
            }

            return tuple;
        }

        private void PrepareForRequest(Base propBase)
        {
            if (!IsInsideUnityClient)
            {
                // Auto-login needs a SOAP service client, which supplies the URL; otherwise the
                // client is launched with no session.
                if (propBase.TryToAutoLogin && Application.ServiceClient is ISoapServiceClient)
                {
                    PresentationServices.LaunchUnity(Application.SessionID, ((ISoapServiceClient)Application.ServiceClient).URL, Application.SystemProperties.DatasourceName, OnUserExit);
                }
                else
                {
                    PresentationServices.LaunchUnity(OnUserExit);
                }
            }

            // Asynchronous requests report through events, so no wait state is needed.
            if (propBase.IsAsynchronous)
            {
                return;
            }

            var manualResetEvent = new ManualResetEvent(false);

            try
            {
                var tuple = new Tuple<ManualResetEvent, IServiceError>(manualResetEvent, null);

                // Reusing one properties object for two synchronous calls at the same time fails
                // here, because the object is the key.
                if (!_state.TryAdd(propBase, tuple))
                {
                    throw new InvalidOperationException("Failed to setup state before synchronous call." +
                        (_state.ContainsKey(propBase) ? "The same property already exists" : string.Empty));
                }
            }
            catch
            {
                // The event is disposed only if it was never stored. Once stored, WaitForResponse
                // or Dispose owns it.
                manualResetEvent.Dispose();
                throw;
            }
        }

        private void ProcessResponse(IResponseList responseList, object obj)
        {
            // Callbacks with any other state object are ignored.
            var propBase = obj as Base;
            if (propBase == null)
            {
                return;
            }

            IServiceError wsError = null;
            // Only the first error is kept, and any later ones are dropped. An empty list means
            // success.
            foreach (IResponse response in responseList)
            {
                if (response.Error != null)
                {
                    wsError = response.Error;
                    break;
                }
            }

            if (propBase.IsAsynchronous)
            {
                if (wsError == null)
                {
                    propBase.FireSuccessEvent();
                }
                else
                {
                    propBase.FireErrorEvent(wsError);
                }
            }
            else
            {
                // synchronous
                var state = GetState(propBase);

                if (wsError != null)
                {
                    var newState = new Tuple<ManualResetEvent, IServiceError>(state.Item1, wsError);
                    // The tuple is immutable, so the error is stored by swapping in a new one.
                    // This must happen before Set so the waiter sees the error.
                    _state.TryUpdate(propBase, newState, state);
                }

                state.Item1.Set();
            }
        }

        private void WaitForResponse(Base propBase)
        {
            if (!propBase.IsAsynchronous)
            {
                var state = GetState(propBase);

                using (state.Item1) // manual reset event
                {
                    // Blocks the caller with no timeout until ProcessResponse signals it.
                    state.Item1.WaitOne();

                    // The entry is re-read after the wait so the waiter sees the tuple that holds
                    // the error.
                    if (!_state.TryRemove(propBase, out state))
                    {
                        throw new InvalidOperationException("Unable to find the state.");
                    }

                    if (state.Item2 != null)
                    {
                        // A synchronous failure is raised as an exception here, after the state
                        // entry has been removed.
                        throw ServiceErrorUtility.CreateUnityClientServiceException(state.Item2);
                    }
                }
            }
        }

        /// <summary>
        /// The callback for when the user exits the launched client does nothing.
        /// </summary>
        private static readonly Action OnUserExit = () => { };

        #endregion
    }
}
