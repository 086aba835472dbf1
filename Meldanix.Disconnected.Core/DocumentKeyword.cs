using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;
using DataObjectLoader = Meldanix.Disconnected.Core.Data.DataObjectLoader;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Represents a <see cref="DocumentKeyword"/> object.
	/// </summary>
	[Table]
	[Index("Instance", "KeywordTypeID", "RawValue")]
	[Index("ForFappRetrieval", "DocumentID", "KeywordTypeID", "RawValue")]
	[DisplayName("Document Keyword")]
	[TypeConverter(typeof(DocumentKeywordConverter))]
	public sealed class DocumentKeyword :
		GenericDisconnectedObject<DocumentKeyword>, IEquatable<DocumentKeyword>,
		IWithDocumentID
	{
		/// <summary>
		/// Creates a new instance of a DocumentKeyword.
		/// </summary>
		public DocumentKeyword()
		{
			// Starts RawValue as an encrypted value rather than null, because the column is NOT
			// NULL.
			this.StringValue = string.Empty;
		}

		/// <summary>
		/// Creates a new instance of a DocumentKeyword.
		/// </summary>
		/// <param name="keywordType">The <see cref="Meldanix.Common.Core.Keywords.KeywordType"/> to use for this DocumentKeyword.</param>
		/// <param name="normalizedValue"> The <see cref="System.String"/> representing the raw value of the keyword.</param>
		public DocumentKeyword(KeywordType keywordType, string normalizedValue)
		{
			this.StringValue = string.Empty;
			this.KeywordTypeID = keywordType.ID;
			// -1 means the currency format follows the keyword type, as the CurrencyFormatID
			// getter shows.
			this.CurrencyFormatID = -1;
			this.StringValue = normalizedValue;
		}

		#region DataContext Serialized Fields

		/// <summary>
		/// ID of the <see cref="Document"/> this keyword object belongs to.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Resolve(typeof(DocumentDataObject))]
		[Category("DocumentKeyword Information")]
		public long DocumentID
		{
			// DocumentID, KeywordRecordID, KeywordRecordTypeID and SequenceNum together form the
			// composite primary key.
			get
			{
				return GetValue<long>("DocumentID");
			}

			set
			{
				SetValue("DocumentID", value);
			}
		}

		/// <summary>
		/// Remote ID of the <see cref="Document"/> this keyword object belongs to. Used for FPA.
		/// </summary>
		[Column(DbType = "bigint not null default '0'")]
		[Category("DocumentKeyword Information")]
		public long RemoteDocumentID
		{
			get
			{
				return GetValue<long>("RemoteDocumentID");
			}

			set
			{
				SetValue("RemoteDocumentID", value);
			}
		}

		/// <summary>
		/// ID of the KeywordRecord this keyword belongs to.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Category("DocumentKeyword Information")]
		public long KeywordRecordID
		{
			get
			{
				return GetValue<long>("KeywordRecordID");
			}

			set
			{
				SetValue("KeywordRecordID", value);
			}
		}

		/// <summary>
		/// Remote ID of the KeywordRecord this keyword belongs to. Used for FPA.
		/// </summary>
		[Column(DbType = "bigint NOT NULL default '0'", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("DocumentKeyword Information")]
		public long RemoteKeywordRecordID
		{
			get
			{
				return GetValue<long>("RemoteKeywordRecordID");
			}

			set
			{
				SetValue("RemoteKeywordRecordID", value);
			}
		}

		/// <summary>
		/// ID of the KeywordRecordType this keyword belongs to.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Category("DocumentKeyword Information")]
		public long KeywordRecordTypeID
		{
			get
			{
				return GetValue<long>("KeywordRecordTypeID");
			}

			set
			{
				SetValue("KeywordRecordTypeID", value);
			}
		}

		/// <summary>
		/// Specifies the sequence number of this keyword object.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
		[Category("DocumentKeyword Information")]
		public long SequenceNum
		{
			get
			{
				return GetValue<long>("SequenceNum");
			}

			set
			{
				SetValue("SequenceNum", value);
			}
		}

		/// <summary>
		/// The ID of the <see cref="KeywordType"/> object this keyword object points to.
		/// </summary>
		[Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
		[Category("DocumentKeyword Information")]
		public long KeywordTypeID
		{
			get
			{
				return GetValue<long>("KeywordTypeID");
			}

			set
			{
				SetValue("KeywordTypeID", value);
			}
		}

		[Category("Keyword Value Information")]
		[Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
		public long CurrencyFormatID
		{
			get
			{
				// A stored -1 is resolved through the KeywordType property, which queries the data
				// context on each read.
				long valFromDb = GetValue<long>("CurrencyFormatID");
				return valFromDb == -1 ? KeywordType.CurrencyFormatID : valFromDb;
			}
			set { SetValue("CurrencyFormatID", value); }
		}

		/// <summary>
		/// This is the encrypted length of a plain value of at most RAWVALUEMAXLEN (250)
		/// characters. The EncryptedRawValue setter enforces it.
		/// </summary>
		internal static readonly int ENCRYPTEDRAWVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(RAWVALUEMAXLEN);

		/// <summary>
		/// The raw value of a keyword object. This is stored as an encrypted string within the database.
		/// </summary>
		/// <value>
		/// A <see cref="System.String"/> representing the raw value of this keyword in the database.
		/// </value>
		[Column(DbType = "nvarchar(768) NOT NULL", Name = "RawValue", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[EncryptedStorage("RawValue", RAWVALUEMAXLEN)]
		[ReadOnly(true)]
		[Category("DocumentKeyword Information")]
		public string EncryptedRawValue
		{
			get
			{
				return GetValue<string>("RawValue");
			}

			set
			{
				// The limit here applies to the encrypted text. The plain-text limit is checked in
				// the StringValue setter.
				SetStringValue("RawValue", value, ENCRYPTEDRAWVALUEMAXLEN, "EncryptedRawValue");
			}
		}

		#endregion

		#region Accessors

		internal const int RAWVALUEMAXLEN = 250;

		/// <summary>
		/// This is built once, on first use of KeywordValue, from StringValue. Setting StringValue
		/// afterwards does not rebuild it. CopyValueFrom updates both.
		/// </summary>
		private IKeywordValue _keywordValue;

		/// <summary>
		/// Normalized Value
		/// </summary>
		[Category("Keyword Value Information")]
		internal string StringValue
		{
			get
			{
				// A null result from Decrypt becomes an empty string, so StringValue never returns
				// null.
				return EncryptionManager.Instance.Decrypt(this.EncryptedRawValue) ?? string.Empty;
			}

			set
			{
				// The plain value is checked against 250 characters before encryption lengthens
				// it.
				Guard.IsStringLengthUnderMaximum(value, RAWVALUEMAXLEN);
				this.EncryptedRawValue = EncryptionManager.Instance.Encrypt(value);
			}
		}

		/// <summary>
		/// Gets and sets the row's timestamp/version.
		/// </summary>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override Binary Timestamp
		{
			get
			{
				return this.GetTimestamp();
			}

			set
			{
				this.SetTimestamp(value);
			}
		}

		[Category("DocumentKeyword Information")]
		internal bool IsBlank
		{
			get
			{
				return KeywordValue.IsBlank;
			}
		}

		#endregion

		internal void CopyValueFrom(Keyword keyword)
		{
			// A blank source keyword leaves the stored value as it was; it is not cleared.
			if (!keyword.IsBlank)
			{
				KeywordValue.CopyValueFrom(keyword.Value);
				this.StringValue = KeywordValue.GetNormalizedString();
			}
		}

		/// <summary>
		/// Keyword objects do not directly create update events. Their document or keyword record will create update events.
		/// </summary>
		protected override UpdateEvent CreateNewEvent()
		{
			return null;
		}

		#region Client Fields

		internal KeywordType KeywordType
		{
			get
			{
				// Each read builds a new list from a lookup by KeywordTypeID, and nothing is
				// cached. CreateKeyword reads this twice.
				var keywordTypeList = new KeywordTypeList();
				keywordTypeList.Load(new DataObjectLoader(
					OnBaseDataContext.GetItemByID<KeywordTypeDataObject>(this.KeywordTypeID).AsEnumerable()));
				return keywordTypeList.Find(this.KeywordTypeID);
			}
		}

		internal object RawValue
		{
			get
			{
				return KeywordValue.RawValue;
			}
		}

		internal string NormalizedValue
		{
			get
			{
				return KeywordValue.GetNormalizedString();
			}
		}

		internal string LocalizedValue
		{
			get
			{
				return KeywordValue.GetLocalizedString();
			}
		}

		[Category("Keyword Value Information")]
		private IKeywordValue KeywordValue
		{
			get
			{
				if (_keywordValue == null)
				{
					// The first access here loads the keyword type. IsBlank, RawValue,
					// NormalizedValue and LocalizedValue all go through this path.
					_keywordValue = KeywordValueUtility.CreateKeywordValue(DisconnectedSession.Current, KeywordType, null);
					_keywordValue.TrySetNormalizedValue(this.StringValue);
				}
				return _keywordValue;
			}
		}

		internal static Keyword CreateKeyword(DocumentKeyword dk)
		{
			var value = KeywordValueUtility.CreateKeywordValue(DisconnectedSession.Current, dk.KeywordType);
			// For a blank keyword, the value is left as CreateKeywordValue made it.
			if (!dk.IsBlank)
				value.RawValue = dk.RawValue;
			return Keyword.LoadKeyword(DisconnectedSession.Current, dk.KeywordType, value);
		}

		#endregion
	}
}
