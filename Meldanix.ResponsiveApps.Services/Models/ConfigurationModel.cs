using System.Runtime.Serialization;

namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// Configuration Model.
    /// </summary>
    [DataContract]
    public class ConfigurationModel
    {
        /// <summary>
        /// the WorkView Api.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "workViewApi")]
        public string WorkViewApi { get; set; }

        /// <summary>
        /// the WorkView Files.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "workViewFiles")]
        public string WorkViewFiles { get; set; }

        /// <summary>
        /// the WorkView Picker.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "workViewPicker")]
        public string WorkViewPicker { get; set; }

        /// <summary>
        /// the WorkView DocumentViewer.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "workViewDocumentViewer")]
        public string WorkViewDocumentViewer { get; set; }

        /// <summary>
        /// the Responsive Apps Api.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "responsiveAppsApi")]
        public string ResponsiveAppsApi { get; set; }

        /// <summary>
        /// the Identity Provider.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "identityProvider")]
        public string IdentityProvider { get; set; }
    }
}
