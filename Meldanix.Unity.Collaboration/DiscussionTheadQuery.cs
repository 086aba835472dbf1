using Meldanix.Unity.Collaboration.Services;

namespace Meldanix.Unity.Collaboration
{
    /// <summary>
    /// A class that represents a discussion thread query.
    /// </summary>
    public sealed class DiscussionThreadQuery : UnityObject
    {
        #region Properties

        /// <summary>
        /// Document to search in for discussion threads.
        /// </summary>
        public Document Document
        {
            // The only criterion. Execute throws while this is null.
            get;
            set;
        }

        #endregion

        #region Constructors

        internal DiscussionThreadQuery(Application app)
            : base(app)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Retrieves all discussion threads matching the search criteria.
        /// </summary>
        /// <returns>The result of the query.</returns>
        public DiscussionThreadQueryResult Execute()
        {
            // Caches results by default.
            return Execute(true);
        }

        /// <summary>
        /// Retrieves all discussion threads matching the search criteria.
        /// </summary>
        /// <param name="cacheQueryResults">
        /// Whether or not to cache query results.
        /// </param>
        /// <returns>The result of the query.</returns>
        public DiscussionThreadQueryResult Execute(bool cacheQueryResults)
        {
            // Validation comes first, so an unrestricted query never reaches the server.
            ValidateQueryRestrictions();
            var collaborationAccess = Application.CoreContext.CollaborationServiceAccess;
            return collaborationAccess.QueryDiscussionThreads(this, cacheQueryResults);
        }

        /// <summary>
        /// A query is valid only when a Document is set.
        /// </summary>
        private bool IsQueryValid()
        {
            return Document != null;
        }

        private void ValidateQueryRestrictions()
        {
            if (!IsQueryValid())
            {
                throw new UnrestrictedQueryException("Query parameters must be specified. Please specify a Document.");
            }
        }
        #endregion // Methods
    }

    /// <summary>
    /// A class that represents the result of a discussion thread query.
    /// </summary>
    public sealed class DiscussionThreadQueryResult : UnityObject
    {
        #region Constructors

        /// <summary>
        /// Built by the service access, which fills in DiscussionThreads.
        /// </summary>
        internal DiscussionThreadQueryResult(Application app)
            : base(app)
        {
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// The <see cref="DiscussionThreads"/> that matched the search criteria of the <see cref="DiscussionThreadQuery"/>.
        /// </summary>
        public DiscussionThreads DiscussionThreads
        {
            get;
            internal set;
        }

        #endregion // Properties
    }
}
