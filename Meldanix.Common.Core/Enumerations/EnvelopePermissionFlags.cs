/*
 * Envelope permissions, one bit each, that combine with bitwise OR; CanRemoveSelf takes bit 7
 * (128), and bit 6 (64) has no name.
 */
using System;

namespace Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// With [Flags], ToString lists a combination by name, so Add | View (18) prints "Add, View".
    /// </summary>
    [Flags]
    public enum EnvelopePermissionFlags
    {
        None = 0,
        Remove = 1 << 0,
        Add = 1 << 1,
        Share = 1 << 2,
        EnvelopeRemove = 1 << 3,
        View = 1 << 4,
        DeleteDocumentEnvelopes = 1 << 5,
        CanRemoveSelf = 1 << 7,
        CanAddOrRemoveDocFromEnvelope = 1 << 8,
        AddOrRemove = 1 << 9,
        UpdateEnvelope = 1 << 10,
        Owner = 1 << 11,
        CanShare = 1 << 12,
    }
}
