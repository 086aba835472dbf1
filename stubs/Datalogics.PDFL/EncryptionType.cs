// Stand-in for Datalogics.PDFL.EncryptionType: document encryption algorithms.
using System;

namespace Datalogics.PDFL
{
    public enum EncryptionType
    {
        RC4_40,
        RC4_128,
        AES_128,
        AES_256,
    }
}
