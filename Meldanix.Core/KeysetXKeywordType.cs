/*
 * Wraps rows that link a keyset to a keyword type, each with a keyset ID, keyword type ID and two
 * sequence numbers. Its ID is the keyset ID, so the rows of one keyset share it. The full list for
 * a datasource is built by load from the keyset data access and fetched through CoreUtility with a
 * fixed cache key. The list type then resolves one keyset's keyword types by matching its rows
 * against the datasource's keyword types.
 */
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using System.Runtime.CompilerServices;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

namespace Meldanix.Core {
	/// <summary>
	/// This class is only used internally.
	/// </summary>
	internal sealed class KeysetXKeywordType
		: DataObjectContainer<keysetxkeytype>
		, IDataIndexedById
		, ICoreObjectIndexedById
    {
		private static readonly DatasourceLoader<KeysetXKeywordTypeList> _loader =
			new DatasourceLoader<KeysetXKeywordTypeList>( load );

		public long KeysetID { get { return this.dataObject.keysettablenum; } }
		public long KeywordTypeID { get { return this.dataObject.keytypenum; } }

		/// <summary>
		/// NOTE: not unique
		/// </summary>
		public long Sequence { get { return this.dataObject.seqnum; } }

		/// <summary>
		/// NOTE: not unique
		/// </summary>
		public long ConfigSequence { get { return this.dataObject.configseqnum; } }

		public static KeysetXKeywordTypeList GetKeysetXKeywordTypes( string datasourceName )
		{
			return CoreUtility.GetDatasourceCollection( datasourceName, _loader
														 , CacheKey.KeysetXKeywordTypeList );
		}

		private static KeysetXKeywordTypeList load( string dsn )
		{
			Data.KeysetDataAccess dataAccess = new Data.KeysetDataAccess( dsn );
			return dataAccess.GetKeysetXKeywordTypes();
		}

        /// <summary>
        /// <see cref="KeysetID"/>
        /// </summary>
        public long ID => KeysetID;
    }


    internal sealed class KeysetXKeywordTypeList
        : DataObjectList<KeysetXKeywordType> {
        /// <summary>
        /// Scans every link row and keeps those whose KeysetID equals keyset.ID, so types come out
        /// in link row order. A row naming a keyword type ID missing from the datasource is logged
        /// as an error and skipped rather than failing the call.
        /// </summary>
        internal KeywordTypeList GetKeywordTypesForKeyset( string dataSourceName, Keyset keyset ) {
            var types = new KeywordTypeList();

            var allKeywordTypes = KeywordType.GetKeywordTypes( dataSourceName );

            foreach (var ktk in this) {
                if (ktk.KeysetID == keyset.ID) {
                    var type = allKeywordTypes.Find( ktk.KeywordTypeID );

                    if (type == null) {
						ErrorViewerWriter.Write( 0, $"Keyword Type with ID {ktk.KeywordTypeID} was not found for Keyset with ID {ktk.KeysetID}.", Microsoft.Extensions.Logging.LogLevel.Error );
                    } else {
                        types.Add( type );
                    }
                }
            }

            return types;
        }// GetKeywordTypesForKeyset()

    }// class KeysetXKeywordTypeList

} // namespace Meldanix.Core
