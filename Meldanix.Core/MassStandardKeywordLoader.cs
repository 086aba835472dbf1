/*
 * Turns one row of a mass keyword query into a Keyword. The row layout comes from the
 * MassStandardKeywordLoaderBuilder carried in the loader's Tag. Column 0 holds the keyword type
 * ID, and the value column index depends on the data type. The column after the value holds a file
 * type or currency format ID, the one after that a synonym ID, and the last column the keyset
 * instance ID. This object only reads rows, so its write-side members are empty or throw.
 */
namespace Meldanix.Core
{
	using System;
	using System.Collections.Generic;

	using Meldanix.Common.Core;
	using Meldanix.Common.Core.Keywords;
	using Meldanix.Common.Core.Data;
	using Meldanix.Core.Data;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;

	using Meldanix.Keywords;

	/// <summary>
	/// Loader for standard keyword values.
	/// </summary>
	internal class MassStandardKeywordLoader : DataObject, ICoreSessionState
	{
		/// <summary>
		/// Shared by SessionObject and Session; either setter replaces it.
		/// </summary>
		Session _session;
		Keyword _keyword;

		public object SessionObject
		{
			get
			{
				return _session;
			}
			set
			{
				_session = (Session)value;
			}
		}

		public Session Session
		{
			get
			{
				return this._session;
			}
			set
			{
				this._session = value;
			}
		}

		#region IDataObject Members

		/// <summary>
		/// There is no backing table, because rows are read from a query built elsewhere.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return Meldanix.Data.TableDefinition.Empty;
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
		}

		public override IEnumerable<Meldanix.Data.ColumnValue> ColumnValues
		{
			get { throw new System.NotSupportedException(); }
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { throw new System.NotSupportedException(); }
		}

		public override void Load(IDataObjectLoader loader)
		{
			// The loader's Tag must carry the builder, since it supplies the keyword types and the
			// column index for each data type.
			KeywordDataAccess.MassStandardKeywordLoaderBuilder builder = loader.Tag as KeywordDataAccess.MassStandardKeywordLoaderBuilder;
			long keywordID = Convert.ToInt64(loader.GetValue(0));
			KeywordType type = builder.KeywordTypes.Find(keywordID);

			// Throws when the row names a type ID that the builder does not know.
			if (type == null)
			{
				throw new System.ApplicationException(
					String.Format(
						"Keyword Type {0} incorrectly returned from query.",
						keywordID));
			}
			int index = Common.OnBaseUtility.CastToInt32(builder.GetIndexForDataType(type.DataType));
			long? fileTypeID = null;
			long synonymID = 0;
			if (type.DataType == KeywordDataType.KeywordSetValue || type.DataType == KeywordDataType.Currency)
			{
				long ftID = Convert.ToInt64(loader.GetValue(index + 1));
				// Zero or negative IDs leave fileTypeID null.
				if (ftID > 0)
				{
					fileTypeID = ftID;
				}
			}
			if (type.IsSynonym)
			{
				long synID = Convert.ToInt64(loader.GetValue(index + 2));
				if (synID > 0)
				{
					synonymID = synID;
				}
			}

			IKeywordValue value = KeywordType.CreateKeywordValue(_session, type, fileTypeID, synonymID);
			object rawValue = loader.GetValue(index);
			// For a masked alpha type the stored value leaves out the mask's static characters. A
			// mask of 11 characters with 2 static ones gives 9, so the raw value "1234" is padded
			// to "000001234" when a full field is required.
			if ((type.DataType == KeywordDataType.Alpha || type.DataType == KeywordDataType.AlphaNumeric) && type.Masked)
			{
				MaskedString maskedString = type.MaskedString;
				int rawValueLength = maskedString.Mask.Length - maskedString.StaticCharacterCount;
				if (type.FullFieldRequired && value.ToString().Length != rawValueLength)
				{
					rawValue = rawValue.ToString().PadLeft(rawValueLength, '0');
				}
			}
			value.RawValue = EncryptedKeywordUtility.DecryptIfNecessary(rawValue, type);

			Keyword keyword = Keyword.CreateNewKeyword(_session, type, value);

			// Specific currency reads its currency format ID from index+1, the same offset that
			// set value types use for the file type. Only positive IDs are applied.
			if (type.DataType == KeywordDataType.SpecificCurrency)
			{
				long currencyFormatId = Convert.ToInt64(loader.GetValue(index + 1));
				if (currencyFormatId > 0)
				{
				    keyword.TrySetCurrencyFormat(this.Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId));
				}
			}

			int ksInstIndex = loader.FieldCount - 1;   //keysetinstanceid is always the last field in the query, regardless of the number of fields.
			keyword.KeysetInstanceID = Convert.ToInt64(loader.GetValue(ksInstIndex));

			// Copies the value to the old value and clears the new and dirty flags, so the keyword
			// counts as unchanged from the database.
			keyword.CopyValueToOld();
			keyword.IsNew = false;
			keyword.IsDirty = false;

			_keyword = keyword;
		}

		/// <summary>
		/// Returns the keyword from the most recent Load, or null before any Load.
		/// </summary>
		internal Keyword GetKeyword()
		{
			return _keyword;
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			//No maxnum key for non-operational keywords.
		}

		#endregion
	}
}
