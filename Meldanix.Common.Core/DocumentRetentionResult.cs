/*
 * Holds a single DestroyedDate; as a DateTime it is DateTime.MinValue until set.
 */
using System;

namespace Meldanix.Common.Core
{
    public class DocumentRetentionResult
    {
        public DateTime DestroyedDate { get; set; }
    }
}
