using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class TopazSignatureContext : ITopazSignatureContext
    {
        private Meldanix.Data.DatabaseContext _context;

        internal TopazSignatureContext(Meldanix.Data.DatabaseContext context)
        {
            _context = context;
        }
        
        /// <summary>
        /// Builds a new database context for each call from the data source name.
        /// </summary>
        public static ITopazSignatureContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ITopazSignatureContext Create(Meldanix.Data.DatabaseContext context)
        {
            return new TopazSignatureContext(context);
        }

        private static IQuery _getSignatureLocationsBySigLocationNum =
            Select.From<siglocations>()
            .Where.Column(siglocations.Columns.SIGLOCATIONNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// A definition is tied to both the item type and its revision, so a new revision needs its
        /// own rows.
        /// </summary>
        private static IQuery _getSignatureDefinitionByDocTypeAndDTRevision =
            Select.From<sigdefinition>()
            .Where.Column(sigdefinition.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(sigdefinition.Columns.ITREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// gets signature definition  by docTypeID and docTypeRevisionID
        /// </summary>
        /// <param name="docTypeID">document type ID on the Item that is being signed</param>
        /// <param name="docTypeRevisionID">the document type revision number of the Item that is being signed</param>
        /// <returns>IEnumerable<sigdefinition></returns>
        public IEnumerable<sigdefinition> GetSignatureDefinitionByDocTypeAndDTRevision(long docTypeID, long docTypeRevisionID)
        {
            // Can return several definitions, or none when the type revision has no signatures
            // defined.
            return _context.Execute(_getSignatureDefinitionByDocTypeAndDTRevision, docTypeID, docTypeRevisionID).Select(x => x.GetDataObject<sigdefinition>());
        }

        /// <summary>
        /// gets signature locations by siglocationnum
        /// </summary>
        /// <param name="sigLocationNum">siglocation number of the signature location</param>
        /// <returns>IEnumerable<siglocations></returns>
        public IEnumerable<siglocations> GetSignatureLocationsBySigLocationNum(long sigLocationNum)
        {
            // Returns a sequence even though it filters on one location number, so callers should
            // handle zero or several rows.
            return _context.Execute(_getSignatureLocationsBySigLocationNum, sigLocationNum).Select(x => x.GetDataObject<siglocations>());
        }
    }
}
