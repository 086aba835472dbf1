namespace Meldanix.Authentication
{
    /// <summary>
    /// This is not a flags enum. The third hex digit from the right picks a family, such as 0x20000
    /// DirectoryService or 0x30000 SingleSignOn. Lower digits pick a member, so LDAP 0x20300 is in
    /// DirectoryService and Saml 0x30200 is in SingleSignOn.
    /// </summary>
    public enum AuthenticationMethod : long
    {
        Unknown = 0x0,

        IdP = 0x100000,

        Normal = 0x10000,
        DirectoryService = 0x20000,
        SingleSignOn = 0x30000,
        Preauthenticated = 0x40000,
        Oem = 0x60000,

        ActiveDirectoryBasic = 0x20100,
        ActiveDirectoryEnhanced = 0x20200,
        LDAP = 0x20300,

        Interactive = 0x1,
        AutoLogin = 0x2,
        /// <summary>
        /// A directory service login that asks for the user's credentials rather than logging on
        /// automatically: the interactive bit.
        /// </summary>
        PromptForCredentials = Interactive,

        ActiveDirectoryFederationServices = 0x30100,

        Saml = 0x30200,
        Cas = 0x30300,
        Custom = 0x30400,
        CommonAccessCard = 0x30500,
        WsFederation = 0x30600,
        PersonalIdentityVerification = 0x30700,
        OAuth2 = 0x30800,
        SmartOnFhir = 0x30900,

        ThickClientAuthenticated = 0x40100,
        CoreAuthenticated = 0x40200,
        AccessToken = 0x40300,
        OAuth2AccessToken = 0x40400,

        Iti = 0x60100,
        Pcs = 0x60200,
        TorsaVel = 0x60300,

        FiservNavData = 0x60001,
        FiservUserCode = 0x60002,

        Epic = 0x60400,
        Osam = 0x60500,

        Sentillion = 0x60600,
        Mirorio = 0x60700,
	Meditech  = 0x60A00,
	MeditechAuthenticated  = 0x60A01,
	MeditechIntegrated  = 0x60A02,
	MeditechProxy  = 0x60A03,
	MeditechIPBased  = 0x60A04,
        ADBasic = 1048577,
        ADEnhanced = 1048578,
        ADEnhancedWithOAD = 1048579,
        AD_PreAuthenticated = 1048580,
        AccessTokenValidation = 1048581,
        AdfsApache = 1048582,
        AdfsCookie = 1048583,
        AdfsSAMLFallback = 1048584,
        AdfsUserPassword = 1048585,
        AuthenticateCasUser = 1048586,
        AuthenticateOemSsUser = 1048587,
        AuthenticateSlcUser = 1048588,
        Basic = 1048589,
        Delegated_ExternalProviderAD = 1048590,
        Delegated_ExternalProviderLDAP = 1048591,
        DirectoryService_AD_Basic = ActiveDirectoryBasic,
        DirectoryService_AD_Enhanced = ActiveDirectoryEnhanced,
        DirectoryService_LDAP = LDAP,
        ForImpersonatedAccess = 1048595,
        HasUsername = 1048596,
        Identity = 1048597,
        LDAPWithOAD = 1048598,
        LDAP_PreAuthenticated = 1048599,
        Logon_LDAP = 1048600,
        MobileLogin = 1048601,
        NT = 1048602,
        NTWithOAD = 1048603,
        NT_PreAuthenticated = 1048604,
        OnBase = 1048605,
        OnBaseAccessToken = 1048606,
        OneClickSingleSignOn = 1048607,
        Password = 1048608,
        SSO = 1048609,
        SingleSignOn_External = 1048610,
        SingleSignOn_OEM = 1048611,
        SmartCardApache = 1048612,
        SmartCardWindows = 1048613,
        TC = 1048614,
        TcApp = 1048615,
        ThickAuthenticatedLogin = 1048616,
        TrustedLogin = 1048617,
        UserNameToken = 1048618,
        ViaIdP_OneClickSingleSignOn = 1048619,
        WindowsAuthentication = 1048620,
        WindowsAutomatic = 1048621,
        WindowsNetwork = 1048622,
        Windows_ActiveDirectory = 1048623,
        Windows_KerberosAD = 1048624,
        // Numbers from the web login's comment: 1048576 is HTML reader, 196608 Passive Sts,
        // anonymous login 262912, digital assertion login 394240.
        HTMLReader = 1048576,
        PassiveStsAuthentication = 196608,
        IISSecurityMode = 262912,
        DigitalReader = 394240,
        ADFSAuthentication = ActiveDirectoryFederationServices,
        // The SharePoint services' (007) service logins: user name and password, or the Windows
        // domain account.
        ClassicSecure = Normal,
        WindowsSecure = WindowsAuthentication,
        // The advanced admin connections' names: a Windows login the server trusts, and a login
        // with the access token of an existing core session.
        WindowsTrusted = WindowsAuthentication,
        CoreAccessToken = AccessToken,
        // The configuration repository's (017) login with an access token from an outside identity
        // provider.
        ExternalAccessToken = OAuth2AccessToken,
    }
}
