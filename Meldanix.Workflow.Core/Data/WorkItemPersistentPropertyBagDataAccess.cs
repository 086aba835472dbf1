/*
 * Deletes stored work item property bag rows from the workitempersistprops table, either within
 * one lifecycle or across every lifecycle of a piece of content. Each public method opens a new
 * database context for the named data source and runs one of four prebuilt static delete queries.
 * Which query runs depends on whether the item's unique ID needs its class ID as well, which adds
 * a CONTENTCLASSNUM match. The static queries are shared by every caller of this singleton and
 * only receive values per call, so the arguments passed to Execute must follow the order of the
 * Value placeholders in each query.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Data access for work item persistent property bag objects
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(Meldanix.Workflow.Data.IWorkItemPersistentPropertyBagDataAccess))]
    internal class WorkItemPersistentPropertyBagDataAccess : DataAccessBase, Meldanix.Workflow.Data.IWorkItemPersistentPropertyBagDataAccess
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public WorkItemPersistentPropertyBagDataAccess()
        {
        }

        /// <summary>
        /// Deletes the content of the specified workItem
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to connect to</param>
        /// <param name="lifeCycleID">The ID of the lifecycle that the item is being deleted from</param>
        /// <param name="workItem">The workitem to delete the content for</param>
        public void DeleteWorkItemPropertyBagContents(string dataSourceName, long lifeCycleID, IWorkItem workItem)
        {
            // Arguments are checked before the database context is created, so these checks come
            // ahead of any database work.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // A fresh context is made on each call, and nothing is kept between calls.
            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            // When the item's identity needs its class ID, the class ID is matched too; the other
            // branch matches on lifecycle, ID and type alone, so it also removes rows with other
            // class IDs for that ID and type.
            if (workItem.UniqueWorkItemIDRequiresClassID)
            {
                // Values bind in placeholder order: lifecycle, content ID, type as a long, class
                // ID. For example, lifecycle 7 and ID 42 delete only rows with LCNUM 7 and
                // CONTENTNUM 42 that also match the type and class.
                databaseContext.Execute(_deletePropertyBagContentsWithClassID, lifeCycleID, workItem.ID, (long)workItem.WorkItemType, workItem.ClassID);
            }
            else
            {
                // ClassID is not read on this path.
                databaseContext.Execute(_deletePropertyBagContents, lifeCycleID, workItem.ID, (long)workItem.WorkItemType);
            }
        }

        /// <summary>
        /// Delete all the work item property bag contents for this content
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to connect to</param>
        /// <param name="contentID">The content ID to delete</param>
        /// <param name="classID">The class ID of the content to delete</param>
        /// <param name="contentType">The type of item to delete</param>
        /// <param name="requiresClassID">true if the content has a unique guid</param>
        public void DeleteWorkItemPropertyBagContentsForAllLifeCycles(string dataSourceName, long contentID, long classID, WorkItemType contentType, bool requiresClassID)
        {
            // Unlike the per-lifecycle method, no work item is passed, so the caller supplies the
            // ID, class ID, type and requiresClassID flag directly.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(contentID, nameof(contentID));
            Guard.DoNotVerify(classID);

            DatabaseContext databaseContext = NewDatabaseContext(dataSourceName);

            // requiresClassID plays the role of UniqueWorkItemIDRequiresClassID in the method
            // above, and classID is used only when it is true.
            if (requiresClassID)
            {
                // There is no lifecycle filter, so rows for this content in every lifecycle are
                // deleted; values bind as content ID, type, class ID.
                databaseContext.Execute(_deletePropertyBagContentsForAllLifeCyclesByClassID, contentID, (long)contentType, classID);
            }
            else
            {
                databaseContext.Execute(_deletePropertyBagContentsForAllLifeCycles, contentID, (long)contentType);
            }
        }

        #region Private Static Data

        /// <summary>
        /// Four placeholders, bound in this order: LCNUM, CONTENTNUM, WFCONTENTTYPE,
        /// CONTENTCLASSNUM.
        /// </summary>
        private static IModifierQuery _deletePropertyBagContentsWithClassID = Meldanix.Data.Delete<FenteLor.workitempersistprops>
                                                                        .Where.Column(FenteLor.workitempersistprops.Columns.LCNUM).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.CONTENTNUM).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.WFCONTENTTYPE).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.CONTENTCLASSNUM).Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// The same match as above without the class ID, so it takes three values.
        /// </summary>
        private static IModifierQuery _deletePropertyBagContents = Meldanix.Data.Delete<FenteLor.workitempersistprops>
                                                                        .Where.Column(FenteLor.workitempersistprops.Columns.LCNUM).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.CONTENTNUM).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.WFCONTENTTYPE).Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// Leaves out LCNUM, so one run covers all lifecycles while still matching content, type
        /// and class.
        /// </summary>
        private static IModifierQuery _deletePropertyBagContentsForAllLifeCyclesByClassID = Meldanix.Data.Delete<FenteLor.workitempersistprops>
                                                                        .Where.Column(FenteLor.workitempersistprops.Columns.CONTENTNUM).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.WFCONTENTTYPE).Equals.Value.And
                                                                        .Column(FenteLor.workitempersistprops.Columns.CONTENTCLASSNUM).Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// Matches only the content ID and type, removing rows of every lifecycle and every class
        /// ID for that pair.
        /// </summary>
        private static IModifierQuery _deletePropertyBagContentsForAllLifeCycles = Meldanix.Data.Delete<FenteLor.workitempersistprops>
                                                                                        .Where.Column(FenteLor.workitempersistprops.Columns.CONTENTNUM).Equals.Value.And
                                                                                        .Column(FenteLor.workitempersistprops.Columns.WFCONTENTTYPE).Equals.Value
                                                                                        .EndQuery;

        #endregion
    }
}
