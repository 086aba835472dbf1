using System;

namespace Meldanix.Common.Core.Briefcase {
    public class Folio {
        public Folio(object arg1, object arg2) { }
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
