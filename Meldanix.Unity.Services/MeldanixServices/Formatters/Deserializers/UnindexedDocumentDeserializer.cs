using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.ElementList to
    /// Meldanix.Unity.UnindexedDocument.
    /// </summary>
    internal class UnindexedDocumentDeserializer : IElementDeserializer<UnindexedDocument>
    {
        /// <summary>
        /// The application associated with this deserializer.
        /// </summary>
        private readonly Application _application;

        /// <summary>
        /// Constructs an Element to Unindexed Document deserializer instance
        /// with an app definition.
        /// </summary>
        /// <param name="app">The application to use with this instance.</param>
        public UnindexedDocumentDeserializer(Application app)
        {
            _application = app;
        }

        /// <summary>
        /// Convert a Meldanix.Types.ElementList to an enumeration of
        /// Meldanix.Unity.UnindexedDocument.
        /// </summary>
        /// <param name="elementList">
        /// List of (Meldanix.Types.Element) result items to be converted to Meldanix.Unity.UnindexedDocument.
        /// </param>
        /// <returns>An enumeration of Meldanix.Unity.UnindexedDocument.</returns>
        public IEnumerable<UnindexedDocument> DeserializeList(ElementList elementList)
        {
            var returnList = new List<UnindexedDocument>();
            foreach (Element unindexedDocument in elementList)
            {
                returnList.Add(Deserialize(unindexedDocument));
            }

            return returnList;
        }

        /// <summary>
        /// Convert a Meldanix.Types.Element to a
        /// Meldanix.Unity.UnindexedDocument.
        /// </summary>
        /// <param name="element">
        /// (Meldanix.Types.Element) result item to be converted to Meldanix.Unity.UnindexedDocument.
        /// </param>
        /// <returns>Meldanix.Unity.UnindexedDocument.</returns>
        public UnindexedDocument Deserialize(Element element)
        {
            // Absent fields default to 0, an empty name, DateTime.MinValue and the Active status.
            var document = new UnindexedDocument(_application);
            document.ID = element.GetID("ID", 0);
            document.Name = element.GetName("Name", "");
            document.DocumentDate = element.GetDateTime("DocumentDate", default(DateTime));
            document.DateStored = element.GetDateTime("DateStored", default(DateTime));
            document.DocumentTypeID = element.GetID("DocumentType", 0);
            document.Status = element.GetEnum("Status", DocumentStatus.Active);

            document.FileTypeID = element.GetID("FileTypeID", 0);
            document.CreatedByUserID = element.GetID("CreatedBy", 0);

            var keywordsList = element.GetProperty("KeywordRecords") as ElementList;
            // KeywordRecords is set only when the element carries that list, so otherwise it keeps
            // whatever value the constructor gave it.
            if(keywordsList != null)
            {
                var keywordDeserializer = new KeywordRecordDeserializer(_application);
                document.KeywordRecords = keywordDeserializer.DeserializeList(keywordsList);
            }

            return document;
        }
    }
}
