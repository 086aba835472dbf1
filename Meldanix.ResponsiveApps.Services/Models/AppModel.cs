using System.Runtime.Serialization;

namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// App Model.
    /// </summary>
    [DataContract]
    public class AppModel
    {
        /// <summary>
        /// the Name.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// the Url.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "url")]
        public string Url { get; set; }

        /// <summary>
        /// the Icon.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "icon", IsRequired = false)]
        public string Icon { get; set; }

        /// <summary>
        /// the IsInternal.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "isInternal", IsRequired = false)]
        public bool IsInternal { get; set; }
    }
}
