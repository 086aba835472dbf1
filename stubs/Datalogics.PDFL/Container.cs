// Stand-in for Datalogics.PDFL.Container: a marked content container. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class Container : Element
    {
        public Content Content { get; set; } = new Content();
        public OptionalContentMembershipDict OptionalContentMembershipDict { get; set; }
    }
}
