using System;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Provides utility methods for dealing with Icons stored in the system.
    /// </summary>
    public static class IconUtility
    {
        private const Int64 DOCUMENTTYPEID_SYSICONS = 7;

        /// <summary>
        /// Gets the icons.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>documents representing the Icons</returns>
        public static DocumentList GetIcons(Session session)
        {
            // Security checks are overridden while the query runs, so every icon document is
            // returned whatever the user's rights. The overrides end when the method returns.
            using (session.Security.OverrideKeywordSecurityChecks())
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                DocumentQuery dq = new DocumentQuery(session);
                // ConsumeQuery is turned off before Execute runs.
                dq.ConsumeQuery = false;

                dq.AddDocumentType(DOCUMENTTYPEID_SYSICONS);
                dq.AddSortAttribute(DisplayItemAttribute.Name);

                var icons = new DocumentList();

                using (var dr = dq.Execute())
                {
                    foreach (Document di in dr)
                    {
                        icons.Add(di);
                    }
                }

                return icons;
            }
        }

        /// <summary>The Default serializer for Briefcase icon objects.</summary>
        public static readonly ElementSerializer<Document> IconSerializer = ElementSerializerFactory.BuildSerializer<Document>()
            .AddValue("id", d => d.ID)
            .AddValue("name", d => d.Name)
            .CreateSerializer();
    }
}
