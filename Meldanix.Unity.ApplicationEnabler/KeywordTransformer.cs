namespace Meldanix.Unity.ApplicationEnabler
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using EventInterfaces.ApplicationEnabler;

    /// <summary>
    ///     Class used to transform keywords.
    /// </summary>
    public class KeywordTransformer
    {
        internal XmlDocument Xml { get; set; }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(string keywordTypeName, int instancePosition)
        {
            // Position zero looks up the bare name; a negative position throws.
            var formattedName = TransformerUtility.FormatKeywordName(keywordTypeName, instancePosition);

            return GetKeywordValue(formattedName);
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(string keywordTypeName)
        {
            // Name matching is exact and culture-sensitive; only the first matching node is used.
            XmlNode foundNode = FindNodeByName(keywordTypeName);
            if (foundNode == null)
            {
                return null;
            }

            return foundNode.Attributes["value"].Value;
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordTypeId">
        ///     The keyword type id.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(long keywordTypeId)
        {
            XmlNode foundNode = FindNodeById(keywordTypeId);
            if (foundNode == null)
            {
                return null;
            }

            return foundNode.Attributes["value"].Value;
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordTypeId">
        ///     The keyword type id.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(long keywordTypeId, int instancePosition)
        {
            // The base name is the shortest name for that id, then numbered by position, so id
            // plus position resolve by name rather than by node order.
            var baseKeywordName = TransformerUtility.GetBaseKeywordName(Xml.SelectNodes("/SCRAPE/KEYWORD"), keywordTypeId);
            if (baseKeywordName == null)
            {
                return null;
            }

            var formattedName = TransformerUtility.FormatKeywordName(baseKeywordName, instancePosition);

            return GetKeywordValue(formattedName);
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordType">
        ///     The keyword type.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(KeywordType keywordType)
        {
            // Null keyword types return null here, unlike the Set overloads, which throw on null.
            if (keywordType == null)
            {
                return null;
            }

            return GetKeywordValue(keywordType.Name);
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordType">
        ///     The keyword type.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <returns>
        ///     A <see cref="string"/> representing the current value of the keyword.
        /// </returns>
        public string GetKeywordValue(KeywordType keywordType, int instancePosition)
        {
            if (keywordType == null)
            {
                return null;
            }

            return GetKeywordValue(keywordType.Name, instancePosition);
        }

        /// <summary>
        ///     Gets the keyword value.
        /// </summary>
        /// <param name="keywordTypeID">
        ///     The keyword type id.
        /// </param>
        /// <returns>
        ///     A <see cref="IList{T}"/> representing the current values of the keywords.
        /// </returns>
        public IList<string> GetKeywordValues(long keywordTypeID)
        {
            // Returns an empty list, never null, when nothing matches.
            IList<string> values = new List<string>();

            XmlNodeList nodeList = Xml.SelectNodes("/SCRAPE/KEYWORD");

            foreach (XmlNode currentNode in nodeList)
            {
                long id;
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out id) && id.Equals(keywordTypeID))
                {
                    values.Add(currentNode.Attributes["value"].Value);
                }
            }

            return values;
        }

        /// <summary>
        ///     Gets the keyword values.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <returns>
        ///     A <see cref="IList{T}"/> representing the current value of the keyword.
        /// </returns>
        public IList<string> GetKeywordValues(string keywordTypeName)
        {
            IList<string> values = new List<string>();

            XmlNodeList nodeList = Xml.SelectNodes("/SCRAPE/KEYWORD");

            foreach (XmlNode currentNode in nodeList)
            {
                // Unlike the id overload, this matches by name prefix, so all numbered instances
                // of the type are returned, and an empty name matches every unnumbered node.
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.IsCorrectKeyword(keywordTypeName, currentNode.Attributes["name"].Value))
                {
                    values.Add(currentNode.Attributes["value"].Value);
                }
            }

            return values;
        }

        /// <summary>
        ///     Gets the keyword values.
        /// </summary>
        /// <param name="keywordType">
        ///     The keyword type.
        /// </param>
        /// <returns>
        ///     A <see cref="IList{T}"/> representing the current value of the keyword.
        /// </returns>
        public IList<string> GetKeywordValues(KeywordType keywordType)
        {
            if (keywordType == null)
            {
                return null;
            }

            // Lookup goes by ID, not by name as the single-value KeywordType overload does.
            return GetKeywordValues(keywordType.ID);
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(string keywordTypeName, string keywordValue)
        {
            var foundNode = FindNodeByName(keywordTypeName);
            if (foundNode == null)
            {
                return false;
            }

            // Only the first node with the exact name is changed; duplicate nodes keep their old
            // values.
            foundNode.Attributes["value"].Value = keywordValue;

            return true;
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordTypeName">
        ///     The keyword type name.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(string keywordTypeName, int instancePosition, string keywordValue)
        {
            var formattedName = TransformerUtility.FormatKeywordName(keywordTypeName, instancePosition);

            return SetKeywordValue(formattedName, keywordValue);
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordTypeId">
        ///     The keyword type id.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(long keywordTypeId, string keywordValue)
        {
            XmlNode foundNode = FindNodeById(keywordTypeId);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = keywordValue;

            return true;
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordTypeId">
        ///     The keyword type id.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(long keywordTypeId, int instancePosition, string keywordValue)
        {
            var baseKeywordName = TransformerUtility.GetBaseKeywordName(Xml.SelectNodes("/SCRAPE/KEYWORD"), keywordTypeId);
            if (baseKeywordName == null)
            {
                return false;
            }

            var formattedName = TransformerUtility.FormatKeywordName(baseKeywordName, instancePosition);

            return SetKeywordValue(formattedName, keywordValue);
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordType">
        ///     The keyword type.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(KeywordType keywordType, string keywordValue)
        {
            // Null keyword types are not checked and throw on the Name access.
            return SetKeywordValue(keywordType.Name, keywordValue);
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keywordType">
        ///     The keyword type.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <param name="keywordValue">
        ///     The value to set the keyword to.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(KeywordType keywordType, int instancePosition, string keywordValue)
        {
            return SetKeywordValue(keywordType.Name, instancePosition, keywordValue);
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keyword">
        ///     The keyword.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(Keyword keyword)
        {
            // The value is converted with ToString, so its text form decides what is written.
            return SetKeywordValue(keyword.KeywordType, keyword.Value.ToString());
        }

        /// <summary>
        ///     Sets the keyword value.
        /// </summary>
        /// <param name="keyword">
        ///     The keyword.
        /// </param>
        /// <param name="instancePosition">
        ///     The keyword instance position.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetKeywordValue(Keyword keyword, int instancePosition)
        {
            return SetKeywordValue(keyword.KeywordType, instancePosition, keyword.Value.ToString());
        }

        private XmlNode FindNodeById(long keywordTypeId)
        {
            XmlNodeList keywordNodes = Xml.SelectNodes("/SCRAPE/KEYWORD");

            foreach (XmlNode currentNode in keywordNodes)
            {
                long keywordId;
                // Returns the first node whose id matches, which may be any instance of the type,
                // not necessarily the unnumbered one.
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out keywordId)
                    && keywordId.Equals(keywordTypeId))
                {
                    return currentNode;
                }
            }

            return null;
        }

        private XmlNode FindNodeByName(string keywordTypeName)
        {
            XmlNodeList keywordNodes = Xml.SelectNodes("/SCRAPE/KEYWORD");

            foreach (XmlNode currentNode in keywordNodes)
            {
                // A null name throws here, since Equals is called on it.
                if (TransformerUtility.VerifyNode(currentNode) && keywordTypeName.Equals(currentNode.Attributes["name"].Value, StringComparison.CurrentCulture))
                {
                    return currentNode;
                }
            }

            return null;
        }

        internal KeywordTransformer(XmlDocument xml)
        {
            Xml = xml;
        }
    }
}
