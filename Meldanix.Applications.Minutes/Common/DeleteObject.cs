/*
 * Holds the kind, ID and parent ID of one minutes object; its kind defaults to Section, which is
 * 0.
 */
using System;

namespace Meldanix.Applications.Minutes.Common {
    public class DeleteObject {
        public long ParentId { get; set; }
        public long ObjectId { get; set; }
        public MinutesObjectType ObjectType { get; set; }
    }
}
