namespace Meldanix.Unity.Workflow
{
    using Meldanix.Types;

    /// <summary>
    /// Specifies what options to use when retrieving the contents of the workflow queue.
    /// </summary>
    /// 
    /// <example>Set the filter option to a filter with 
    /// an internal name of "DocType" and a value of "Invoice".
    /// <code><![CDATA[
    ///    Unity.Application unity = Unity.Application.ConnectWithIntegratedSecurity("unity", true);
    ///    Unity.Workflow.QueueList queues = unity.WorkflowQueues;
    ///    Unity.Workflow.Queue doProcess = queues.Find("Document Processing");
    ///    Unity.Workflow.QueueQueryOptions options = new Unity.Workflow.QueueQueryOptions(unity);
    ///    Unity.Workflow.DocumentQuery query = new Unity.Workflow.DocumentQuery();
    ///    query.SetClause("DocType", "Invoice");
    ///    options.Filter = query;
    /// ]]></code></example>
    public sealed class QueueQueryOptions
    {
        private readonly Application _application;

        /// <summary>Specifies the filter used for retrieving documents in the queue. By default, null.</summary>
        public DocumentQuery Filter
        {
            get;
            set;
        }

        /// <summary>Specifies whether to ignore auto-feed when retrieving documents in the queue. By default, false.</summary>
        public bool IgnoreAutoFeed
        {
            get;
            set;
        }

        /// <summary>Specifies the type of queue (DocumentListType) such as All, AssignedToMe, Screen or WorkSet to retrieve. By default: CurrentUser.</summary>
        public QueueQueryListType ListType
        {
            get;
            // Defaults to CurrentUser unless the caller changes it.
            set;
        } = QueueQueryListType.CurrentUser;

        /// <summary>Specifies the user with whom documents are associated. By default: CurrentUser.</summary>
        public User User
        {
            get;
            set;
        }
        /// <summary>
        /// Creation of QueueQueryOptions
        /// </summary>
        /// <param name="application">IUnityApplication</param>
        /// <exception cref="Meldanix.Unity.UnityException">If an unexpected error occurred.</exception>
        internal QueueQueryOptions(Application application)
        {
            // A null application fails early, because the constructor reads its current user
            // straight away.
            if (application == null)
            {
                throw ArgumentExceptions.ObjectNull("application");
            }

            _application = application;
            // The user is copied in at construction, so it stays the same even if the
            // application's current user changes later; callers may overwrite it.
            this.User = _application.CurrentUser;
        }
    }
}
