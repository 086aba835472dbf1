/*
 * Reads every row of the MIME type table from the named data source and wraps each one as
 * FHIRMimeType.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.FHIR.Data
{
    internal sealed class FHIRMimeTypeDataAccess
    {
        private readonly DatabaseContext _dbContext;

        private readonly static Meldanix.Data.StaticQuery.IQuery _getAllMimeTypes = Meldanix.Data.StaticQuery.Select
            .From<fhirmimetype>()
            .EndQuery;

        public FHIRMimeTypeDataAccess(string dataSourceName)
        {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        public IEnumerable<FHIRMimeType> GetMimeTypes()
        {
            // The Select projection is deferred, so each FHIRMimeType is created only as the
            // caller enumerates the result.
            return _dbContext.Execute(_getAllMimeTypes).Select(ado => new FHIRMimeType(ado.GetDataObject<fhirmimetype>()));
        }
    }
}
