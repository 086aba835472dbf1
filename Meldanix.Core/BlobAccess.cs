using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// Class for dealing with blobs
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static class BlobAccess<T> where T : DataObject, new()
    {
        /// <summary>
        /// Upper bound on one stored text row, also used as the VarChar parameter size on insert.
        /// </summary>
        private const int MAX_BASE64_SIZE = 32768;
        /// <summary>
        /// 24576 raw bytes encode to exactly 32768 Base64 characters (24576 / 3 * 4), so a full
        /// chunk fills one row with no padding.
        /// </summary>
        private const int MAX_BYTE_SIZE = 32768 - 8192;
        /// <summary>
        /// Passing 0 as the blob number asks insertBlob to generate a new key, so 0 can never name
        /// a stored blob.
        /// </summary>
        private const long CREATE_NEW_BLOB = 0;

        /// <summary>
        /// Read blob from server.
        /// </summary>
        /// <param name="dataSourceName"> datasource name </param>
        /// <param name="blobNum"> blob id to look for </param>
        /// <returns> Returns blob as memory stream. </returns>
        public static Stream ReadBlob(string dataSourceName, long blobNum)
        {
            BlobDataAccess<T> access = new BlobDataAccess<T>(dataSourceName);

            // Rows arrive ordered by seqnum, so decoding them one by one in order rebuilds the
            // original bytes.
            PagedMemoryStream memStreamToReturn = new PagedMemoryStream();
            using (IDataReader reader = access.GetBlobData(blobNum))
            {
                while (reader.Read())
                {
                    // Each row is decoded on its own; this relies on every row being a complete
                    // Base64 string, which the 24576-byte chunking guarantees.
                    byte[] blobBytes = Convert.FromBase64String(reader.GetString(reader.GetOrdinal("obblobdata")));
                    memStreamToReturn.Write(blobBytes, 0, blobBytes.Length);
                }
            }
            // Rewound so the caller reads from the start; an unknown blob number yields an empty
            // stream, not an error.
            memStreamToReturn.Seek(0, SeekOrigin.Begin);
            return memStreamToReturn;
        }

        /// <summary>
        /// Gets all the blob numbers for the table type.
        /// </summary>
        /// <param name="dataSourceName"> datasource name </param>
        /// <returns> Returns the blob numbers. </returns>
        public static IEnumerable<long> GetAllBlobNums(string dataSourceName)
        {
            BlobDataAccess<T> access = new BlobDataAccess<T>(dataSourceName);
            return access.GetAllBlobNums();
        }

        /// <summary>
        /// This takes the existing blob and replaces it with the content within the given memory stream
        /// </summary>
        /// <param name="dataSourceName"> datasource name </param>
        /// <param name="stream"> Stream to be put into data source</param>
        /// <param name="blobNum"> Blob ID </param>
        public static void UpdateBlob(string dataSourceName, Stream stream, long blobNum)
        {
            //First, delete existing.
            DeleteBlob(dataSourceName, blobNum);
            // Insert specified blob.
            BlobAccess<T>.insertBlob(dataSourceName, stream, blobNum);
        }

        /// <summary>
        /// Inserts the blob.
        /// </summary>
        /// <param name="dataSourceName"> datasource name </param>
        /// <param name="stream"> User-specified file to be put into data source</param>
        /// <returns> The file's ID </returns>
        public static long InsertBlob(string dataSourceName, Stream stream)
        {
            return BlobAccess<T>.insertBlob(dataSourceName, stream, CREATE_NEW_BLOB);
        }

        /// <summary>
        /// Delete the blob numbered blobNum.
        /// </summary>
        /// <param name="dataSourceName"> datasource name </param>
        /// <param name="blobNum"> Blob ID </param>
        public static void DeleteBlob(string dataSourceName, long blobNum)
        {
            BlobDataAccess<T> access = new BlobDataAccess<T>(dataSourceName);
            access.DeleteBlobData(blobNum);
        }

        /// <summary>
        /// Read blob from transaction scope.
        /// </summary>
        /// <param name="scope"> transaction scope </param>
        /// <param name="blobNum"> blob id to look for </param>
        /// <returns> Returns blob as memory stream. </returns>
        public static Stream ReadBlob(TransactionScope scope, long blobNum)
        {
            BlobDataAccess<T> access = new BlobDataAccess<T>(scope);

            PagedMemoryStream memStreamToReturn = new PagedMemoryStream();
            using (IDataReader reader = access.GetBlobData(blobNum))
            {
                while (reader.Read())
                {
                    byte[] blobBytes = Convert.FromBase64String(reader.GetString(reader.GetOrdinal("obblobdata")));
                    memStreamToReturn.Write(blobBytes, 0, blobBytes.Length);
                }
            }
            memStreamToReturn.Seek(0, System.IO.SeekOrigin.Begin);
            return memStreamToReturn;
        }

        /// <summary>
        /// This takes the existing blob and replaces it with the content within the given memory stream
        /// </summary>
        /// <param name="scope">transaction scope</param>
        /// <param name="stream"> Stream to be put into data source</param>
        /// <param name="blobNum"> Blob ID </param>
        public static void UpdateBlob(TransactionScope scope, Stream stream, long blobNum)
        {
            // First, delete existing.
            BlobAccess<T>.DeleteBlob(scope, blobNum);
            // Insert specified blob.
            BlobAccess<T>.insertBlob(scope, stream, blobNum);
        }

        /// <summary>
        /// Inserts the blob.
        /// </summary>
        /// <param name="scope"> transaction scope </param>
        /// <param name="stream"> User-specified file to be put into data source</param>
        /// <returns> The file's ID </returns>
        public static long InsertBlob(TransactionScope scope, Stream stream)
        {
            return BlobAccess<T>.insertBlob(scope, stream, CREATE_NEW_BLOB);
        }

        /// <summary>
        /// Delete the blob numbered blobNum.
        /// </summary>
        /// <param name="scope"> transaction scope </param>
        /// <param name="blobNum"> Blob ID </param>
        public static void DeleteBlob(TransactionScope scope, long blobNum)
        {
            BlobDataAccess<T> access = new BlobDataAccess<T>(scope);
            access.DeleteBlobData(blobNum);
        }

        private static string[] getBase64Strings(Stream stream)
        {
            // Estimates the encoded length, e.g. 100 bytes gives 133, rounded up below to 136.
            long length = (long)(stream.Length * (4.0 / 3.0)); // size of the file in bytes after converting to Base64
            long mod = length % 4; // Base64 text-encoded stream is always a multiple of 4 bytes in length...
            if (mod != 0) length += (4 - mod); // ...so if it isn't a multiple of 4 then add in enough to round it up
            // Rows needed for the encoded text, e.g. 50000 bytes gives 66668 characters, rounded
            // to 66668, so 3 rows.
            long numRecords = length / MAX_BASE64_SIZE;
            if ((length % MAX_BASE64_SIZE) != 0) numRecords++;

            int index = 0;
            byte[] buf = new byte[MAX_BYTE_SIZE];
            string[] ret = new string[numRecords];
            // The cast limits streams to int range; the loop reads Length bytes starting from the
            // current position.
            int streamLength = (int)stream.Length;

            while (streamLength > 0)
            {
                int numRead = 0;
                // The final short chunk gets an exact-size buffer, because the whole buffer is
                // encoded and a full-size one would append stale bytes.
                if (streamLength < MAX_BYTE_SIZE)
                {
                    buf = new byte[streamLength];
                }
                while (numRead < buf.Length)
                {
                    int n = stream.Read(buf, numRead, buf.Length - numRead);
                    if (n == 0) throw new EndOfStreamException("Stream ended before its reported length");
                    numRead += n;
                }

                // Reads repeat until the buffer is full, so every chunk but the last is exactly
                // MAX_BYTE_SIZE bytes.
                streamLength -= numRead;
                ret[index++] = Convert.ToBase64String(buf);
            }
            return ret;
        }

        private static long insertBlob(string dataSourceName, Stream stream, long blobNum)
        {
            // Reading starts at the current position while sizing uses Length, so a non-zero start
            // would miscount; it is rejected up front.
            if (stream.Position > 0)
            {
                throw new InvalidDataException("Stream position must be at the beginning");
            }
            BlobDataAccess<T> access = new BlobDataAccess<T>(dataSourceName);

            int counter = 0;
            string[] strings = getBase64Strings(stream);
            // The key is generated only after encoding succeeds, so a failed read does not use up
            // a key.
            if (blobNum == CREATE_NEW_BLOB) blobNum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Blob);
            foreach (string data in strings)
            {
                // Sequence numbers start at 1 and follow chunk order; ReadBlob's ORDER BY seqnum
                // depends on this.
                access.CreateInsertStatement(blobNum, ++counter, data);
            }
            // All rows go in one transaction, so a failure leaves no partial blob from this call.
            access.ExecuteInsertStatements();
            return blobNum;
        }

        private static long insertBlob(TransactionScope scope, Stream stream, long blobNum)
        {
            if (stream.Position > 0)
            {
                throw new InvalidDataException("Stream position must be at the beginning");
            }

            BlobDataAccess<T> access = new BlobDataAccess<T>(scope);

            int counter = 0;
            string[] strings = getBase64Strings(stream);
            if (blobNum == CREATE_NEW_BLOB) blobNum = KeyGenerator.GenerateLegacyKey(scope.DataSourceName, LegacyKeys.Blob);
            foreach (string data in strings)
            {
                access.CreateInsertStatement(blobNum, ++counter, data);
            }

            access.ExecuteInsertStatements();

            return blobNum;
        }

        private sealed class BlobDataAccess<TObj> : DataAccessBase where TObj : DataObject, new()
        {
            #region Constructor

            private readonly string _insertStmt;
            private readonly string _selectStmt;
            private readonly string _tablename;

            internal BlobDataAccess(string dataSourceName)
                : base(dataSourceName)
            {
                // A throwaway instance is only used to resolve the table definition for TObj.
                TObj dummy = new TObj();
                // Positional check: the first three columns must be obblobnum, seqnum and
                // obblobdata in that order, or construction throws.
                checkTableStructure(dummy);
                _tablename = Meldanix.Data.TableDefinitionManager.GetTableDefinition<TObj>(dummy, false).TableName;

                // The table name comes from the schema definition, not from callers, before it is
                // concatenated into SQL.
                _insertStmt = "INSERT INTO dranerel." + _tablename + " (obblobnum, seqnum, obblobdata) VALUES (?, ?, ?)";
                _selectStmt = "SELECT obblobdata FROM dranerel." + _tablename + " WHERE obblobnum = ? ORDER BY seqnum ASC";
            }

            internal BlobDataAccess(TransactionScope scope)
                : base(scope)
            {
                TObj dummy = new TObj();
                checkTableStructure(dummy);
                _tablename = Meldanix.Data.TableDefinitionManager.GetTableDefinition<TObj>(dummy, false).TableName;

                _insertStmt = "INSERT INTO dranerel." + _tablename + " (obblobnum, seqnum, obblobdata) VALUES (?, ?, ?)";
                _selectStmt = "SELECT obblobdata FROM dranerel." + _tablename + " WHERE obblobnum = ? ORDER BY seqnum ASC";
            }

            private void checkTableStructure(DataObject dataObj)
            {
                TableDefinition tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<DataObject>(dataObj, false);

                if (!(tableDef.Columns[0].ColumnName.Equals("obblobnum", StringComparison.Ordinal)
                    && tableDef.Columns[1].ColumnName.Equals("seqnum", StringComparison.Ordinal)
                    && tableDef.Columns[2].ColumnName.Equals("obblobdata", StringComparison.Ordinal)))
                {
                    throw new InvalidOperationException("The table structure for \"" + tableDef.TableName + "\" is invalid and cannot be used with BlobDataAccess.");
                }
            }
            #endregion // Constructor

            #region GetAllBlobNums

            internal IEnumerable<long> GetAllBlobNums()
            {
                List<long> blobNums = new List<long>();

                CompiledOperation op = new CompiledOperation("SELECT DISTINCT obblobnum FROM dranerel." + _tablename);

                using (IDataReader reader = NewDataOperation().ExecuteReader(op))
                {
                    while (reader.Read())
                    {
                        long ibNum = Convert.ToInt64(reader.GetValue(0));
                        blobNums.Add(ibNum);
                    }
                }
                return blobNums;
            }
            #endregion

            #region GetBlobData

            internal IDataReader GetBlobData(long obBlobNum)
            {
                CompiledOperation op = new CompiledOperation(_selectStmt, new ParameterInfo(DataType.Int, ParameterInfo.ParameterSize0, obBlobNum));
                return NewDataOperation().ExecuteReader(op);
            }
            #endregion // GetBlobData

            #region DeleteBlobData

            /// <summary>
            /// Static per closed generic type, so the delete query is built once for each blob
            /// table.
            /// </summary>
            static DatabaseColumn blobnumCol = DatabaseColumn.Create("obblobnum", Meldanix.Data.TableDefinitionManager.GetTableDefinition<TObj>(false));
            static IModifierQuery<TObj> _deleteBlobData =
                Meldanix.Data.Delete<TObj>.Where.Column(blobnumCol).Equals.Value.EndQuery;

            internal void DeleteBlobData(long obBlobNum)
            {
                _deleteBlobData.Execute(NewDataOperation(), obBlobNum);
            }
            #endregion // DeleteBlobData

            #region InsertBlobData

            /// <summary>
            /// Statements build up on this instance until executed; each insertBlob call uses a
            /// fresh access object, so batches never mix.
            /// </summary>
            private List<CompiledOperation> _insertStmts = new List<CompiledOperation>();

            internal void CreateInsertStatement(long obblobnum, long seqnum, string obblobdata)
            {
                List<ParameterInfo> parametersInfo = new List<ParameterInfo>();
                parametersInfo.Add(new ParameterInfo(DataType.Int, 0, obblobnum));
                parametersInfo.Add(new ParameterInfo(DataType.Int, 0, seqnum));
                parametersInfo.Add(new ParameterInfo(DataType.VarChar, MAX_BASE64_SIZE, obblobdata));

                CompiledOperation op = new CompiledOperation(_insertStmt, parametersInfo);
                _insertStmts.Add(op);
            }

            internal void ExecuteInsertStatements()
            {
                // Per the surrounding code, this joins the caller's transaction when one was
                // supplied, so rollback here affects the wider scope.
                using (TransactionScope scope = ObtainTransactionScope())
                {
                    try
                    {
                        DataOperation op = NewDataOperation();
                        foreach (CompiledOperation insertStatment in _insertStmts)
                        {
                            op.ExecuteNonQuery(insertStatment);
                        }
                        scope.Commit();
                    }
                    catch (Exception e)
                    {
                        scope.Rollback();
                        // The original exception is kept as the inner exception; the message names
                        // the table that failed.
                        throw new ApplicationException("Failed to save configuration data to dranerel." + _tablename, e);
                    }
                }
            }
            #endregion // InsertBlobData
        }
    }
}
