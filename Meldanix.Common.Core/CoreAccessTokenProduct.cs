namespace Meldanix.Common.Core
{
    public enum CoreAccessTokenProduct
    {
        Core,
        IdP,
        WebDav,
        ACB,
        DocumentPrivileges,
        Canvas,
        Native,
        UniversalCapture,
        Unknown,
        OnBaseClient,
        Administration,
        AAI,
        AppServer,
        DOCUMENT_COMPOSITION,
        Services,
        ProcessAutomation,
        Applications,
        IndexingServer,
        RCDIR,
        WebClient,
        FullText,
        DocumentComposition,
        DocumentPackager,
        // The identity service's product: the IdP tokens that the sign-in makes and redeems.
        MeldanixIdentityService = IdP,
    }
}
