namespace Meldanix.Unity.ApplicationEnabler
{
    using System;
    using System.Xml;
    using EventInterfaces.ApplicationEnabler;

    /// <summary>
    ///     Class used to transform UnityWorkView attributes.
    /// </summary>
    public class WorkViewTransformer
    {
        internal XmlDocument Xml { get; set; }

        /// <summary>
        ///     Gets the work view attribute value.
        /// </summary>
        /// <param name="dottedAddress">
        ///     The work view attribute dotted address.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the work view attribute.
        /// </returns>
        public string GetWorkViewAttributeValue(string dottedAddress)
        {
            var foundNode = FindNode(dottedAddress);
            if (foundNode == null)
            {
                return null;
            }

            return foundNode.Attributes["value"].Value;
        }

        /// <summary>
        ///     Sets the work view attribute value.
        /// </summary>
        /// <param name="dottedAddress">
        ///     The work view attribute dotted address.
        /// </param>
        /// <param name="value">
        ///     The value to set the work view attribute to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetWorkViewAttributeValue(string dottedAddress, string value)
        {
            var foundNode = FindNode(dottedAddress);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = value;

            return true;
        }

        private XmlNode FindNode(string dottedAddress)
        {
            // Null or empty addresses find nothing.
            if (string.IsNullOrEmpty(dottedAddress))
            {
                return null;
            }

            XmlNodeList workViewAttributeNode = Xml.SelectNodes("/SCRAPE/WORKVIEWATTRIBUTE");

            var formattedName = TransformerUtility.FormatWorkViewAttributeName(dottedAddress, Xml);
            if (formattedName == null)
            {
                return null;
            }

            foreach (XmlNode currentNode in workViewAttributeNode)
            {
                // Matches either the application and class prefixed name or the raw address
                // against the id attribute, so both forms are accepted.
                if (TransformerUtility.VerifyNode(currentNode) && (formattedName.Equals(currentNode.Attributes["name"].Value, StringComparison.CurrentCulture)
                                                                    || dottedAddress.Equals(currentNode.Attributes["id"].Value, StringComparison.CurrentCulture)))
                {
                    return currentNode;
                }
            }

            return null;
        }

        internal WorkViewTransformer(XmlDocument xml)
        {
            Xml = xml;
        }
    }
}
