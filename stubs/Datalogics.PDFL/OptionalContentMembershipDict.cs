// Stand-in for Datalogics.PDFL.OptionalContentMembershipDict: an optional content membership dictionary. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentMembershipDict : IDisposable
    {
        public OptionalContentMembershipDict(Document document, IList<OptionalContentGroup> groups, VisibilityPolicy policy) { }
        public void Dispose() { }
    }
}
