// Stand-in for Datalogics.PDFL.OptionalContentConfig: an optional content configuration. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentConfig
    {
        public OptionalContentOrderArray Order { get; } = new OptionalContentOrderArray();
    }
}
