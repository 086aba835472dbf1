namespace Meldanix.Unity.EventInterfaces.ApplicationEnabler
{
    using System;
    using System.Xml;

    /// <summary>
    ///     Class containing utility methods for the <see cref="XmlTransformer"/> class.
    /// </summary>
    internal static class TransformerUtility
    {
        /// <summary>
        ///     Format the keyword name with the position.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException"> <c>instancePosition</c> cannot be less than zero. </exception>
        /// <returns>
        ///     Correctly formatted keyword name.
        /// </returns>
        public static string FormatKeywordName(string keywordTypeName, int instancePosition)
        {
            // Negative positions throw, while zero means the unnumbered first instance.
            if (instancePosition < 0)
            {
                throw new ArgumentOutOfRangeException("instancePosition", "Instance position cannot be less than zero.");
            }

            // Only zero reaches this branch after the check above; it returns the bare name.
            if (instancePosition <= 0)
            {
                return keywordTypeName;
            }

            // Positions are zero-padded to two digits, e.g. "Amount" with 3 gives "Amount (03)";
            // 123 gives "Amount (123)".
            return string.Format("{0} ({1:00})", keywordTypeName, instancePosition);
        }

        /// <summary>
        ///     Format the name of a UnityForm Field with the form name.
        /// </summary>
        /// <param name="fieldName">
        ///     The field name.
        /// </param>
        /// <param name="xml">
        ///     The scrape xml.
        /// </param>
        /// <returns>
        ///     Correctly formatted UnityForm Field name.
        /// </returns>
        public static string FormatUnityFormFieldName(string fieldName, XmlDocument xml)
        {
            // Only the first DOCTYPE node with a name attribute is used; with none, null is
            // returned and callers treat the field as not found.
            XmlNodeList unityFormNode = xml.SelectNodes("/SCRAPE/DOCTYPE");

            foreach (XmlNode currentNode in unityFormNode)
            {
                if (currentNode.Attributes["name"] != null)
                {
                    // E.g. form "Intake" and field "Total" give "( Intake ) - Total".
                    return "( " + currentNode.Attributes["name"].Value + " ) - " + fieldName;
                }
            }

            return null;
        }

        /// <summary>
        ///     Format the name of a WorkView attribute with the Work View application and class names.
        /// </summary>
        /// <param name="attributeName">
        ///     The attribute name.
        /// </param>
        /// <param name="xml">
        ///     The scrape xml.
        /// </param>
        /// <returns>
        ///     Correctly formatted WorkView attribute name.
        /// </returns>
        public static string FormatWorkViewAttributeName(string attributeName, XmlDocument xml)
        {
            // Both the application and class attributes must be present on the same node;
            // otherwise null.
            XmlNodeList workViewNode = xml.SelectNodes("/SCRAPE/WORKVIEW");

            foreach (XmlNode currentNode in workViewNode)
            {
                if (currentNode.Attributes["WVApplicationName"] != null && currentNode.Attributes["WVClassName"] != null)
                {
                    // E.g. "App", "Cls" and "Attr" give "( App ) - ( Cls ) - Attr".
                    return "( " + currentNode.Attributes["WVApplicationName"].Value + " ) - ( " + currentNode.Attributes["WVClassName"].Value + " ) - " + attributeName;
                }
            }

            return null;
        }

        /// <summary>
        ///     Returns the shortest keyword name based on the keyword type's id.
        /// </summary>
        /// <param name="nodes">
        ///     The nodes.
        /// </param>
        /// <param name="id">
        ///     The id of the keyword type.
        /// </param>
        /// <returns>
        ///     The keyword name.
        /// </returns>
        public static string GetBaseKeywordName(XmlNodeList nodes, long id)
        {
            // Stays null when no node has the id, which callers use as "not found".
            string baseName = null;

            foreach (XmlNode currentNode in nodes)
            {
                if (currentNode.Attributes["id"] != null && currentNode.Attributes["name"] != null)
                {
                    long currentNodeId;
                    var correctId = TryConvert(currentNode.Attributes["id"].Value, out currentNodeId) && currentNodeId.Equals(id);
                    // Strict less-than keeps the first of several equally short names; the
                    // shortest is the unnumbered base, since numbered instances add " (NN)".
                    var nameLengthShorter = baseName == null || currentNode.Attributes["name"].Value.Length < baseName.Length;

                    if (correctId && nameLengthShorter)
                    {
                        baseName = currentNode.Attributes["name"].Value;
                    }
                }
            }

            return baseName;
        }

        /// <summary>
        ///     Determines whether this is the correct keyword.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <param name="name">
        ///     The name from the XML node.
        /// </param>
        /// <returns>
        ///     A <see cref="bool"/> value indicating whether this is the correct keyword or not.
        /// </returns>
        public static bool IsCorrectKeyword(string keywordTypeName, string name)
        {
            // this is different than SCRAPE in that it matches the all node with the correct position
            // where SCRAPE with all allows instance position less than or equal
            int keywordIndex = name.LastIndexOf("(", StringComparison.Ordinal);
            // A "(" at index 0 or none at all means no position suffix, so the whole name is
            // compared; an empty type name matches every such name.
            if (keywordIndex <= 0)
            {
                return name.Equals(keywordTypeName, StringComparison.CurrentCulture) || keywordTypeName.Length == 0;
            }

            // Cuts before the space ahead of "(", e.g. "Amount (02)" compares "Amount"; this
            // relies on the single space FormatKeywordName inserts.
            return name.Substring(0, (keywordIndex - 1)).Equals(keywordTypeName, StringComparison.CurrentCulture);
        }
        
        /// <summary>
        ///     Tries to convert an object into a <see cref="long"/> value.
        /// </summary>
        /// <param name="value">
        ///     An object implementing the <see cref="IConvertible"/> interface.
        /// </param>
        /// <param name="convertedValue">
        ///     The output value to contain the converted value.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was successfully converted from the object to a <see cref="long"/>.
        /// </returns>
        public static bool TryConvert(string value, out long convertedValue)
        {
            // The out value is long.MinValue on failure.
            convertedValue = long.MinValue;

            try
            {
                // Only FormatException is caught; overflow still throws, and a null string
                // converts to 0 and returns true.
                convertedValue = Convert.ToInt64(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        ///     Tries to convert an object into a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="value">
        ///     An object implementing the <see cref="IConvertible"/> interface.
        /// </param>
        /// <param name="convertedValue">
        ///     The output value to contain the converted value.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was successfully converted from the object to a <see cref="DateTime"/>.
        /// </returns>
        public static bool TryConvert(string value, out DateTime convertedValue)
        {
            convertedValue = DateTime.MinValue;

            try
            {
                // Parsing uses the current culture, so day and month order depends on the
                // machine's settings; null converts to DateTime.MinValue.
                convertedValue = Convert.ToDateTime(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        ///     Determines whether the form nodes have all the correct attributes.
        /// </summary>
        /// <param name="node">
        ///     The node.
        /// </param>
        /// <returns>
        ///     A <see cref="bool"/> value indicating whether this node is correct or not.
        /// </returns>
        public static bool VerifyFormNode(XmlNode node)
        {
            // Form nodes need no id, unlike VerifyNode, so UNITYFORMFIELD nodes are checked with
            // this one.
            return node.Attributes["name"] != null
                && node.Attributes["value"] != null;
        }

        /// <summary>
        ///     Determines whether the node has all the correct attributes.
        /// </summary>
        /// <param name="node">
        ///     The node.
        /// </param>
        /// <returns>
        ///     A <see cref="bool"/> value indicating whether this node is correct or not.
        /// </returns>
        public static bool VerifyNode(XmlNode node)
        {
            // Callers read these three attributes' values without null checks, so every node must
            // pass this first.
            return node.Attributes["id"] != null
                && node.Attributes["name"] != null
                && node.Attributes["value"] != null;
        }
    }
}
