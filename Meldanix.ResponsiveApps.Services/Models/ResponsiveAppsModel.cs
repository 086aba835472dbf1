using System.Runtime.Serialization;

namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// Responsive Apps Model.
    /// </summary>
    [DataContract]
    public class ResponsiveAppsModel
    {
        /// <summary>
        /// the Identity Provider.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "identityProvider")]
        public string IdentityProvider { get; set; }
    }
}
