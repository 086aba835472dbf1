/*
 * Loads the documents of one fixed document type, sorted by name, with document-query security
 * checks suspended, and defines a serializer that reduces each document to its id and name.
 */
using Meldanix.Types.Serialization;
using Meldanix.Types;


namespace Meldanix.Core.Unity.Services
{
    internal static class IconUtility
    {
        private const long DOCUMENTTYPEID_SYSICONS = 7;

        /// <summary>
        /// Returns a list of all *sys* items that can be used to represent a script 
        /// graphically.
        /// </summary>
        public static DocumentList GetIcons(Session session)
        {
            // The override stays active through both the query and the enumeration of its results,
            // and ends when this using block exits.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                DocumentQuery dq = new DocumentQuery(session);
                dq.ConsumeQuery = false;
                dq.AddDocumentType(DOCUMENTTYPEID_SYSICONS);
                dq.AddSortAttribute(DisplayItemAttribute.Name);
                DocumentList list = new DocumentList();
                using (DocumentResults results = dq.Execute())
                {
                    // The documents are copied into a separate list so the returned collection
                    // remains usable after the results object is disposed.
                    foreach (Document document in results) list.Add(document);
                }
                return list;
            }
        }

        /// <summary>
        /// Writes each document as two values under the keys "id" and "name".
        /// </summary>
        public static readonly ElementSerializer<Document> IconSerializer =
            ElementSerializerFactory.BuildSerializer<Document>()
                 .AddValue<long>("id", d => d.ID)
                 .AddValue<string>("name", d => d.Name)
                .CreateSerializer();
    }
}
