/*
 * Wraps a predefined comment record and provides static helpers that fetch comment lists through
 * PlanCommentDataAccess and keep the comment filter choice in the session cache. Record-backed
 * properties read and write the wrapped data object. GetFilteredStandardComments picks a query by
 * FilterType. SetCommentFilterValue and GetCommentFilterValue share one CacheMap under the
 * "CommentFilter" key, so a value set earlier is what a later get returns.
 */
using Meldanix.Types.Emit;
using PlanReviewSchema = FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Core;
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass(ElementSerialization.Manual)]
    public class PlanPredefinedComment : DataObjectContainer<PlanReviewSchema.eplandefcomment>
    {
        public PlanPredefinedComment() { }

        /// <summary>
        /// Uses the given record as the backing object, so the setters below write into that same
        /// instance.
        /// </summary>
        public PlanPredefinedComment(PlanReviewSchema.eplandefcomment eplandefcomment) { this.dataObject = eplandefcomment;  }        
        
        [ElementField]
        public long ID
        {
            get { return this.dataObject.epdefcommentnum; }
            set { this.dataObject.epdefcommentnum = value; }
        }

        [ElementField]
        public string Tag
        {
            get { return this.dataObject.eptag; }
            set { this.dataObject.eptag = value; }
        }

        [ElementField]
        public string Text
        {
            get { return this.dataObject.eptext; }
            set { this.dataObject.eptext = value; }
        }

        [ElementField]
        public DateTime DateCreated
        {
            get { return this.dataObject.createddate; }
            set { this.dataObject.createddate = value; }
        }

        [ElementField]
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// Unlike the properties above, this one and the next two are plain auto-properties on the
        /// wrapper; their accessors do not read from or write to the record.
        /// </summary>
        [ElementField]
        public long DepartmentID { get; set; }

        [ElementField]
        public long ReviewTypeID { get; set; }

        [ElementField]
        public bool IsUsed { get; set; }

        public enum FilterType
        {
            Unfiltered, ReviewTypeAndAllDepartments, ReviewTypeAndDepartment
        }

        public static PlanPredefinedCommentList GetPredefinedComments(Session session)
        {
            // Each static helper opens its own PlanCommentDataAccess on the given session.
            PlanCommentDataAccess da = new PlanCommentDataAccess(session);
            return da.GetPredefinedComments();
        }

        public static PlanDCxCommentList GetInUseStandardComments(Session session, long projectID, IEnumerable<long> planDocIDs)
        {
            PlanCommentDataAccess da = new PlanCommentDataAccess(session);
            return da.GetInUseStandardComments(projectID, planDocIDs);
        }

        public static PlanPredefinedCommentList GetMappedStandardComments(Session session)
        {
            PlanCommentDataAccess da = new PlanCommentDataAccess(session);
            return da.GetMappedStandardComments();
        }

        public static PlanPredefinedCommentList GetFilteredStandardComments(Session session,long reviewTypeID, long departmentID, PlanPredefinedComment.FilterType filter)
        {
            PlanCommentDataAccess da = new PlanCommentDataAccess(session);
            // Starts as an empty list, which is returned unchanged if filter holds a value outside
            // the three cases.
            PlanPredefinedCommentList pcl = new PlanPredefinedCommentList();
            switch (filter)
            {
                case (FilterType.Unfiltered):
                    // Ignores both IDs and returns the full predefined comment list.
                    pcl = GetPredefinedComments(session);
                    break;
                case (FilterType.ReviewTypeAndAllDepartments):
                    // Passes 0 as the department, so departmentID is ignored; for example,
                    // reviewTypeID 5 with departmentID 12 queries (5, 0).
                    pcl = da.GetFilteredStandardComments(reviewTypeID, 0);
                    break;
                case (FilterType.ReviewTypeAndDepartment):
                    pcl = da.GetFilteredStandardComments(reviewTypeID, departmentID);
                    break;
            }
            return pcl;
        }

        public static void SetCommentFilterValue(Session session, PlanPredefinedComment.FilterType filterValue)
        {
            string filterKey = "CommentFilter";
            CacheMap filterMap;
            // The CacheMap under CACHE_MAP is shared with GetCommentFilterValue; reuse it if this
            // session already has one.
            if (session.Cache.TryGetItem(CacheKeysAPI.PlanReviewCache.PlanReviewCacheKeys.CACHE_MAP, out filterMap))
            {
                // AddOrUpdate inserts the key if it is absent, and otherwise the update delegate
                // replaces the stored value with filterValue.
                filterMap.AddOrUpdate(filterKey, filterValue, (key,value) =>
                {
                    return filterValue;
                });
            }
            else
            {
                // The first call in a session creates the map and registers it in the cache, so
                // later calls take the branch above.
                filterMap = new CacheMap();
                filterMap.Add(filterKey, filterValue);
                session.Cache.AddItem(CacheKeysAPI.PlanReviewCache.PlanReviewCacheKeys.CACHE_MAP, filterMap);
            }
        }

        public static PlanPredefinedComment.FilterType GetCommentFilterValue(Session session, PlanPredefinedComment.FilterType defaultValue)
        {
            string filterKey = "CommentFilter";
            CacheMap filterMap;
            // defaultValue is kept only when the session has no map; once a map exists,
            // TryGetValue assigns the out argument, because a callee must set its out parameters.
            PlanPredefinedComment.FilterType filterValue = defaultValue;
            if (session.Cache.TryGetItem(CacheKeysAPI.PlanReviewCache.PlanReviewCacheKeys.CACHE_MAP, out filterMap))
            {
                filterMap.TryGetValue<PlanPredefinedComment.FilterType>(filterKey, out filterValue);
            }
            return filterValue;
        }
    }

    [ElementClass(ElementSerialization.Manual)]
    public class PlanPredefinedCommentList : DataObjectList<PlanPredefinedComment> { };
}
