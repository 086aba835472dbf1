/*
 * Reads the links between MIME types and file extensions whose flags column has the Import flag
 * set, and wraps each row as FHIRMimeTypeXFileExtension.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.FHIR.Data
{
    internal sealed class FHIRMimeTypeXFileExtensionDataAccess
    {
        private readonly DatabaseContext _dbContext;
        /// <summary>
        /// Built once for the type; rows lacking the Import flag are filtered out by the query
        /// itself rather than after loading.
        /// </summary>
        private readonly static IQuery _getImportMimeTypeXFileExtensions = Select.From<fhirmimetypexfileext>()
            .Where.Column(fhirmimetypexfileext.Columns.FLAGS).HasFlagSet.ConstantValue(FHIRMimeTypeXFileExtensionFlag.Import)
            .EndQuery;
        public FHIRMimeTypeXFileExtensionDataAccess(string datasourcename)
        {
            _dbContext = new DatabaseContext(datasourcename);
        }

        public IEnumerable<FHIRMimeTypeXFileExtension> GetImportMimeTypeXFileExtensions()
        {
            // Wrapping is deferred until the result is enumerated.
            return _dbContext.Execute(_getImportMimeTypeXFileExtensions).Select(ado => new FHIRMimeTypeXFileExtension(ado.GetDataObject<fhirmimetypexfileext>()));
        }
    }
}
