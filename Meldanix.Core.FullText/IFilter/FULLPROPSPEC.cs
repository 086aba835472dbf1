/*
 * Identifies a property by its property-set GUID plus a PROPSPEC within that set.
 */
using System;
using System.Runtime.InteropServices;

namespace Meldanix.Core.FullText.IFilter
{
    public struct FULLPROPSPEC
    {
        public Guid guidPropSet;
        public PROPSPEC psProperty;
    }
}
