/*
 * Combinable document right bits; for example AddDocument | ViewDocument equals 3.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum DocumentRights
    {
        AddDocument = 1,
        ViewDocument = 2,
        RemoveDocument = 4,
        ModifyDocument = 8
    }
}
