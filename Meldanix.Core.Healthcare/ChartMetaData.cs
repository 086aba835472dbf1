using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Wraps one chartmetadata row plus an optional extension row that carries assigning-authority
	/// settings.
	/// </summary>
	public class ChartMetaData : CoreDataObjectContainerDataSourceBased<chartmetadata>
	{
		public ChartMetaData()
		{
		}

		public ChartMetaData(
			chartmetadata chartmetadata,
			chartmetadataext chartmetadataext)
		{
			this.dataObject = chartmetadata;
			this._chartmetadataext = chartmetadataext;
		}

		public long AssigningAuthorityKeywordTypeID
		{
			get
			{
				// The extension may be null when passed to the constructor, so this reads as 0
				// rather than throwing.
				if (this._chartmetadataext != null)
				{
					return this._chartmetadataext.aakeytypenum;
				}

				return 0;
			}
		}

		public string DisplayName
		{
			get
			{
				return this.dataObject.displayname;
			}
		}

		public long KeywordTypeID
		{
			get
			{
				return this.dataObject.keytypenum;
			}
		}

		public ChartMetaDataType Type
		{
			get
			{
				// The row's field number is cast straight to the enum, so Type, FieldNum and the
				// sort table all depend on it matching ChartMetaDataType values.
				return (ChartMetaDataType)this.dataObject.fieldnum;
			}
		}

		public chartmetadata DataObject
		{
			get
			{
				return this.dataObject;
			}
		}

		/// <summary>
		/// Returns field num of this ChartMetaData
		/// </summary>
		public long FieldNum
		{
			get { return this.dataObject.fieldnum; }
		}

		/// <summary>
		/// Starts as an empty extension so instances built with the parameterless constructor still
		/// answer the extension-based properties.
		/// </summary>
		private chartmetadataext _chartmetadataext = new chartmetadataext();

		/// <summary>
		/// Creates a keyword for this meta data based on the specified key word type
		/// </summary>
		/// <param name="session">Our session</param>
		/// <param name="keywordValue">The value to store in this keyword</param>
		public Keyword CreateKeyword(Session session, string keywordValue)
		{
			// Returns null for an empty value or when KeywordTypeID is 0; callers must handle
			// null, not just a failed keyword.
			if (string.IsNullOrEmpty(keywordValue) || !isMappedToKeywordType())
			{
				return null;
			}

			var keyTypeList = KeywordType.GetKeywordTypes(session.DataSourceName);

			var relatedKeyType = keyTypeList.Find(KeywordTypeID);

			// A keyword type ID that no longer exists in the data source yields null instead of an
			// exception.
			if (relatedKeyType == null)
			{
				return null;
			}

            var newKeyword = KeywordType.CreateKeyword(session, relatedKeyType);

			// A value the keyword type cannot parse is logged and dropped; the caller receives
			// null.
			if (!newKeyword.TrySetLocalizedString(keywordValue))
			{
				Logging.ErrorViewerWriter.Write(0, "Value: '" + keywordValue + "' could not be set on keyword type #" + relatedKeyType.ID.ToString(), LogLevel.Error);
				return null;
			}
			return newKeyword;
		}

		/// <summary>
		/// Returns the assigned chart meta data for the specified data source.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>Chart meta data information.</returns>
		public static ChartMetaDataList GetChartMetaData(string dataSourceName)
		{
			// The list is cached per data source under a shared key, so every caller sees the same
			// instance.
			return CoreUtility.GetDatasourceCollection<ChartMetaDataList>(dataSourceName,
                (dsn) => new ChartMetaDataDataAccess(dsn).GetChartMetaData(),
                CacheKey.HealthcareChartMetaData);
		}

		public static ChartMetaData GetAssigningAuthorityChartMetaData(string dataSourceName)
		{
			return GetChartMetaData(dataSourceName, ChartMetaDataType.AssigningAuthority);
		}

		public static bool IsAssigningAuthorityEnabled(string dataSourceName, ChartMetaDataType type)
		{
			// Throws NullReferenceException if no entry of this type exists, or if its extension
			// is null.
			return FlagUtility.IsFlagSet(
				GetChartMetaData(dataSourceName, type)._chartmetadataext.flags,
				ChartMetaDataExtensionFlagTypes.AA_ENABLED);
		}

		public static ChartMetaData GetChartMetaData(string dataSourceName, ChartMetaDataType type)
		{
			// Returns null when the data source has no entry of this type.
			return GetChartMetaData(dataSourceName).FirstOrDefault(chartMetaData => chartMetaData.Type == type);
		}

        /// <summary>
        /// This function returns the searchable cmd objects for the specified UIContextType
        /// </summary>
        public static ChartMetaDataList GetSearchableChartMetaData(string dataSourceName, UIContextType uiContextType)
        {
            // Cached per data source and per UI context; the context name forms part of the cache
            // key.
            return CoreUtility.GetDatasourceCollection<ChartMetaDataList>(
                dataSourceName,
                dsn => new ChartMetaDataDataAccess(dsn).GetSearchableChartMetaData(uiContextType),
                CacheKey.HealthcareSearchableChartMetaData,
                uiContextType.ToString());
        }


        /// <summary>
        /// This function returns a boolean indicating whether this cmd is mapped to a keyword type
        /// </summary>
        private bool isMappedToKeywordType()
		{
			return 0 != KeywordTypeID;
		}

	}
}
