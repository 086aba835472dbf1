namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class Constants
    {
        /// <summary>
        /// If a query has to query for a lot of data in an IN clause,
        /// the parameter list gets really long and it doesn't run as well.
        /// To avoid this and speed things up, we break the list into chunks
        /// using this number.
        /// </summary>
        public const int MaxInClauseListItems = 1000;

        /// <summary>
        /// The Scope of all Tasks, Actions, and Rules defined in a Workflow system task.
        /// </summary>
        public const long SystemTaskScope = 0;

        /// <summary>
        /// The Scope of all Tasks, Actions, and Rules defined in a Workflow system event.
        /// </summary>
        public const long SystemEventScope = -1;

        /// <summary>
        /// The Scope of all Tasks, Actions, and Rules defined in a Workflow api task.
        /// </summary>
        public const long ApiTaskScope = -2;

        /// <summary>
        /// Distinct values used to tell event scope types apart; they are not scope values
        /// themselves.
        /// </summary>
        public const long EventLifeCycleScopeType = 1;

        public const long EventQueueScopeType = 2;

        /// <summary>
        /// Certain actions and rules are added to every system task and 
        /// event in Workflow.  These items should not be listed in the set
        /// of duplicate names when trying to copy a system task.
        /// </summary>
        public static readonly string[] DuplicateNamesToIgnore =
        {
            "System Work",
            "User Work",
            "Load Balancing Work",
            "On True",
            "On False",
            "Pre Assignment Work",
            "Post Assignment Work",
            "On Found",
            "On Not Found",
            "Timer Work",
            "On Abort",
            "Event Task"
        };
    }
}
