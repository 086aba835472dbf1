/*
 * Looks up admit types and a chart keyword mapping through a database context opened on the
 * session's data source. Each method runs one of the static queries, which are built once and
 * shared by every instance, maps rows to admittype or chartmetadata objects, and returns the first
 * match wrapped in MedicalAdmitType, or null or 0 when no row matches.
 */
using Meldanix.Core.ReportCapture.Handlers;  
using System.Collections.Generic;  
using Meldanix.Data;  
using Meldanix.Data.StaticQuery;  
using FenteLor;  
using System.Linq;  
using Meldanix.Common;  
using Meldanix.Common.Core.Healthcare;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase  
{  
    class MedicalAdmitTypeDataAccess  
    {  
        private readonly DatabaseContext _dbContext;  
  
        public MedicalAdmitTypeDataAccess(Session session)  
        {  
            Guard.VerifyArgumentNotNull(session, "session");  
            _dbContext = new DatabaseContext(session.DataSourceName);  
        }  
  
        /// <summary>  
        /// The GetAdmitType method returns a MedicalAdmitType object that matches the provided parameter.  
        /// </summary>  
        /// <param name="name">The name of the admit type object to be returned.</param>  
        /// <returns>A MedicalAdmitType object or null.</returns>  
        internal MedicalAdmitType GetAdmitType(string name)  
        {  
            // Null, empty or whitespace-only names return null without touching the database.
            if (string.IsNullOrWhiteSpace(name))  
            {  
                return null;  
            }  
  
            // The name is passed twice because the query has two value slots, one per column; "X"
            // matches a row whose display name or HL7 name equals "X", and only the first such row
            // is used.
            var admitTypes = from r in _dbContext.Execute(_getAdmitTypeByName, name, name)  
                             let o = r.GetDataObject<admittype>()  
                             select o;  
            var admitType = admitTypes.FirstOrDefault();  
  
            return admitType is null ? null : new MedicalAdmitType(admitType);  
        }  
  
        /// <summary>
        /// An ID with no matching row yields null.
        /// </summary>
        internal MedicalAdmitType GetAdmitType(long id)  
        {  
            var admitTypes = from r in _dbContext.Execute(_getAdmitTypeByID, id)  
                             let o = r.GetDataObject<admittype>()  
                             select o;  
            var admitType = admitTypes.FirstOrDefault();  
  
            return admitType is null ? null : new MedicalAdmitType(admitType);  
        }  
  
        internal long GetKeywordTypeIDFromChartMappings(ChartMetaDataType fieldNum)  
        {  
            // The enum is cast to int so it can be compared with the FIELDNUM column.
            var chartmetas = from r in _dbContext.Execute(_getChartKeywordMapping, (int)fieldNum)  
                             let o = r.GetDataObject<chartmetadata>()  
                             select o;  
            var chartmeta = chartmetas.FirstOrDefault();  
            // With no mapping row the result is 0, the same value a stored key type of 0 would
            // give.
            return chartmeta == null ? 0 : chartmeta.keytypenum;  
        }  
  
        internal List<MedicalAdmitType> GetAllAdmitTypes()  
        {  
            // Every admittype row is wrapped; an empty table gives an empty list rather than null.
            return new List<MedicalAdmitType>(from at in _dbContext.Execute(_getAllAdmitTypes)  
                                              let o = at.GetDataObject<admittype>()  
                                              select new MedicalAdmitType(o));  
        }  
  
        #region Queries  
  
        private static readonly IQuery _getAllAdmitTypes = Select.From<admittype>().EndQuery;  
  
        /// <summary>
        /// The two value slots are bound in order, name first, then HL7 name.
        /// </summary>
        private static readonly IQuery _getAdmitTypeByName =  
            Select.From<admittype>().Where.Column(admittype.Columns.ADMITTYPENAME).Equals.Value.Or.  
                Column(admittype.Columns.ADMITTYPENAMEHL7).Equals.Value.EndQuery;  
        private static readonly IQuery _getAdmitTypeByID = Select.From<admittype>().Where.Column(admittype.Columns.ADMITTYPENUM).Equals.Value.EndQuery;  
        private static readonly IQuery _getChartKeywordMapping = Select.From<chartmetadata>().Where.Column(chartmetadata.Columns.FIELDNUM).Equals.Value.EndQuery;  
  
        #endregion  
    }  
}  
