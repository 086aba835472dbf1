using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Unity;
using System.Collections.Generic;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Runs Unity script hooks for object create, delete, save and open, filter queries and
    /// application load. It also checks for and creates scripts.
    /// </summary>
    public interface IUnityScriptService
    {
        /// <summary>
        /// The context class and object identify the screen the create came from.
        /// </summary>
        IUnityScriptOnCreateResult ExecuteOnCreateObject(ISession session, IClass wvClass, IObject wvObject, long contextClassId, long contextObjectId);

        /// <summary>
        /// Runs before the delete. The returned result carries the outcome of the script.
        /// </summary>
        IDeleteObjectResult ExecuteOnBeforeDeleteObject(ISession session, IClass wvClass, IObject wvObject);

        /// <summary>
        /// The attribute values are passed by ref, so the script may replace the list that is then
        /// saved.
        /// </summary>
        IUpdateObjectResult ExecuteOnBeforeSaveObject(ISession session, IClass wvClass, IObject wvObject, ref IAttributeValueList attributeValues);

        #region Unity Script Creation
        
        /// <summary>
        /// Checks for the script without going through the cache.
        /// </summary>
        bool CheckIfUnityScriptExistsNonCache(ISession session, ObjectType objectType, long objectKey,
            UnityScriptType scriptType);
        /// <summary>
        /// May answer from the cache, so a script created just before the call might not be seen.
        /// Use the NonCache variant when that matters.
        /// </summary>
        bool CheckIfUnityScriptExists(ISession session, ObjectType objectType, long objectKey,
            UnityScriptType scriptType);

        /// <summary>
        /// Creates the script for the object type and key, under the given Unity project and
        /// status.
        /// </summary>
        IUnityScript Create(ISession session, ObjectType objectType, long objectKey,
            UnityScriptType scriptType, long unityProjectId, WVUnityScriptStatus status);
        #endregion

        /// <summary>
        /// Runs the script before the object is opened on the screen.
        /// </summary>
        OpenObjectScriptResult ExecuteBeforeOpenObjectScript(ISession session, IUnityScript script, IObject wvObject, IScreen screen);

        #region Filter Query Scripts
        /// <summary>
        /// Executes the Before Execute script associated with a Filter Query in the Application Studio
        /// </summary>
        /// <param name="session">WorkView session with necessary permissions for object retrieval</param>
        /// <param name="script">Unity Script object</param>
        /// <param name="filterQuery">The filter query to run</param>
        /// <param name="dynamicConstraints">Dynamic constraints associated with the query</param>
        /// <returns>Updated dynamic constraints</returns>
        BeforeExecuteFilterScriptResult BeforeExecuteFilterQuery(ISession session, IUnityScript script,
            IFilterQuery filterQuery, IEnumerable<IFilterConstraint> dynamicConstraints);

        /// <summary>
        /// Executes the After Execute script associated with a Filter Query in the Application Studio
        /// </summary>
        /// <param name="session">WorkView session with necessary permissions for object retrieval</param>
        /// <param name="script">Unity Script object</param>
        /// <param name="queryResults">The resulting data to pass along</param>
        void AfterExecuteFilterQuery(ISession session, IUnityScript script, IQueryResults queryResults);
        #endregion
        /// <summary>
        /// Runs the application load script in the global scope.
        /// </summary>
        void ExecuteOnLoadApplicationGlobal(ISession session, IUnityScript script, IApplication application);

        /// <summary>
        /// Runs the application load script in the session scope.
        /// </summary>
        void ExecuteOnLoadApplicationSession(ISession session, IUnityScript script, IApplication application);

        /// <summary>
        /// Returns the application for the class.
        /// </summary>
        IApplication GetApplication(ISession session, IClass wvClass);

        /// <summary>
        /// The descriptor is untyped, and loggingMessageType selects the script type used when
        /// logging.
        /// </summary>
        void ExecuteUnityScript(ISession session,
            long operationId,
            object descriptor,
            UnityScriptType loggingMessageType);

        /// <summary>
        /// The logging helper is optional.
        /// </summary>
        ICoreObjectList<IObjectDocument> GetDocFolderDocuments(ISession session, IDocFolder folder, IObject wvObject,
            ISessionDiagnosticsHelper loggingHelper = null);

        /// <summary>
        /// Returns the document count for the folder and object. The logging helper is optional.
        /// </summary>
        long GetDocFolderDocumentCount(ISession session, IDocFolder folder, IObject wvObject,
            ISessionDiagnosticsHelper loggingHelper = null);
    }
}
