/*
 * Access token types as bit flags, combined with | and tested with &; IdPAccess and ShareBase add
 * no bit, naming IdP's.
 */
using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// With Flags, TrustedService | Login (2 | 8 = 10) prints "TrustedService, Login".
    /// </summary>
    [Flags]
    public enum CoreAccessTokenType
    {
        /// <summary>
        /// IdP, IdPAccess and ShareBase all hold 1, so ToString of 1 gives one of the three names,
        /// and parsing any of them yields 1.
        /// </summary>
        IdP = 1 << 0,
        TrustedService = 1 << 1,
        SecurityOverrideDelegation = 1 << 2,
        Login = 1 << 3,
        // The IdP token that the sign-in makes and redeems.
        IdPAccess = IdP,
        /// <summary>
        /// Enum.Parse is case-sensitive by default, so "Idp" gives 1 &lt;&lt; 5 and "IdP" gives 1.
        /// </summary>
        Idp = 1 << 5,
        RSS = 1 << 6,
        Workflow = 1 << 7,
        SecurityRole = 1 << 8,
        PersonalLink = 1 << 9,
        Configuration = 1 << 10,
        Resource = 1 << 11,
        Session = 1 << 12,
        UnityDocument = 1 << 13,
        ExternalUser = 1 << 14,
        Administration = 1 << 15,
        // The token type whose context is the IdP's (CoreAccessToken's context data): the IdP token.
        ShareBase = IdP,
        SecurityOverride = 1 << 17,
        APS = 1 << 18,
        SecurityOverrideContext = 1 << 19,
        MobileDevice = 1 << 20,
        CaptureClientLicensing = 1 << 21,
        Unknown = 1 << 22,
        ImanagePlugin = 1 << 23,
        ConfigLogin = 1 << 24,
        AllowImpersonation = 1 << 25,
        Authentication = 1 << 26,
        Normal = 1 << 27,
        WOPI = 1 << 28,
        CLIENT_SDK = 1 << 29,
        Document = 1 << 30,
        OneTime = 1 << 31,
        StateStoreOverride = 1 << 32,
        IndexServer = 1 << 33,
        SingleReference = 1 << 34,
        ReadOnly = 1 << 35,
        CollectionOverride = 1 << 36,
        User = 1 << 37,
        DocumentCompositionTask = 1 << 38,
        CatalogAccess = 1 << 39,
    }
}
