/*
 * Answers whether a piece of content sits in a given queue by checking for any matching row in one
 * of two lifecycle tables. For queues that are not Unity lifecycles, it looks in itemlc by item
 * number and state. For Unity lifecycles, it looks in workitemlc and also filters by content type
 * and, when required, by class number.
 */
using Meldanix.Types;
using Meldanix.Workflow.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Shared;
using FenteLor;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data
{
    [
        DependencyInjected(ServiceLifetime.Singleton, typeof(IWFSecurityClearanceDataAccess))
    ]
    internal class WFSecurityClearanceDataAccess : DataAccessBase, IWFSecurityClearanceDataAccess
    {

        /// <summary>
        /// Placeholders are filled in order: the item number first, then the queue (state) number.
        /// </summary>
        private static readonly IQuery _isDocumentInQueueQuery = Select.From<itemlc>()
            .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
            .And.Column(itemlc.Columns.STATENUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _isWorkItemInUnityQueueByContentNumQuery = Select.From<workitemlc>()
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlc.Columns.STATENUM).Equals.Value
            .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same as the query above with a CONTENTCLASSNUM filter added, so values bind as itemid,
        /// classid, queueid, contenttype.
        /// </summary>
        private static readonly IQuery _isWorkItemInUnityQUeueByContentNumAndClassQuery = Select.From<workitemlc>()
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
            .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
            .And.Column(workitemlc.Columns.STATENUM).Equals.Value
            .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        public bool IsContentInQueue(string dataSourceName, WorkItemType contenttype, long itemid, long? classid, bool uniqueWorkItemIDRequiresClassID, long queueid, bool queueisunitylifecycle)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanZero(itemid, nameof(itemid));
            // classid is optional, and null means the class filter is skipped.
            Shared.Guard.DoNotVerify(classid);
            Shared.Guard.VerifyArgumentGreaterThanZero(queueid, nameof(queueid));

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            if (queueisunitylifecycle == true)
            {
                // The class filter applies only when a class id is given and the flag also asks
                // for it. For example, classid 7 with uniqueWorkItemIDRequiresClassID false still
                // uses the query without the class filter.
                if (classid != null && uniqueWorkItemIDRequiresClassID == true)
                {
                    return context.Execute(_isWorkItemInUnityQUeueByContentNumAndClassQuery, itemid, classid.Value, queueid, contenttype).HasItems();
                }
                else
                {
                    return context.Execute(_isWorkItemInUnityQueueByContentNumQuery, itemid, queueid, contenttype).HasItems();
                }
            }
            else
            {
                // This branch ignores contenttype and classid.
                return context.Execute(_isDocumentInQueueQuery, itemid, queueid).HasItems();
            }
        }
    }
}
