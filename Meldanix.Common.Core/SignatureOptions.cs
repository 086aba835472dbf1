/*
 * Each option is one bit of a long, so a definition's flags can hold any mix; test them with
 * bitwise AND.
 */
using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Options of a signature definition (signaturedefinition.flags).
    /// </summary>
    [Flags]
    public enum SignatureOptions : long
    {
        None = 0,
        UseLargeSignatureBox = 0x01,
        AllPagesMustBeSigned = 0x02,
        OneSignatureSignsAllPages = 0x04,
        SetHasBeSigned = 0x08,
        SiteOnly = 0x10,
        SignatureDefinitionDisabled = 0x20,
        AutoSign = 0x40,
        ConvertNum = 0x80
    }
}
