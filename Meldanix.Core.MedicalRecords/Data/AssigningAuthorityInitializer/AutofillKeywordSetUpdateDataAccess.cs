/*
 * Fills the assigning authority keyword columns of one keyset's dranerel table, chunk by chunk
 * over keysetnum. Each IAssigningAuthorityMetaData pairs a primary keyword column with the column
 * to fill and a default value. UpdateTable writes all pairs in one UPDATE over a key range.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer
{
    internal class AutofillKeywordSetUpdateDataAccess : AssigningAuthorityInitializerDataAccess, IAssigningAuthorityInitializerDataAccess, IProcessingChunkDataAccessor
    {
        public AutofillKeywordSetUpdateDataAccess(Session session, Keyset keyset, IEnumerable<IAssigningAuthorityMetaData> metaDataList) : base(session.DataSourceName)
        {
            this.Session = session;
            this.Keyset = keyset;
            this.MetaDataList = metaDataList;
        }

        private Session Session { get; }

        private Keyset Keyset { get; }

        private IEnumerable<IAssigningAuthorityMetaData> MetaDataList { get; }

        /// <summary>
        /// Boundaries come from the table named by keysetdata.TableName followed by primaryID,
        /// chunked on keysetnum.
        /// </summary>
        public IList<long> GetIDRanges(long primaryID, long minID, long chunkSize)
        {
            string tableName = string.Format("{0}{1}", keysetdata.TableName, primaryID);
            return getIDRanges(tableName, keysetdata.Columns.KEYSETNUM, minID, chunkSize);
        }

        public long GetMaximumIDForTable()
        {
            // The keyset's data object serves as the table for the MAX(keysetnum) query, and the
            // operation is tagged with the keyset.
            KeysetData keysetData = this.Keyset.CreateKeysetData(this.Session);
            DataOperation dOp = NewDataOperation();
            dOp.Tag = this.Keyset;
            
            return getMaximumIDForTable(keysetData, keysetdata.Columns.KEYSETNUM, dOp);
        }

        /// <summary>
        /// Updates rows with keysetnum in (minimumID, maximumID], so consecutive boundaries never
        /// take the same row twice. Returns the count from ExecuteNonQuery.
        /// </summary>
        public long UpdateTable(long minimumID, long maximumID)
        {
            StringBuilder updateBuilder = new StringBuilder();
            updateBuilder.Append(string.Format("UPDATE dranerel.{0}{1} SET ", keysetdata.TableName, Keyset.ID));

            StringBuilder setBuilder = new StringBuilder();
            StringBuilder whereBuilder = new StringBuilder();

            var paramList = new List<ParameterInfo>();

            foreach (var metaData in this.MetaDataList)
            {
                // After the first pair, separators are added: a comma between SET items and OR
                // between WHERE tests.
                if (setBuilder.Length > 0)
                {
                    setBuilder.Append(", ");
                    whereBuilder.Append("OR ");
                }

                // The target becomes ' ' when the primary keyword is NULL, '' or ' '. Otherwise it
                // keeps its own value if that value is neither ' ' nor '', and falls back to the
                // default only when it is NULL or blank. E.g. primary 'X' with target NULL gives
                // the default, while primary ' ' gives ' '.
                setBuilder.Append(string.Format("ks{0} = COALESCE(", metaData.AssigningAuthorityKeywordTypeID));
                setBuilder.Append(string.Format("(CASE WHEN ks{0} IS NULL OR ks{1} = '' OR ks{2} = ' ' THEN ' ' ELSE NULL END), ",
                    metaData.PrimaryKeywordTypeID, metaData.PrimaryKeywordTypeID, metaData.PrimaryKeywordTypeID));
                setBuilder.Append(string.Format("NULLIF(NULLIF(ks{0}, ' '), ''), ?) ", metaData.AssigningAuthorityKeywordTypeID));

                // A row is touched only if at least one target column is '', ' ' or NULL.
                whereBuilder.Append(string.Format("ks{0} = '' OR ks{1} = ' ' OR ks{2} IS NULL ",
                    metaData.AssigningAuthorityKeywordTypeID, metaData.AssigningAuthorityKeywordTypeID, metaData.AssigningAuthorityKeywordTypeID));

                // One default per pair, added in loop order to match the ? in each SET item. The
                // two key bounds follow and match the WHERE.
                paramList.Add(new ParameterInfo(DataType.NonAnsiShortString, 100, metaData.DefaultAssigningAuthorityValue));
            }

            updateBuilder.Append(setBuilder);

            updateBuilder.Append("WHERE keysetnum > ? AND keysetnum <= ? AND (");
            updateBuilder.Append(whereBuilder);
            updateBuilder.Append(")");

            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minimumID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, maximumID));

            CompiledOperation stmt = new CompiledOperation(updateBuilder, paramList);

            return NewDataOperation().ExecuteNonQuery(stmt, new object[] { paramList });
        }

        DateTime IAssigningAuthorityInitializerDataAccess.GetDatabaseTime()
        {
            return base.GetDatabaseTime();
        }
    }
}
