using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The legacy layout of a signature definition's options, which
    /// SignatureDefinitions.OldSignatureDefinitionFlags maps SignatureOptions onto.
    /// </summary>
    [Flags]
    public enum OldSignatureOptions : long
    {
        None = 0,
        UseGreyscale = 0x01,
        ModifyAllPages = 0x02,
        OneSignatureSetsAllPages = 0x04,
        SetHasBeSigned = 0x08
    }
}
