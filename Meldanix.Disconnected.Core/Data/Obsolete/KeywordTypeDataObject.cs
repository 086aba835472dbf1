/*
 * Maps one row of the KeywordType table for the disconnected store. Every column property reads
 * and writes a named value through the GetValue and SetValue methods of GenericDisconnectedObject,
 * and the string setters check the length first. The lowercase read-only properties repeat the
 * same values under the member names of FenteLor.keytypetable. LoadDataObject copies those values
 * into a keytypetable and leaves it flagged as an existing, unmodified row. Timestamp is a
 * database-generated rowversion that is checked on every update.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Extensions;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Data.Obsolete
{
	[Table(Name = "KeywordType")]
	[DisplayName("Keyword Type")]
	[TypeConverter(typeof(KeywordTypeConverter))]
	public sealed class KeywordTypeDataObject : GenericDisconnectedObject<KeywordTypeDataObject>, IWithLocalID, ICacheable, IDataObject
	{
		/// <summary>
		/// These limits match the nvarchar(51) and nvarchar(151) column sizes. The Name, Mask and
		/// Static setters repeat 51 and 151 as literals, so changing a limit means changing both
		/// places.
		/// </summary>
		internal const int NAMEMAXLEN = 51;
		internal const int MASKMAXLEN = 51;
		internal const int STATICMAXLEN = 151;

		/// <summary>
		/// Restrictions is a two-bit field: 196608 = 65536 | 131072. RestrictionsMustExist has that
		/// same value, so a mask test for MustExist needs both bits set. As a long, -2147483648
		/// sets bit 31 and every bit above it.
		/// </summary>
		[Flags]
		internal enum OptionFlags : long
		{
			Hidden = 4096L,
			AutoDisplay = 8192L,
			Restrictions = 196608L,
			RestrictionsNone = 65536L,
			RestrictionsUnique = 131072L,
			RestrictionsMustExist = 196608L,
			DropDownDescendingSort = 1048576L,
			InformationOnly = 16777216L,
			KeyDataSet = 33554432L,
			DropDownList = 67108864L,
			NotForRetrieval = 134217728L,
			CustomKeyDataSetSort = 536870912L,
			ExternalDataSet = -2147483648L
		}

		/// <summary>
		/// The bits used are 1, 2 and 8; value 4 has no name here.
		/// </summary>
		[Flags]
		internal enum MaskOptions : long
		{
			Enabled = 1L,
			Store = 2L,
			FullFieldRequired = 8L
		}

		public KeywordTypeDataObject()
		{
		}

		/// <summary>
		/// This is the primary key. ID and keytypenum both return it.
		/// </summary>
		[Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long LocalID
		{
			get => GetValue<long>("LocalID");
			set => SetValue("LocalID", value);
		}

		[Column(DbType = "nvarchar(51) NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		[Browsable(true)]
		public override string Name
		{
			get => GetValue<string>("Name");
			set
			{
				// The length check runs before SetValue, so the value is validated before anything
				// is stored.
				Guard.IsStringLengthUnderMaximum(value, 51);
				SetValue("Name", value);
			}
		}

		/// <summary>
		/// The enum is stored as a long and cast in both directions. No DbType is given, unlike the
		/// other columns.
		/// </summary>
		[Column(IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public KeywordDataType DataType
		{
			get => (KeywordDataType)GetValue<long>("DataType");
			set => SetValue("DataType", (long)value);
		}

		[Column(DbType = "nvarchar(51) NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public string Mask
		{
			get => GetValue<string>("Mask");
			set
			{
				Guard.IsStringLengthUnderMaximum(value, 51);
				SetValue("Mask", value);
			}
		}

		[Column(DbType = "nvarchar(151) NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public string Static
		{
			get => GetValue<string>("Static");
			set
			{
				Guard.IsStringLengthUnderMaximum(value, 151);
				SetValue("Static", value);
			}
		}

		[Column(DbType = "nvarchar(255)", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public string Text
		{
			// Text is the only string column that allows null (nvarchar(255) with no NOT NULL). It
			// is also the only string property that passes a default to GetValue, and it has no
			// length check.
			get => GetValue("Text", "");
			set => SetValue("Text", value);
		}

		[Column(IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public char FillCharacter
		{
			// The default passed to GetValue here is the null character '\0'.
			get => GetValue("FillCharacter", '\0');
			set => SetValue("FillCharacter", value);
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long DataLength
		{
			get => GetValue<long>("DataLength");
			set => SetValue("DataLength", value);
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long KeysetID
		{
			get => GetValue<long>("KeysetID");
			set => SetValue("KeysetID", value);
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long CurrencyFormatID
		{
			get => GetValue<long>("CurrencyFormatID");
			set => SetValue("CurrencyFormatID", value);
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long RawKeyTypeFlags
		{
			get => GetValue<long>("RawKeyTypeFlags");
			set => SetValue("RawKeyTypeFlags", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool Invisible
		{
			get => GetValue<bool>("Invisible");
			set => SetValue("Invisible", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool UsesDataSet
		{
			get => GetValue<bool>("UsesDataSet");
			set => SetValue("UsesDataSet", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool MustExist
		{
			get => GetValue<bool>("MustExist");
			set => SetValue("MustExist", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool MustBeUnique
		{
			get => GetValue<bool>("MustBeUnique");
			set => SetValue("MustBeUnique", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool InformationOnly
		{
			get => GetValue<bool>("InformationOnly");
			set => SetValue("InformationOnly", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool CaseSensitive
		{
			get => GetValue<bool>("CaseSensitive");
			set => SetValue("CaseSensitive", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool ProcessFileName
		{
			get => GetValue<bool>("ProcessFileName");
			set => SetValue("ProcessFileName", value);
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public long DistributionType
		{
			get => GetValue<long>("DistributionType");
			set => SetValue("DistributionType", value);
		}

		[Column(DbType = "bit NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("KeywordType Information")]
		public bool NotForRetrieval
		{
			get => GetValue<bool>("NotForRetrieval");
			set => SetValue("NotForRetrieval", value);
		}

		[Column(DbType = "bit NOT NULL")]
		[Category("KeywordType Information")]
		public bool DropDownList
		{
			get => GetValue<bool>("DropDownList");
			set => SetValue("DropDownList", value);
		}

		[Column(DbType = "bit NOT NULL")]
		[Category("KeywordType Information")]
		public bool FullFieldRequired
		{
			get => GetValue<bool>("FullFieldRequired");
			set => SetValue("FullFieldRequired", value);
		}

		[Column(DbType = "bit NOT NULL")]
		[Category("KeywordType Information")]
		public bool AutoIncrement
		{
			get => GetValue<bool>("AutoIncrement");
			set => SetValue("AutoIncrement", value);
		}

		[Column(DbType = "bit NOT NULL")]
		[Category("KeywordType Information")]
		public bool StoreMask
		{
			get => GetValue<bool>("StoreMask");
			set => SetValue("StoreMask", value);
		}

		[Column(DbType = "bit NOT NULL")]
		[Category("KeywordType Information")]
		public bool Masked
		{
			get => GetValue<bool>("Masked");
			set => SetValue("Masked", value);
		}

		/// <summary>
		/// The column default and the getter's default are both false.
		/// </summary>
		[Column(DbType = "bit NOT NULL DEFAULT 'false'")]
		[Category("KeywordType Information")]
		public bool IsSecurityMasked
		{
			get => GetValue<bool>("IsSecurityMasked", false);
			set => SetValue("IsSecurityMasked", value);
		}

		/// <summary>
		/// Each read looks up the format again through DisconnectedSession.Current's provider,
		/// using CurrencyFormatID, and casts the result to CurrencyFormat.
		/// </summary>
		[Category("KeywordType Information")]
		public Meldanix.Common.Core.CurrencyFormat CurrencyFormat => (Meldanix.Common.Core.CurrencyFormat)DisconnectedSession.Current.CurrencyFormatProvider.GetCurrencyFormatByID(CurrencyFormatID);

		/// <summary>
		/// A null documentType fails the guard. Any other documentType gets string.Empty.
		/// </summary>
		public string DefaultValue(IDocumentType documentType)
		{
			Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
			return string.Empty;
		}

		public long ID => LocalID;

		/// <summary>
		/// SecurityMask is always empty. It feeds SecurityMaskCharacter, the securitymask property
		/// and LoadDataObject.
		/// </summary>
		public string SecurityMask => string.Empty;

		public char SecurityMaskCharacter => SecurityMaskedKeywordUtility.ExtractSecurityMaskCharacter(SecurityMask);

		/// <summary>
		/// A new MaskedString is built on each read, but only while Masked is true; otherwise the
		/// result is null. The mask uses Mask, Static, the default Style and FullFieldRequired.
		/// </summary>
		public MaskedString MaskedString
		{
			get
			{
				if (Masked)
				{
					var maskedString = new MaskedString();
					maskedString.SetMask(Mask, Static, default(MaskedString.Style), FullFieldRequired);
					return maskedString;
				}
				return null;
			}
		}

		/// <summary>
		/// This is a constant false. It does not read the AutoDisplay bit of OptionFlags or any
		/// stored flags.
		/// </summary>
		public bool AutoDisplay => false;

		/// <summary>
		/// The lowercase properties from here on only forward to the properties above, under the
		/// same names that LoadDataObject assigns on keytypetable.
		/// </summary>
		public long keytypenum
		{
			get => ID;
		}

		public string keytype
		{
			get => Name;
		}

		public string keytypemask
		{
			get => Mask;
		}

		public long keytypeflags
		{
			get => RawKeyTypeFlags;
		}

		public long datatype
		{
			get => (long)DataType;
		}

		public long keytypelen
		{
			get => DataLength;
		}

		public long disttype
		{
			get => DistributionType;
		}

		public string staticstring
		{
			get => Static;
		}

		public long keywordsetnum
		{
			get => KeysetID;
		}

		/// <summary>
		/// keytypeflags2 is the only lowercase member with its own column and setter. Its column
		/// defaults to 0.
		/// </summary>
		[Column(DbType = "bigint NOT NULL default '0'", UpdateCheck = UpdateCheck.Never)]
		public long keytypeflags2
		{
			get => GetValue<long>("keytypeflags2");
			set => SetValue("keytypeflags2", value);
		}

		public long currencyformatnum
		{
			get => CurrencyFormatID;
		}

		public string securitymask
		{
			get => SecurityMask;
		}

		/// <summary>
		/// The database generates this rowversion. UpdateCheck.Always with IsVersion compares it on
		/// update, and AutoSync.Always reloads it after every write.
		/// </summary>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override System.Data.Linq.Binary Timestamp
		{
			get => GetTimestamp();
			set => SetTimestamp(value);
		}

		/// <summary>
		/// The target must be a FenteLor.keytypetable. Any other type, or null (because "is" is
		/// false for null), throws a plain Exception before any field is written.
		/// </summary>
		public void LoadDataObject(Meldanix.Data.DataObject dataObject)
		{
			var keyType = dataObject as FenteLor.keytypetable;
			if (!(dataObject is FenteLor.keytypetable))
			{
				throw new Exception();
			}
			// Each assignment copies the value from the matching property above. keytypeflags2 is
			// read straight from the value store, which gives the same result as the property.
			keyType.keytypenum = ID;
			keyType.keytype = Name;
			keyType.keytypemask = Mask;
			keyType.keytypeflags = RawKeyTypeFlags;
			keyType.datatype = (long)DataType;
			keyType.keytypelen = DataLength;
			keyType.disttype = DistributionType;
			keyType.staticstring = Static;
			keyType.keywordsetnum = KeysetID;
			keyType.keytypeflags2 = GetValue<long>("keytypeflags2");
			keyType.currencyformatnum = CurrencyFormatID;
			keyType.securitymask = SecurityMask;
			// The state flags are cleared last, after every field has been written, so the target
			// ends up marked as an existing row with no pending changes.
			keyType.IsNew = false;
			keyType.IsDirty = false;
		}
	}
}
