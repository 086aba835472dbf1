using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
    /// <summary>
    /// The <see cref="Certificate"/> class provides the User with the options
    /// needed to specify the desired Certificate which is to be used within
    /// the STS configuration.  Defines the characteristics desired for the
    /// chosen Certificate.
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// The Certificate Store Location
        /// </summary>
        public StoreLocation StoreLocation
        {
            get;
            set;
        }

        /// <summary>
        /// The Certificate Store Name
        /// </summary>
        public StoreName StoreName
        {
            get;
            set;
        }

        /// <summary>
        /// The Certificate Find Type
        /// </summary>
        public X509FindType FindType
        {
            get;
            set;
        }

        /// <summary>
        /// The Certificate Find Value
        /// </summary>
        public string FindValue
        {
            get;
            set;
        }

        /// <summary>
        /// A Specific User Desc for this Certificate
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor for the <see cref="Certificate"/> class.
        /// </summary>
        public Certificate()
        {
            // Defaults hold whenever the XML leaves an attribute out or gives a value that does
            // not parse.
            StoreLocation = StoreLocation.CurrentUser;
            StoreName = StoreName.TrustedPeople;
            FindType = X509FindType.FindByThumbprint;
            // Left empty rather than null, so callers can read lengths without a null check.
            FindValue = string.Empty;
            // Left empty rather than null, so ToString can read Length without a null check.
            Description = string.Empty;
        }

        /// <summary>
        /// Returns the <see cref="Description"/> property.  If the
        /// <see cref="Description"/> property is empty, a blank placeholder is returned.
        /// </summary>
        public override string ToString()
        {
            // A null Description would throw here, and a description set to empty text shows the
            // placeholder.
            if (Description.Length > 0)
                return Description;
            else
                return $"<{Localize.GetString("STR_RC_BLANK")}>";
        }

        /// <summary>
        /// Update the class with values from an XmlNode
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXML(XmlNode node)
        {
            // Throws NullReferenceException if node has no attribute collection, as a non-element
            // node does.
            XmlNode sl = node.Attributes.GetNamedItem("storeLocation");
            if (sl != null)
            {
                // The parse is case sensitive, and a name that fails keeps the current value; a
                // numeric string parses even when it names no member.
                if (Enum.TryParse(sl.Value, out StoreLocation storeLocation))
                    StoreLocation = storeLocation;
            }

            XmlNode sn = node.Attributes.GetNamedItem("storeName");
            if (sn != null)
            {
                // The same rules apply here: a failed parse keeps the old value.
                if (Enum.TryParse(sn.Value, out StoreName storeName))
                    StoreName = storeName;
            }

            XmlNode ft = node.Attributes.GetNamedItem("findType");
            if (ft != null)
            {
                // An unknown find type is ignored rather than raising an error.
                if (Enum.TryParse(ft.Value, out X509FindType findType))
                    FindType = findType;
            }

            XmlNode fv = node.Attributes.GetNamedItem("findValue");
            if (fv != null)
            {
                // Copied as it is, with no trimming, so whitespace around the value is kept.
                FindValue = fv.Value;
            }

            XmlNode d = node.Attributes.GetNamedItem("description");
            if (d != null)
            {
                // An empty attribute value makes ToString fall back to the placeholder.
                Description = d.Value;
            }
        }
    }
}
