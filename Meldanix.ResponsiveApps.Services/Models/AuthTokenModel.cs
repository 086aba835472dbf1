using System.Runtime.Serialization;

namespace Meldanix.ResponsiveApps.Services.Models
{
    /// <summary>
    /// Authentication Token Model.
    /// </summary>
    [DataContract]
    public class AuthTokenModel
    {
        /// <summary>
        /// the Token.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "obidptok")]
        public string Obidptok { get; set; }

        /// <summary>
        /// the ExpirationTime.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "expirationTime")]
        public long ExpirationTime { get; set; }

        /// <summary>
        /// the UserName.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "username")]
        public string UserName { get; set; }
    }
}
