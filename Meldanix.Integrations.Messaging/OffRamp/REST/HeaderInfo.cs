using System.Xml.Serialization;
using Meldanix.Localization;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// A bucket of data to hold http header details
    /// </summary>
    [XmlType("hd")]
    public class HeaderInfo
    {
        /// <summary>
        /// HeaderInfo default constructor
        /// </summary>
        public HeaderInfo()
        {

        }

        /// <summary>
        /// HeaderInfo constructor taking HeaderType 
        /// </summary>
        /// <param name="type"></param>
        public HeaderInfo(HeaderType type)
        {
            // The other fields stay at their defaults: ConstantValue as the source and not
            // required.
            HeaderType = type;
        }

        /// <summary>
        /// Whether this header is incoming or outgoing
        /// </summary>
        [XmlAttribute("type")]
        public HeaderType HeaderType { get; set; }

        /// <summary>
        /// Name of the http header
        /// </summary>
        [XmlAttribute("name")]
        public string HeaderName { get; set; }

        /// <summary>
        /// Is this a required header
        /// </summary>
        [XmlAttribute("isReqd")]
        public bool IsRequired { get; set; }
        
        /// <summary>
        /// Whether the value will be a constant or a property
        /// </summary>
        [XmlAttribute("source")]
        public HeaderSource Source { get; set; }

        /// <summary>
        /// Value of the header
        /// </summary>
        [XmlAttribute("value")]
        public string HeaderValue { get; set; }

        /// <summary>
        /// Convert the enumeration to a string representation
        /// </summary>
        [XmlIgnore]
        public string ValueSourceAsString
        {
            get
            {
                // Any source other than Property displays as a constant.
                if (Source == HeaderSource.Property)
                {
                    return Strings.GetString("STR_RC_PROPERTY");
                }
                else
                {
                    return Strings.GetString("STR_OS_CONSTANT");
                }
            }
        }

        /// <summary>
        /// For use in display in the grid
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // Example: a required header "X-Id" displays as "X-Id (Required)", with the suffix
                // taken from the localized strings.
                string dispName = HeaderName;
                if (this.IsRequired)
                {
                    dispName = HeaderName + " (" + Strings.GetString("STR_OS_REQUIRED") + ")"; 
                }

                return dispName;
            }
        }
    }
}
