namespace Meldanix.Applications.Sharepoint.Services.SiteManagement
{
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the site management web service (_vti_bin/SiteManagement.asmx) that creates
    /// SharePoint sub sites; the address comes from the settings or is set by the caller.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name = "SiteManagementSoap", Namespace = "http://tempuri.org/")]
    public partial class SiteManagement : SoapHttpClientProtocol
    {
        public SiteManagement()
        {
            this.Url = global::Meldanix.Applications.Sharepoint.Services.Properties.Settings.Default.Meldanix_Applications_Sharepoint_Services_SiteManagement_SiteManagement;
        }

        /// <summary>
        /// Creates the sub site under the parent site and returns the service's answer.
        /// </summary>
        [SoapDocumentMethodAttribute("http://tempuri.org/CreateSubSite", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CreateSubSite(string parentSiteUrl, string url, string title, string description, uint lcid, string webTemplate,
            string domain, string userName, string ownerName, string ownerEmail, bool useUniquePermissions, bool inheritNavigation,
            string ownersGroupName, string membersGroupName, string visitorsGroupName,
            string ownersRoleName, string membersRoleName, string visitorsRoleName, string siteProperties)
        {
            object[] results = this.Invoke("CreateSubSite", new object[] {
                parentSiteUrl, url, title, description, lcid, webTemplate, domain, userName, ownerName, ownerEmail,
                useUniquePermissions, inheritNavigation, ownersGroupName, membersGroupName, visitorsGroupName,
                ownersRoleName, membersRoleName, visitorsRoleName, siteProperties });
            return ((string)(results[0]));
        }

        /// <summary>
        /// Whether a sub site with the given relative url exists under the service's site.
        /// </summary>
        [SoapDocumentMethodAttribute("http://tempuri.org/SiteExists", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SiteExists(string url)
        {
            object[] results = this.Invoke("SiteExists", new object[] { url });
            return ((bool)(results[0]));
        }
    }
}
