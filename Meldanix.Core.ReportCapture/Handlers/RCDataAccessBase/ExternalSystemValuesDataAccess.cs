using Meldanix.Core.ReportCapture.Handlers;  
using Meldanix.Data;  
using Meldanix.Data.StaticQuery;  
using FenteLor;  
using System.Linq;  
using Meldanix.Common;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase  
{  
    /// <summary>
    /// Reads the per-system name and value rows from the extsystemvalues table.
    /// </summary>
    class ExternalSystemValuesDataAccess  
    {  
        private readonly DatabaseContext _dbContext;  
  
        public ExternalSystemValuesDataAccess(Session session)  
        {  
            Guard.VerifyArgumentNotNull(session, "session");  
            // Each instance opens its own context on the session's data source.
            _dbContext = new DatabaseContext(session.DataSourceName);  
        }  
  
        /// <summary>  
        /// Gets the external system value with the given name for an external system.  
        /// </summary>  
        /// <param name="externalSystem"> The external system the value belongs to. </param>  
        /// <param name="externalSystemName"> The value name. </param>  
        /// <returns> The external system value, or null if none was found. </returns>  
        internal ExternalSystemValues GetExternalSystemKeywordName(ExternalSystem externalSystem, string externalSystemName)  
        {  
            // Matches on system ID and value name; the first row is used if several match, and
            // externalSystem must not be null.
            var esvs = from v in _dbContext.Execute(_getExternalSystemKeywordName, externalSystem.ID, externalSystemName)  
                       let o = v.GetDataObject<extsystemvalues>()  
                       select o;  
            var esv = esvs.FirstOrDefault();  
            return esv is null ? null : new ExternalSystemValues(esv);  
        }  
  
        internal ExternalSystemValues GetExternalSystemValueName(long externalSystemID, string value)  
        {  
            // The same lookup keyed by the stored value instead of the name; no match gives null.
            var esvs = from v in _dbContext.Execute(_getExternalSystemValueName, externalSystemID, value)  
                       let o = v.GetDataObject<extsystemvalues>()  
                       select o;  
            var esv = esvs.FirstOrDefault();  
            return esv is null ? null : new ExternalSystemValues(esv);  
        }  
  
        /// <summary>  
        /// Gets a list of external system values for a given external system.  
        /// </summary>  
        /// <param name="externalSystem">The external system.</param>  
        /// <returns>A list of external system values.</returns>  
        internal ExternalSystemValuesList GetExternalSystemValues(ExternalSystem externalSystem)  
        {  
            Guard.VerifyArgumentNotNull(externalSystem, "externalSystem");  
  
            // The query runs here and the list holds every row for the system, empty if none
            // exist.
            return new ExternalSystemValuesList(from v in _dbContext.Execute(_getExternalSystemKeywords, externalSystem.ID)  
                                                select new ExternalSystemValues(v.GetDataObject<extsystemvalues>()));  
        }  
  
        #region queries  
        /// <summary>  
        /// Caches the Select query to speed up execution.  
        /// </summary>  
        private static readonly IQuery _getExternalSystemKeywordName = Select.From<extsystemvalues>().Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value.And.Column(extsystemvalues.Columns.EXTSYSVALNAME).Equals.Value.EndQuery;  
  
        /// <summary>  
        /// Caches the Select query to speed up execution.  
        /// </summary>  
        private static readonly IQuery _getExternalSystemKeywords =  
            Select.From<extsystemvalues>().Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value.EndQuery;  
  
        /// <summary>  
        /// Caches the Select query to speed up execution.  
        /// </summary>  
        private static readonly IQuery _getExternalSystemValueName = Select.From<extsystemvalues>().Where.Column(extsystemvalues.Columns.EXTSYSTEMNUM).Equals.Value.And.Column(extsystemvalues.Columns.EXTSYSVALVALUE).Equals.Value.EndQuery;  
  
        #endregion  
    }  
}  
