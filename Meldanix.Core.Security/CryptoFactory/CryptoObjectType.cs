/*
 * Names the kinds of crypto object. Undefined is 0 and PlainText is 1, and no later member sets a
 * value, so each takes the previous value plus one. That makes FIPS1402_AES_128IV 2 and
 * AES256WithDynamicKeyAndIVBinaryData 27. Inserting a member partway down the list renumbers every
 * member after it.
 */
namespace Meldanix.Core.Security.CryptoFactory
{
    internal enum CryptoObjectType
    {
        Undefined = 0,
        PlainText = 1,
        FIPS1402_AES_128IV,
        FIPS1402_SHA256_NoSalt,
        FIPS1402_UnicodePBKDF2v1_128Salt,
        FIPS1402_AES_128IV_DynamicKey,
        Generic_CaseSensitive_OBSHA_NoSALT,
        Generic_RC2_CollaborationKey_NoIV,
        Generic_SHA1_NoSalt,
        SymmetricCryptoProvider_RC4_CFB_UTF8_NoIV,
        LicenseTable_RC4Managed_OFBAlgorithm,
        UserPassword_CaseSensitiveUnicodeAlgorithm,
        UserPassword_CaseSensitiveASCIIAlgorithm,
        UserPassword_UppercaseLegacySHA,
        UserAccount_UnicodePBKDF2v1_64,
        LDAPSettings_RC4Managed_CFB,
        Lmlog_SHA1_NoSalt_25Chars,
        WVExternal_SymmetricCryptoProvider_RC4_CFB_Unicode,
        WVExternal_RC4_CFB_With_Hex_Obfuscation,
        KeyCheckString_SHA1_Base64_Encoded,
        KeyCheckString_SHA256_Base64_Encoded,
        S3Provider_AES128_CBC_NoIV_Base64_Encoded, 
        DCOdbcInput_Password_LegacyRijndael_ANSI,
        DCOdbcInput_Password_LegacyRijndael_Unicode,
        ShareBaseProfile_AuthToken_Version1Legacy_HardcodedAESKeyAndIV,
        SecDomainLegacyUnsupported,
        AES256WithIVBinaryData,
        AES256WithDynamicKeyAndIVBinaryData,
    }
}
