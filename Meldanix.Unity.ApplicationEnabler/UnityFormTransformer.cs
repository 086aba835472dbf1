namespace Meldanix.Unity.ApplicationEnabler
{
    using System;
    using System.Xml;
    using UnityForm;
    using EventInterfaces.ApplicationEnabler;

    /// <summary>
    ///     Class used to transform new UnityForm fields.
    /// </summary>
    public class UnityFormTransformer
    {
        internal XmlDocument Xml { get; set; }

        /// <summary>
        ///     Gets the UnityForm field value.
        /// </summary>
        /// <param name="fieldName">
        ///     The UnityForm field name.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the UnityForm field value.
        /// </returns>
        public string GetFieldValue(string fieldName)
        {
            // Field names are prefixed with the form name before matching, so callers pass the
            // bare field name.
            var foundNode = FindNode(fieldName);
            if (foundNode == null)
            {
                return null;
            }

            return foundNode.Attributes["value"].Value;
        }

        /// <summary>
        ///     Gets the UnityForm field value.
        /// </summary>
        /// <param name="field">
        ///     The unity form field.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the UnityForm field value.
        /// </returns>
        public string GetFieldValue(ValueField field)
        {
            // A null field throws here; no null check is made.
            XmlNode foundNode = FindNode(field.Name);
            if (foundNode == null)
            {
                return null;
            }

            return foundNode.Attributes["value"].Value;
        }

        /// <summary>
        ///     Sets the UnityForm field value.
        /// </summary>
        /// <param name="fieldDefinitionName">
        ///     The UnityForm field definition name.
        /// </param>
        /// <param name="value">
        ///     The value to set the UnityForm field to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetFieldValue(string fieldDefinitionName, string value)
        {
            var foundNode = FindNode(fieldDefinitionName);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = value;

            return true;
        }

        /// <summary>
        ///     Sets the UnityForm field definition value.
        /// </summary>
        /// <param name="fieldDefinition">
        ///     The UnityForm field definition.
        /// </param>
        /// <param name="value">
        ///     The value to set the UnityForm field to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetFieldValue(ValueFieldDefinition fieldDefinition, string value)
        {
            XmlNode foundNode = FindNode(fieldDefinition.Name);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = value;

            return true;
        }

        private XmlNode FindNode(string fieldName)
        {
            XmlNodeList unityFormNode = Xml.SelectNodes("/SCRAPE/UNITYFORMFIELD");

            // Without a named DOCTYPE node no field can match, so null is returned.
            var formattedName = TransformerUtility.FormatUnityFormFieldName(fieldName, Xml);
            if (formattedName == null)
            {
                return null;
            }

            foreach (XmlNode currentNode in unityFormNode)
            {
                // Form nodes are checked with VerifyFormNode, as they need no id attribute.
                if (TransformerUtility.VerifyFormNode(currentNode) && formattedName.Equals(currentNode.Attributes["name"].Value, StringComparison.CurrentCulture))
                {
                    return currentNode;
                }
            }

            return null;
        }

        internal UnityFormTransformer(XmlDocument xml)
        {
            Xml = xml;
        }
    }
}
