namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum that defines the workview interface types of user-defined scripts.
    /// </summary>
    public enum SelectedWorkViewInterfaceType
    {
        /// <summary>
        /// No workview interface defined.
        /// </summary>
        None = 0,
        /// <summary>
        /// IWorkViewCreateObjectScript
        /// </summary>
        IWorkViewCreateObjectScript = 1,
        /// <summary>
        /// IWorkViewBeforeSaveObjectScript
        /// </summary>
        IWorkViewBeforeSaveObjectScript,
        /// <summary>
        /// IWorkViewBeforeDeleteObjectScript
        /// </summary>
        IWorkViewBeforeDeleteObjectScript,
        /// <summary>
        /// IWorkViewBeforeExecuteFilterScript
        /// </summary>
        IWorkViewBeforeExecuteFilterScript,
        /// <summary>
        /// IWorkViewBeforeOpenObjectScript
        /// </summary>
        IWorkViewBeforeOpenObjectScript,
        /// <summary>
        /// IWorkViewPopulateDocumentFolderScript
        /// </summary>
        IWorkViewPopulateDocumentFolderScript,
        /// <summary>
        /// IWorkViewLoadApplicationGlobalScript
        /// </summary>
        IWorkViewLoadApplicationGlobalScript,
        /// <summary>
        /// IWorkViewLoadApplicationSessionScript
        /// </summary>
        IWorkViewLoadApplicationSessionScript,
        /// <summary>
        /// IWorkViewExecuteActionButtonScript
        /// </summary>
        IWorkViewExecuteActionButtonScript,
        /// <summary>
        /// IWorkViewAfterExecuteFilterScript
        /// </summary>
        IWorkViewAfterExecuteFilterScript,
        /// <summary>
        /// IWorkViewGetExternalClassDataScript
        /// </summary>
        IWorkViewGetExternalClassDataScript,
        /// <summary>
        /// IWorkViewGetExtendOnCreateClassesScript
        /// </summary>
        IWorkViewGetExtendOnCreateClassesScript,
        /// <summary>
        /// IWorkViewGetTransformClassesScript
        /// </summary>
        IWorkViewGetTransformClassesScript,
        Undefined = None,
    }
}
