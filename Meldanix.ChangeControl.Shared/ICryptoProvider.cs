/*
 * Encrypts a plain string under a CryptoContext into a CryptoResult; decryption takes the
 * ciphertext, its entropy and an enum-typed crypto kind.
 */
using System;

namespace Meldanix.ChangeControl.Shared {
    public interface ICryptoProvider {
        CryptoResult EncryptValue(CryptoContext context, string unencrypted);

        string DecryptValue<T>(CryptoContext context, T cryptoType, string encrypted, string entropy) where T : Enum;
    }
}
