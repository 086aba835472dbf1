/*
 * Reads and writes folio records and their item and user group link tables for one session, and
 * answers workflow queue questions through a queue provider. Static helpers check the session
 * user's rights before creating personal, system or queue-backed folios, and throw
 * ArgumentException when those rights are lacking. The per-user listing merges three sources:
 * system folios shared through the user's groups, personal folios the user owns, and queue folios
 * whose queue shares a group with the user. It de-duplicates the first two with a set of folio
 * numbers. A partial Folio hook plugs this class in for connected sessions.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Folios;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.Briefcase.Data
{
    /// <summary>
    /// Manages database interactions for folio entities.
    /// </summary>
    public class FolioDataAccess : DataAccessBase, IFolioDataAccess
    {
        /// <summary>
        /// Supplies the user ID, the rights checks and the queue lookups; its data source name is
        /// also passed to the base class.
        /// </summary>
        private readonly Session _session;
        private readonly IQueueProvider _queueProvider;

        /// <summary>
        /// Initializes an instance of the <see cref="FolioDataAccess"/> class.
        /// </summary>
        /// <param name="session">The sesion to use when interacting with the database.</param>
        public FolioDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            // Resolved once here and reused by every queue helper below.
            _queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        /// <summary>
        /// Creates a new folio.
        /// </summary>
        public static Folio CreateFolio(Session session, string name, long iconNum, FolioFlags flags)
        {
            // check rights to see if user can create folios
            if (User.AccessPermissions(session, ClientPrivilege.Administrative) ||
                    (FlagUtility.IsFlagSet(flags, FolioFlags.SystemRecord) && User.AccessPermissions(session, ConfigurationRight.EditSystemFolders)))
            {
                // Reached when the user is an administrator, or asks for a SystemRecord folio
                // while holding EditSystemFolders; for example, a non-administrator with
                // EditSystemFolders asking for a folio without SystemRecord goes to the else
                // branch.
                FolioDataAccess dal = new FolioDataAccess(session);
                return dal.CreateFolio(name, iconNum, flags);
            }
            else
            {
                throw new ArgumentException("User does not possess rights to Folios.");
            }
        }

        /// <summary>
        /// Creates a new system folio.
        /// </summary>
        public static Folio CreateSystemFolio(Session session, string name, long iconNum, FolioFlags flags, UserGroupList usergroups)
        {
            // check system rights to see if user can create system folios
            if (!User.AccessPermissions(session, ConfigurationRight.EditSystemFolders))
            {
                // Unlike CreateFolio, administrative rights alone do not pass this check;
                // EditSystemFolders is required.
                throw new ArgumentException("User cannot create a system folio.");
            }
            FolioDataAccess dal = new FolioDataAccess(session);
            // SystemRecord is forced on whatever flags were passed, so this method always produces
            // a system folio.
            flags = (FolioFlags)FlagUtility.SetFlag(flags, FolioFlags.SystemRecord, true);
            Folio f = dal.CreateFolio(name, iconNum, flags);
            // System folios are listed for a user only through user group links in the per-user
            // query below.
            f.SetUserGroups(usergroups);
            return f;
        }

        /// <inheritdoc />
        public void Save(Schema.folio data)
        {
            Save<Schema.folio>(data);
        }

        /// <summary>
        /// Builds on GetWorkflowQueueDocuments, so only document work items contribute IDs and an
        /// unknown queue yields an empty sequence.
        /// </summary>
        public IEnumerable<long> GetItemNumsForWorkflowQueue(long workflowQueueID)
        {
            return GetWorkflowQueueDocuments(workflowQueueID)
                .Select(x => x.ID);
        }

        /// <summary>
        /// An unknown queue yields an empty string rather than null.
        /// </summary>
        public string GetWorkflowQueueName(long workflowQueueID)
        {
            string retVal = string.Empty;
            var queue = _queueProvider.GetQueue(_session, workflowQueueID);
            if (queue != null)
            {
                retVal = queue.NameLocalized;
            }
            return retVal;
        }

        /// <summary>
        /// An unknown queue yields 0.
        /// </summary>
        public long GetWorkflowQueueIcon(long workflowQueueID)
        {
            long retVal = 0;
            var queue = _queueProvider.GetQueue(_session, workflowQueueID);
            if (queue != null)
            {
                retVal = queue.LargeImageID;
            }
            return retVal;
        }

        /// <summary>
        /// An unknown queue yields an empty sequence, so callers can enumerate without a null
        /// check.
        /// </summary>
        public IEnumerable<IUserGroup> GetWorkflowQueueUserGroups(long workflowQueueID)
        {
            IEnumerable<IUserGroup> retVal = Enumerable.Empty<IUserGroup>();
            var queue = _queueProvider.GetQueue(_session, workflowQueueID);
            if (queue != null)
            {
                retVal = queue.GetUserGroups(_session);
            }
            return retVal;
        }

        public IEnumerable<IDocument> GetWorkflowQueueDocuments(long workflowQueueID)
        {
            var queue = _queueProvider.GetQueue(_session, workflowQueueID);

            IEnumerable<IDocument> retVal = Enumerable.Empty<IDocument>();
            if (queue != null)
            {
                // Work items are filtered to WorkItemType.Document before being cast to IDocument;
                // the filter and cast run when the caller enumerates the result.
                retVal = queue.GetWorkItems(_session)
                    .Where(x => x.WorkItemType == Meldanix.Workflow.WorkItemType.Document)
                    .Cast<IDocument>();
            }
            return retVal;
        }

        /// <inheritdoc />
        public IEnumerable<Schema.folio> GetAllFolioData()
        {
            var dop = NewDataOperation();
            return dop.SelectList<DataObjectList<Schema.folio>>();
        }

        /// <inheritdoc />
        public void DeleteFolio(long folioID)
        {
            // All three deletes share one data operation and match on the folio number: first the
            // folio row, then its item links, then its user group links.
            var dop = NewDataOperation();
            var wc = new WhereClause();
            wc.Add(Schema.folio.Columns.FOLIONUM, folioID);
            dop.Delete<Schema.folio>(wc);

            var wc1 = new WhereClause();
            wc1.Add(Schema.folioxitem.Columns.FOLIONUM, folioID);
            dop.Delete<FolioItem>(wc1);

            var wc2 = new WhereClause();
            wc2.Add(Schema.folioxusergroup.Columns.FOLIONUM, folioID);
            dop.Delete<FolioUserGroup>(wc2);
        }

        /// <inheritdoc />
        public IEnumerable<long> GetItemNumsForFolio(long folioID)
        {
            var clause = new WhereClause();
            clause.Add(Schema.folioxitem.Columns.FOLIONUM, folioID);
            // Distinct ensures each item number appears once even if it is linked to the same
            // folio more than once.
            return NewDataOperation().SelectList<FolioItemList>(clause)
                .Select(x => x.ItemNum)
                .Distinct();
        }

        /// <inheritdoc />
        public void AddItem(long folioID, long itemnum)
        {
            var dop = NewDataOperation();

            var clause = new WhereClause();
            clause.Add(Schema.folioxitem.Columns.FOLIONUM, folioID);
            clause.Add(Schema.folioxitem.Columns.ITEMNUM, itemnum);
            // Looking up the pair first makes AddItem idempotent: adding an item already in the
            // folio leaves the existing link untouched.
            var fitem = dop.Select<FolioItem>(clause);

            if (fitem == null)
            {
                fitem = new FolioItem
                {
                    FolioID = folioID,
                    ItemNum = itemnum,
                    Flags = FolioItem.FolioItemFlags.None
                };
                dop.Insert(fitem);
            }
        }

        /// <inheritdoc />
        public void RemoveItem(long folioID, long itemnum)
        {
            var dop = NewDataOperation();

            var clause = new WhereClause();
            clause.Add(Schema.folioxitem.Columns.FOLIONUM, folioID);
            clause.Add(Schema.folioxitem.Columns.ITEMNUM, itemnum);
            // Removes every link row that matches both the folio and the item number.
            dop.Delete<Schema.folioxitem>(clause);
        }

        /// <inheritdoc />
        public void SetFolioUserGroups(long folionum, IEnumerable<IUserGroup> usergroups)
        {
            // First delete existing usergroups
            var wc = new WhereClause();
            wc.Add(Schema.folioxusergroup.Columns.FOLIONUM, folionum);
            var dop = NewDataOperation();
            // Links are replaced, not merged: all existing rows are deleted first, so an empty
            // usergroups sequence leaves the folio with no groups.
            dop.Delete<Schema.folioxusergroup>(wc);

            // The foreach casts each element to UserGroup, so any other IUserGroup implementation
            // in the sequence throws InvalidCastException.
            foreach (UserGroup ug in usergroups)
            {
                var foldxUG = new FolioUserGroup()
                {
                    FolioID = folionum,
                    UserGroupID = ug.ID,
                    Flags = FolioUserGroup.FolioUserGroupFlags.None
                };
                dop.Insert(foldxUG);
            }
        }


        /// <inheritdoc />
        public Folio CreateFolio(string name, long iconNum, FolioFlags flags)
        {
            // The new folio is owned by the session's user; null is returned instead of a Folio
            // when the insert reports failure.
            var folioData = new Schema.folio()
            {
                folioname = name,
                usernum = _session.User.ID,
                flags = (long)flags,
                iconnum = iconNum
            };

            if (NewDataOperation().Insert(folioData))
            {
                return new Folio(_session, folioData);
            }

            return null;
        }

        /// <inheritdoc />
        public folio GetFolioDataByID(long id)
        {
            var dop = NewDataOperation();
            var clause = new WhereClause();
            clause.Add(Schema.folio.Columns.FOLIONUM, id);
            return dop.Select<Schema.folio>(clause);
        }

        /// <summary>
        /// Gets data for all folios that the user is allowed to see.
        /// </summary>
        /// <param name="userID">The id of the user.</param>
        /// <returns>The folio data.</returns>
        public IEnumerable<folio> GetFolioDataByUser(long userID)
        {
            // Group membership is taken from the session's user, not looked up for userID.
            var userGroupIDs = _session.User.GetUserGroups().Select(ug => ug.ID);
            return GetFolioDataForUserCore(userID, userGroupIDs);
        }

        /// <summary>
        /// Gets a list of all <see cref="folio"/> data whose <see cref="folio.usernum"/> is set to the <paramref name="userID"/>.
        /// </summary>
        /// <param name="userID">The id of the user.</param>
        /// <param name="userGroupIDs">The user group IDs the user belongs to.</param>
        /// <returns>The folio data.</returns>
        IEnumerable<folio> GetFolioDataForUserCore(long userID, IEnumerable<long> userGroupIDs)
        {
            // Get all system and folio groups for the user groups possessed by the user
            var dop = NewDataOperation();
            // Left-joins the folio table to its user group links, adds one OR condition per group
            // ID, asks for distinct rows and orders them by folio name. Because the method uses
            // yield return, nothing runs until the caller enumerates, and each of the three passes
            // issues its query only when reached.
            var jcl = new JoinClause();
            jcl.UseDistinct = true;
            jcl.JoinOn(typeof(Schema.folio), Schema.folio.Columns.FOLIONUM, typeof(Schema.folioxusergroup), Schema.folioxusergroup.Columns.FOLIONUM, JoinType.LeftOuter);
            jcl.AddSelectColumns(typeof(Schema.folio));
            foreach (long usergroupid in userGroupIDs)
            {
                jcl.Where(typeof(Schema.folioxusergroup), Schema.folioxusergroup.Columns.USERGROUPNUM, usergroupid, Meldanix.Data.Operator.Equal, Meldanix.Data.Connector.Or);
            }
            jcl.OrderBy(typeof(Schema.folio), Schema.folio.Columns.FOLIONAME);

            // Because folios can be a many-to-many relationship, but the data read in from the database is 
            // one-to-one, we need to filter out any duplicates that are now in the list.
            var gatheredFolios = new HashSet<long>();
            // Only SystemRecord folios are taken from the join, and HashSet.Add returns false for
            // a number already seen; for example, a system folio linked to groups 3 and 5, for a
            // user in both, comes back twice but is yielded once.
            foreach (var folio in dop.SelectList<DataObjectList<Schema.folio>>(jcl))
            {
                //  isSystem flag
                if (FlagUtility.IsFlagSet(folio.flags, FolioFlags.SystemRecord) &&
                    gatheredFolios.Add(folio.folionum))
                {
                    yield return folio;
                }
            }

            // Get all personal folios owned by the specified user
            var clause = new WhereClause();
            clause.Add(Schema.folio.Columns.USERNUM, userID);
            // Personal pass: folios whose usernum matches userID, excluding system folios, queue
            // folios and any folio number already yielded.
            foreach (var folio in dop.SelectList<DataObjectList<Schema.folio>>(clause))
            {
                if (!FlagUtility.IsFlagSet(folio.flags, FolioFlags.SystemRecord) && 
                    !FlagUtility.IsFlagSet(folio.flags, FolioFlags.FilterByQueue) && 
                    gatheredFolios.Add(folio.folionum))
                {
                    yield return folio;
                }
            }

            // Get all workflow queue folios that have wrapped queues this user can access
            foreach (var folio in dop.SelectList<DataObjectList<Schema.folio>>())
            {
                //  isWorkflowQueue flag
                if (FlagUtility.IsFlagSet(folio.flags, FolioFlags.FilterByQueue))
                {
                    // Every folio row is read and filtered in memory for FilterByQueue; a queue
                    // folio is returned only when its queue exists and one of the queue's user
                    // groups is among userGroupIDs, and this pass does not consult gatheredFolios.
                    var queueID = Folio.ExtractWorkflowQueueFromFolioData(folio);
                    var queue = _queueProvider.GetQueue(_session, queueID);
                    if (queue != null && queue.GetUserGroups(_session).Select(ug => ug.ID).Intersect(userGroupIDs).Any())
                    {
                        yield return folio;
                    }
                }
            }
        }

        /// <inheritdoc />
        public IEnumerable<IUserGroup> GetUserGroupsForFolio(long id)
        {
            var wc = new WhereClause();
            wc.Add(Schema.folioxusergroup.Columns.FOLIONUM, id);
            var dop = NewDataOperation();
            var usergroups = UserGroup.GetUserGroups(DataSourceName);
            foreach (var foldxUG in dop.SelectList<FolioUserGroupList>(wc))
            {
                // Link rows whose group ID is not in the data source's user group list are skipped
                // rather than returned as null.
                var ug = usergroups.Find(foldxUG.UserGroupID);
                if (ug != null)
                {
                    yield return ug;
                }
            }
        }

        public static Folio CreateWorkflowQueueFolio(Session session, long queueID, bool synchronizeOnLogin, bool synchronizeOnLogout)
        {
            var dataAccess = new FolioDataAccess(session);
            return dataAccess.CreateWorkflowQueueFolioCore(queueID, synchronizeOnLogin, synchronizeOnLogout);
        }

        Folio CreateWorkflowQueueFolioCore(long queueID, bool synchronizeOnLogin, bool synchronizeOnLogout)
        {
            // check rights to see if user can create system folios
            if (User.AccessPermissions(_session, Meldanix.ConfigurationRight.EditSystemFolders))
            {
                // Queue folios start from FilterByQueue, with the two synchronize flags set from
                // the arguments; no SystemRecord flag or owner is set.
                var flags = FolioFlags.FilterByQueue;
                flags = flags.SetFlag(FolioFlags.SynchronizeOnLogin, synchronizeOnLogin);
                flags = flags.SetFlag(FolioFlags.SynchronizeOnLogout, synchronizeOnLogout);
                // The queue ID is stored as the folio name; for example, queue 42 produces a folio
                // named "42".
                var folioData = new Schema.folio()
                {
                    folioname = queueID.ToString(),
                    flags = (long)flags
                };

                if (NewDataOperation().Insert(folioData))
                {
                    return new Folio(_session, folioData);
                }

                // Null signals a failed insert, while missing rights throw below.
                return null;
            }
            else
            {
                throw new ArgumentException("User cannot create a system folio.");
            }
        }
    }
}

namespace Meldanix.Common.Core.Briefcase
{
    public partial class Folio
    {
        /// <summary>A connected session's folios are read through <see cref="Meldanix.Core.Briefcase.Data.FolioDataAccess"/>.</summary>
        static partial void GetConnectedDataAccess(ICommonSession session, ref IFolioDataAccess dataAccess)
        {
            // Only a connected Meldanix.Core.Session gets a FolioDataAccess; for any other session
            // type, dataAccess is left as the caller passed it.
            var connected = session as Meldanix.Core.Session;
            if (connected != null)
            {
                dataAccess = new Meldanix.Core.Briefcase.Data.FolioDataAccess(connected);
            }
        }
    }
}
