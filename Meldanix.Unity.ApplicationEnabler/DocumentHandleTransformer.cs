namespace Meldanix.Unity.ApplicationEnabler
{
    using System;
    using System.Xml;
    using EventInterfaces.ApplicationEnabler;

    /// <summary>
    ///     Class used to transform DocumentHandleFrom or DocumentHandleTo fields.
    /// </summary>
    public class DocumentHandleTransformer
    {
        internal XmlDocument Xml { get; set; }
        /// <summary>
        ///     Gets the document handle from field.
        /// </summary>
        /// <returns>
        ///     A nullable type of <see cref="long"/> representing the document handle from field.
        /// </returns>
        public long? GetDocumentHandleFrom()
        {
            long value;
            // Id -6 marks the 'from' handle among KEYWORD_EX nodes; -7 marks the 'to' handle.
            var handleNode = FindNode(-6L);
            // Returns null both when the node is missing and when its value is not a number.
            if (handleNode != null && TransformerUtility.TryConvert(handleNode.Attributes["value"].Value, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        ///     Gets the document handle to field.
        /// </summary>
        /// <returns>
        ///     A nullable type of <see cref="long"/> representing the document handle to field.
        /// </returns>
        public long? GetDocumentHandleTo()
        {
            long value;
            var handleNode = FindNode(-7L);
            if (handleNode != null && TransformerUtility.TryConvert(handleNode.Attributes["value"].Value, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        ///     Sets the document handle from.
        /// </summary>
        /// <param name="documentHandle">
        ///     The document handle of the 'from' document.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetDocumentHandleFrom(long documentHandle)
        {
            // Negative handles are refused without touching the XML.
            if (documentHandle < 0)
            {
                return false;
            }

            var handleNode = FindNode(-6L);
            if (handleNode == null)
            {
                return false;
            }

            // Written with the current culture's number format.
            handleNode.Attributes["value"].Value = documentHandle.ToString();

            return true;
        }

        /// <summary>
        ///     Sets the document handle to.
        /// </summary>
        /// <param name="documentHandle">
        ///     The document handle of the 'to' document.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetDocumentHandleTo(long documentHandle)
        {
            if (documentHandle < 0)
            {
                return false;
            }

            var handleNode = FindNode(-7L);
            if (handleNode == null)
            {
                return false;
            }

            handleNode.Attributes["value"].Value = documentHandle.ToString();

            return true;
        }

        private XmlNode FindNode(long handleId)
        {
            // Only the first KEYWORD_EX node with a matching id is returned.
            XmlNodeList extendedKeywordNodes = Xml.SelectNodes("/SCRAPE/KEYWORD_EX");

            foreach (XmlNode currentNode in extendedKeywordNodes)
            {
                long keywordId;
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out keywordId)
                    && keywordId.Equals(handleId))
                {
                    return currentNode;
                }
            }

            return null;
        }

        internal DocumentHandleTransformer(XmlDocument xml)
        {
            Xml = xml;
        }
    }
}
