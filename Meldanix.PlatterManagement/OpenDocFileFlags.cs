/*
 * Bit flags for opening a document file, combined with OR: read, write, entire file, decrypt,
 * encrypt and no buffering.
 */
using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum OpenDocFileFlags : long
    {
        ReadingFlag = 0x00000001,
        WritingFlag = 0x00000002,
        WantEntireFileFlag = 0x00000004,
        DecryptFlag = 0x00000008,
        EncryptFlag = 0x00000010,
        NoBufferingFlag = 0x00000020
    }
}
