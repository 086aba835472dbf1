/*
 * Property bag implementing IERSMessage, holding message text, an event-number array, a ping flag,
 * action and subaction numbers, a GUID string and a URL number.
 */
using System;

namespace Meldanix.Core.ERS.DefaultImpl
{
    public class ERSDefaultMessage : Messaging.IERSMessage
    {
        public String Text { get; set; }
        public long[] Events { get; set; }
        public bool IsPing { get; set; }
        public long ActionNum { get; set; }
        public long SubactionNum { get; set; }
        public String Guid { get; set; }
        public long Url { get; set; }
    }
}
