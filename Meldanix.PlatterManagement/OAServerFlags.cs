/*
 * Server bit flags stored as a long, with one distinct bit for each member from 0x01 up to 0x100.
 */
using System;

namespace Meldanix.PlatterManagement
{
    [Flags]
    public enum OAServerFlags : long
    {
        fEncryptedPassword = 0x01,
        fCenteraServer = 0x02,
        fTivoliServer = 0x04,
        fFileNetServer = 0x08,
        fIxosServer = 0x10,
        fHttpProtocol = 0x20,
        fHttpsProtocol = 0x40,
        fEncryptedOavolumelistname = 0x80,
        f3rdPartyECMServer = 0x100
    };
}
