using System;

namespace Meldanix.Common.Core.Briefcase {
    public class Folio {
        /// <summary>A folio over its row (a FenteLor.folio): its number, name, icon, owner and flags.</summary>
        public Folio(object arg1, object arg2)
        {
            var data = arg2 as FenteLor.folio;
            if (data != null)
            {
                ID = data.folionum;
                folioname = data.folioname;
                IconID = data.iconnum;
                UserID = data.usernum;
                IsSystemFolio = (data.flags & (long)FolioFlags.SystemFolio) != 0;
                IsWorkflowQueueFolio = (data.flags & (long)FolioFlags.WorkflowQueueFolio) != 0;
            }
        }
        /// <summary>The folio with the given ID, read through the session's folio data access; null when there is none.</summary>
        public static Folio FromID(Meldanix.Common.Core.API.ICommonSession session, long id)
        {
            FenteLor.folio data = session.Context.DataContext.FolioDataAccess.GetFolioDataByID(id);
            return data == null ? null : new Folio(session, data);
        }
        public void SetUserGroups(object arg1) { throw new NotImplementedException(); }
        public bool IsWorkflowQueueFolio { get; set; }
        public long QueueID { get; set; }
        public long IconID { get; set; }
        public object UserGroups { get; set; }
        public long ID { get; set; }
        public object Documents { get; set; }
        public object CloneData() { throw new NotImplementedException(); }
        public long UserID { get; set; }
        public bool IsSystemFolio { get; set; }
        public object SynchronizeOnLogin { get; set; }
        public object SynchronizeOnLogoff { get; set; }
        public object GroupDocumentsByDocumentType { get; set; }
        public object folioname { get; set; }
        public static object ExtractWorkflowQueueFromFolioData(object arg1) { throw new NotImplementedException(); }
        public static object GetFoliosForUser(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
