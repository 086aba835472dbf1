/*
 * Static helpers that release a COM object when it is not null and write error text to the event
 * log under the "ArchiveLink" source.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    
    [Obsolete("ArchiveLinkServices is obselete. Use Meldanix.Services COM object release method")]
    public class ArchiveLinkServices {
        
        public ArchiveLinkServices() {
        }
        
        public static void ReleaseCOMObject(object objCOMObject) {
            if ((objCOMObject != null)) {
                Marshal.ReleaseComObject(objCOMObject);
            }
        }
        
        public static void WriteError(string strError) {
            EventLog.WriteEntry("ArchiveLink", strError);
        }
        
        public static void WriteError(Exception e) {
            // Only the message is logged; the stack trace and inner exceptions are dropped.
            WriteError(e.Message);
        }
    }
}
