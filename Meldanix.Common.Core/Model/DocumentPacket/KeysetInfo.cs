/*
 * Pairs an instance identifier of any type with a sequence of KeywordInfo entries, as two
 * auto-properties held directly on the object rather than in a backing element.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.DocumentComposition;

namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class KeysetInfo
    {
        public object InstanceID { get; set; }
        public IEnumerable<KeywordInfo> Keywords { get; set; }
    }
}
