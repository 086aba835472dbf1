/*
 * Reads extsystemdef rows through a DatabaseContext, returning either every row or only the rows
 * whose FACILITYNUM equals a given ID. Instances come from the static Create overloads, which wrap
 * a data source name in a new DatabaseContext or reuse one that is passed in. Both queries are
 * static fields, built once and shared by every instance.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class ExtSystemDefContext : IExtSystemDefContext
    {
        private DatabaseContext _context;

        internal ExtSystemDefContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IExtSystemDefContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IExtSystemDefContext Create(DatabaseContext context)
        {
            return new ExtSystemDefContext(context);
        }

        private static IQuery _getAllExtSystemDef = Select
            .From<extsystemdef>().EndQuery;

        /// <summary>
        /// The single Value placeholder is filled by the argument passed to Execute, which here is
        /// facilityID.
        /// </summary>
        private static IQuery _getAllExtSystemDefByfacilityID = Select
            .From<extsystemdef>()
            .Where.Column(extsystemdef.Columns.FACILITYNUM).Equals.Value
            .EndQuery;

        public IEnumerable<extsystemdef> GetDefs()
        {
            // Each row is mapped to an extsystemdef only as the caller enumerates the sequence.
            return _context.Execute(_getAllExtSystemDef)
                .Select(x => x.GetDataObject<extsystemdef>());
        }

        public IEnumerable<extsystemdef> GetDefs(long facilityID)
        {
            return _context.Execute(_getAllExtSystemDefByfacilityID, facilityID)
                .Select(x => x.GetDataObject<extsystemdef>());
        }
    }
}
