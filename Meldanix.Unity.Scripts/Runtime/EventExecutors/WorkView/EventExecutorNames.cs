namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
	/// <summary>
    /// This class contains the names of all Work View events that can be 
    /// executed as plug-ins.
    /// </summary>
    public static class EventExecutorNames
    {
		/// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewAfterExecuteFilterScript"/> "IWorkViewAfterExecuteFilterScript".
        /// </summary>
        public static readonly string IWorkViewAfterExecuteFilterScript = typeof(WorkViewAfterExecuteFilterEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewBeforeDeleteObjectScript"/> "IWorkViewBeforeDeleteObjectScript".
        /// </summary>
        public static readonly string IWorkViewBeforeDeleteObjectScript = typeof(WorkViewBeforeDeleteObjectEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewBeforeExecuteFilterScript"/> "IWorkViewBeforeExecuteFilterScript".
        /// </summary>
        public static readonly string IWorkViewBeforeExecuteFilterScript = typeof(WorkViewBeforeExecuteFilterEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewBeforeOpenObjectScript"/> "IWorkViewBeforeOpenObjectScript".
        /// </summary>
        public static readonly string IWorkViewBeforeOpenObjectScript = typeof(WorkViewBeforeOpenObjectEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewBeforeSaveObjectScript"/> "IWorkViewBeforeSaveObjectScript".
        /// </summary>
        public static readonly string IWorkViewBeforeSaveObjectScript = typeof(WorkViewBeforeSaveObjectEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewCreateObjectScript"/> "IWorkViewCreateObjectScript".
        /// </summary>
        public static readonly string IWorkViewCreateObjectScript = typeof(WorkViewCreateObjectEventExecutor).FullName;
        
        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewExecuteActionButtonScript"/> "IWorkViewExecuteActionButtonScript".
        /// </summary>
        public static readonly string IWorkViewExecuteActionButtonScript = typeof(WorkViewExecuteActionButtonEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewGetExtendOnCreateClassesScript"/> "IWorkViewGetExtendOnCreateClassesScript".
        /// </summary>
        public static readonly string IWorkViewGetExtendOnCreateClassesScript = typeof(WorkViewGetExtendOnCreateClassesEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewGetExternalClassDataScript.OnWorkViewGetExternalObject"/> "IWorkViewGetExternalClassDataScript_OnWorkViewGetExternalObject".
        /// </summary>
        public static readonly string IWorkViewGetExternalClassDataScript_OnWorkViewGetExternalObject = typeof(WorkViewGetExternalObjectEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewGetExternalClassDataScript.OnWorkViewPopulateExternalFilterResults"/> "IWorkViewGetExternalClassDataScript_OnWorkViewPopulateExternalFilterResults".
        /// </summary>
        public static readonly string IWorkViewGetExternalClassDataScript_OnWorkViewPopulateExternalFilterResults = typeof(WorkViewPopulateExternalFilterResultsEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewGetTransformClassesScript"/> "IWorkViewGetTransformClassesScript".
        /// </summary>
        public static readonly string IWorkViewGetTransformClassesScript = typeof(WorkViewGetTransformClassesEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewLoadApplicationGlobalScript"/> "IWorkViewLoadApplicationGlobalScript".
        /// </summary>
        public static readonly string IWorkViewLoadApplicationGlobalScript = typeof(WorkViewLoadApplicationGlobalEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewLoadApplicationSessionScript"/> "IWorkViewLoadApplicationSessionScript".
        /// </summary>
        public static readonly string IWorkViewLoadApplicationSessionScript = typeof(WorkViewLoadApplicationSessionEventExecutor).FullName;

        /// <summary>
        /// The event executor name for the <see cref="Unity.WorkView.IWorkViewPopulateDocumentFolderScript"/> "IWorkViewPopulateDocumentFolderScript".
        /// </summary>
        public static readonly string IWorkViewPopulateDocumentFolderScript = typeof(WorkViewPopulateDocumentFolderEventExecutor).FullName;

    }
}
