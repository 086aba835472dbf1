using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.API;

namespace Meldanix.Common.Core.Briefcase {
    /// <summary>
    /// A folio over its row (a FenteLor.folio): its number, icon, owner and flags. A workflow
    /// queue folio holds its queue's ID as its name and takes its icon, user groups and documents
    /// from the queue; any other folio takes them from its own rows.
    /// </summary>
    public partial class Folio {
        private readonly ICommonSession _session;
        private readonly FenteLor.folio _data;

        public Folio(ICommonSession session, FenteLor.folio data)
        {
            _session = session;
            _data = data;
        }

        /// <summary>The folio with the given ID, read through the session's folio data access; null when there is none.</summary>
        public static Folio FromID(ICommonSession session, long id)
        {
            FenteLor.folio data = GetDataAccess(session).GetFolioDataByID(id);
            return data == null ? null : new Folio(session, data);
        }

        /// <summary>The folios the user may see (see the data access's GetFolioDataByUser).</summary>
        public static IEnumerable<Folio> GetFoliosForUser(ICommonSession session, long userID)
        {
            return GetDataAccess(session).GetFolioDataByUser(userID).Select(data => new Folio(session, data)).ToList();
        }

        /// <summary>A workflow queue folio is stored with its queue's ID as its name; 0 when the name is no number.</summary>
        public static long ExtractWorkflowQueueFromFolioData(FenteLor.folio data)
        {
            long queueID;
            return long.TryParse(data.folioname, NumberStyles.Integer, CultureInfo.InvariantCulture, out queueID) ? queueID : 0L;
        }

        /// <summary>
        /// A connected session reads folios from the database (the server's folio data access,
        /// beside it); the offline session through its core data context.
        /// </summary>
        private static IFolioDataAccess GetDataAccess(ICommonSession session)
        {
            IFolioDataAccess dataAccess = null;
            GetConnectedDataAccess(session, ref dataAccess);
            return dataAccess ?? session.Context.DataContext.FolioDataAccess;
        }

        static partial void GetConnectedDataAccess(ICommonSession session, ref IFolioDataAccess dataAccess);

        public void SetUserGroups(IEnumerable<IUserGroup> userGroups)
        {
            GetDataAccess(_session).SetFolioUserGroups(ID, userGroups);
        }

        public FenteLor.folio CloneData()
        {
            return (FenteLor.folio)_data.Clone();
        }

        public long ID { get { return _data.folionum; } }

        public long UserID { get { return _data.usernum; } }

        public long QueueID { get { return IsWorkflowQueueFolio ? ExtractWorkflowQueueFromFolioData(_data) : 0L; } }

        public long IconID
        {
            get { return IsWorkflowQueueFolio ? GetDataAccess(_session).GetWorkflowQueueIcon(QueueID) : _data.iconnum; }
        }

        public IEnumerable<IUserGroup> UserGroups
        {
            get
            {
                var dataAccess = GetDataAccess(_session);
                return IsWorkflowQueueFolio ? dataAccess.GetWorkflowQueueUserGroups(QueueID) : dataAccess.GetUserGroupsForFolio(ID);
            }
        }

        /// <summary>The folio's documents (the queue's, for a queue folio); those that cannot be read are left out.</summary>
        public IEnumerable<Meldanix.Core.Document> Documents
        {
            get
            {
                var dataAccess = GetDataAccess(_session);
                var itemNums = IsWorkflowQueueFolio ? dataAccess.GetItemNumsForWorkflowQueue(QueueID) : dataAccess.GetItemNumsForFolio(ID);
                return itemNums.Select(itemNum => Meldanix.Core.Document.FromID((Meldanix.Core.Session)_session, itemNum))
                    .Where(document => document != null)
                    .ToList();
            }
        }

        public bool IsSystemFolio { get { return IsSet(FolioFlags.SystemFolio); } }
        public bool IsWorkflowQueueFolio { get { return IsSet(FolioFlags.WorkflowQueueFolio); } }
        public bool SynchronizeOnLogin { get { return IsSet(FolioFlags.SynchronizeOnLogin); } }
        public bool SynchronizeOnLogoff { get { return IsSet(FolioFlags.SynchronizeOnLogoff); } }
        public bool GroupDocumentsByDocumentType { get { return IsSet(FolioFlags.GroupDocumentsByType); } }

        private bool IsSet(FolioFlags flag)
        {
            return (_data.flags & (long)flag) != 0;
        }
    }
}
