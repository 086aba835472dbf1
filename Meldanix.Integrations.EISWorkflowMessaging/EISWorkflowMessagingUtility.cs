using Meldanix.Core;
using FenteLor;
using Meldanix.Types;
using System;
using System.IO;
using System.Xml;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Helpers shared by the message item channels for checking incoming XML.
    /// </summary>
    public static class EISWorkflowMessagingUtility
    {
        #region Public Methods

        /// <summary>
        /// Checks only that the document element's local name is one of the type's schema roots and
        /// that its namespace matches the target namespace; the body is not validated against the
        /// XSD.
        /// </summary>
        public static void ValidateXmlAgainstSchema(Session session, Stream xmlStream, EISMessageItemType msgItemType)
        {
            Guard.VerifyArgumentNotNull(xmlStream, "Xml Message Stream");
            bool schemaRootFound = false;
            bool schemaNamespaceMatches = false;

            // get xsd info for the type of schema to test against
            var eisMessageItemTypeXsdObj = msgItemType.GetXsdInfo(session);


            EISMessageItemTypeXsdInfo eisMessageItemTypeXsdInfo = new EISMessageItemTypeXsdInfo(eisMessageItemTypeXsdObj, msgItemType);
            // The stream may already have been read, so it is rewound before loading.
            xmlStream.Position = 0;  // want to read whole thing

            // Load xml document.
            XmlDocument xmlDoc = MessagingUtilities.LoadXmlDocumentFromStream(xmlStream, false);
            var element = xmlDoc.DocumentElement;

            // A document with no root element leaves both flags false and is rejected below.
            if (element != null)
            {
                // check that this object fits the criteria, root element in list of accepted schema root element 
                schemaRootFound = eisMessageItemTypeXsdInfo.IsSchemaRoot(element.LocalName);
                // A null target namespace is treated as empty, so a schema with no namespace only
                // accepts root elements with no namespace; the comparison ignores case.
                schemaNamespaceMatches = string.Equals(element.NamespaceURI,
                    eisMessageItemTypeXsdInfo.TargetNamespace ?? String.Empty, StringComparison.InvariantCultureIgnoreCase);
            }

            if (!schemaRootFound || !schemaNamespaceMatches)
                throw new Exception(string.Format(@"The xml message does not conform to the schema of message item type '{0}'.", msgItemType.Name));
        }

        #endregion
    }
}
