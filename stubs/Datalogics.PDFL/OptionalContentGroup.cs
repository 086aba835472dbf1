// Stand-in for Datalogics.PDFL.OptionalContentGroup: an optional content group (layer). No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class OptionalContentGroup : IDisposable
    {
        public OptionalContentGroup(Document document, string name) { Name = name; }
        public string Name { get; set; }
        public void Dispose() { }
    }
}
