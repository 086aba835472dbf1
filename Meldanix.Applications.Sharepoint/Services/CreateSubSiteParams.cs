/*
 * A plain data holder with no logic. It groups site and portal URLs, title, description, template,
 * owner details, document and web ids, network credentials, and role and group names for visitors,
 * owners and members, so they can be set and read as one object.
 */
using System.Net;

namespace Meldanix.Applications.Sharepoint.Services
{
    public class CreateSubSiteParams
    {
        /// <summary>
        /// Leaves every property at its default: null strings and credentials, zero numbers and a
        /// false flag.
        /// </summary>
        public CreateSubSiteParams()
        { 
        
        }

        public string Url { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public long LCID { get; set; }
        public string WebTemplate { get; set; }
        public string OwnerName { get; set; }
        public string OwnerEmail { get; set; }
        public string PortalUrl { get; set; }
        public string PortalName { get; set; }
        public long DocumentId { get; set; }
        public long SpsWebID { get; set; }
        public string SiteURL { get; set; }
        public string SiteGUID { get; set; }
        public NetworkCredential Credentials { get; set; }
        public bool UseUniquePermissions { get; set; }
        public string VistorsRoleName { get; set; }
        public string OwnersRoleName { get; set; }
        public string MembersRoleName { get; set; }
        public string VistorsGroupName { get; set; }
        public string OwnersGroupName { get; set; }
        public string MembersGroupName { get; set; }

        public string SiteProperties { get; set; }
    }
}
