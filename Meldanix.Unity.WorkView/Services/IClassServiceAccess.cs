/*
 * Declares the class-level WorkView operations, each keyed by a class identifier passed as a long.
 * ExecuteDynamicFilter and ExecuteForCount take the same constraint and sort lists, so one set of
 * arguments serves both the row query and its count.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IClassServiceAccess
    {
        Meldanix.Unity.WorkView.Object CreateObject(long classID);

        /// <summary>
        /// The row query returns a single string, not typed objects. The count, truncation flag and
        /// grouping flag come after the constraint, sort and view attribute lists.
        /// </summary>
        string ExecuteDynamicFilter(
            long ClassID,
            Meldanix.Unity.WorkView.FilterConstraintList FilterQueryConstraintList,
            Meldanix.Unity.WorkView.FilterSortList FilterSortList,
            System.Collections.Generic.List<string> ViewAttributes,
            long count,
            bool TruncateTextFields,
            bool GroupLikeConstraints);

        long ExecuteForCount(
            long ClassID,
            Meldanix.Unity.WorkView.FilterConstraintList FilterQueryConstraintList,
            Meldanix.Unity.WorkView.FilterSortList FilterSortList);

        Meldanix.Unity.WorkView.AttributeList GetAttributes(long ClassID);

        Meldanix.Unity.WorkView.Class GetExtendsClass(long classID);

        Meldanix.Unity.WorkView.DocumentFolderList GetFolders(long ClassID);

        Meldanix.Unity.WorkView.KeytypeMapList GetKeytypeMapsForClass(long ClassID);

        Meldanix.Unity.WorkView.NotificationList GetNotificationsForClass(long ClassID);

        /// <summary>
        /// The object identifier comes first and the class identifier second, the same order
        /// IObjectServiceAccess uses.
        /// </summary>
        Meldanix.Unity.WorkView.Object GetObject(long ObjectID, long ClassId);
    }
}
