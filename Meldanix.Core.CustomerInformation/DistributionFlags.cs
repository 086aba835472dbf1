/*
 * Long-backed distribution bit flags covering delivery channels, email formats and recipient
 * handling; each member is a single bit, so a setting is a bitwise OR of members, for example
 * EmailNotify | EmailFormatPDF is 0x8010.
 */
using System;

namespace Meldanix.Core.CustomerInformation
{
    [Flags]
    public enum DistributionFlags : long
    {
        FaxItem = 0x00000001,
        FaxStatement = 0x00000004,
        EmailNotify = 0x00000010,
        EmailStatement = 0x00000040,
        PublishCd = 0x00000100,
        CompleteTrans = 0x00000400,
        Print = 0x00001000,
        EmailFormatRTF = 0x00002000,
        EmailFormatTif = 0x00004000,
        EmailFormatPDF = 0x00008000,
        EmailFormatAESPDF = 0x00010000,
        ExternalDistribution = 0x00020000,
        EmailFormatPWPDF = 0x00100000,
        EmailFormatHighPDF = 0x00200000,
        CDSinglePassword = 0x00400000,
        UseCondre = 0x00800000,
        ArchivelessNotify = 0x01000000,
        OnlyPrintPrimary = 0x02000000,
        EncryptedPublishing = 0x04000000,
        MatchByDistProc = 0x08000000,
        /// <summary>
        /// 0x10000000 is the highest bit any member uses, so every value also fits in an int.
        /// </summary>
        IsACarbonCopyRecip = 0x10000000
    }
}
