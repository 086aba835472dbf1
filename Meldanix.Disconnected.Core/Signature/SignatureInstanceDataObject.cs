/*
 * LINQ to SQL mapping for an offline signature instance row. Every column property reads and
 * writes through GetValue and SetValue, keyed by the column name. Several properties are aliases
 * that expose the same stored value under the names the signature code and the ID interfaces
 * expect. The object raises SignedDocument update events, can resolve its local ID, and copies its
 * values into another signature data object.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Common.Core.Signatures;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Signature
{
	[Table]
	public sealed class SignatureInstanceDataObject
		: GenericDisconnectedObject<SignatureInstanceDataObject>
		, SignatureInstance.ISignatureDataObject
		, IDataObject
		, IWithRemoteID
		, IWithLocalID
		, IWithDocumentID
	{
		/// <summary>
		/// Local identity key, generated by the database and read back after insert. ResolveLocalID
		/// treats 0 as a row whose local ID is not yet known.
		/// </summary>
		[Column(DbType = "bigint NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public long LocalID
		{
			get { return GetValue<long>("LocalID"); }
			set { SetValue("LocalID", value); }
		}

		/// <summary>
		/// Remote ID column, defaulting to 0 and excluded from update conflict checks.
		/// DisconnectedSignatureFieldValue.Equals compares this value.
		/// </summary>
		[Column(DbType = "bigint NOT NULL DEFAULT '0'", UpdateCheck = UpdateCheck.Never)]
		public long RemoteID
		{
			get { return GetValue<long>("RemoteID"); }
			set { SetValue("RemoteID", value); }
		}

		[Column]
		public RemoteType RemoteType
		{
			// Stored as a long: the enum is narrowed through int on read and widened from int on
			// write.
			get { return (RemoteType)(int)GetValue<long>("RemoteType"); }
			set { SetValue<long>("RemoteType", (int)value); }
		}

		public ReferenceRecord CreateReferenceRecord()
		{
			return ReferenceRecord.GenerateReferenceRecord(this);
		}

		public string RefernceRecordDisconnectedType
		{
			get { return DisconnectedType; }
		}

		[Column]
		public long siginstnum
		{
			get { return GetValue<long>("siginstnum"); }
			set { SetValue("siginstnum", value); }
		}

		[Column]
		public long docsiginstnum
		{
			get { return GetValue<long>("docsiginstnum"); }
			set { SetValue("docsiginstnum", value); }
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Resolve(typeof(Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject), new string[] { })]
		public long SignedDocumentID
		{
			get { return GetValue<long>("SignedDocumentID"); }
			set { SetValue("SignedDocumentID", value); }
		}

		[Column(DbType = "bigint not null default '0'")]
		public long RemoteSignedDocumentID
		{
			get { return GetValue<long>("RemoteSignedDocumentID"); }
			set { SetValue("RemoteSignedDocumentID", value); }
		}

		/// <summary>
		/// Alias of SignedDocumentID; LoadDataObject copies it to the target's itemnum.
		/// </summary>
		public long itemnum
		{
			get { return SignedDocumentID; }
			set { SignedDocumentID = value; }
		}

		[Column]
		public long usernum
		{
			get { return GetValue<long>("usernum"); }
			set { SetValue("usernum", value); }
		}

		[Column]
		public long sigdefflags
		{
			get { return GetValue<long>("sigdefflags"); }
			set { SetValue("sigdefflags", value); }
		}

		[Column]
		public long signaturetypenum
		{
			get { return GetValue<long>("signaturetypenum"); }
			set { SetValue("signaturetypenum", value); }
		}

		[Column]
		public long hashtype
		{
			get { return GetValue<long>("hashtype"); }
			set { SetValue("hashtype", value); }
		}

		[Column]
		public string sighash
		{
			get { return GetValue<string>("sighash"); }
			set { SetValue("sighash", value); }
		}

		[Column]
		public string verifyconfig
		{
			get { return GetValue<string>("verifyconfig"); }
			set { SetValue("verifyconfig", value); }
		}

		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Resolve(typeof(Meldanix.Disconnected.Core.Data.Obsolete.DocumentDataObject), new string[] { })]
		public long SignatureImageDocumentID
		{
			get { return GetValue<long>("SignatureImageDocumentID"); }
			set { SetValue("SignatureImageDocumentID", value); }
		}

		[Column(DbType = "bigint not null default '0'")]
		public long RemoteSignatureImageDocumentID
		{
			get { return GetValue<long>("RemoteSignatureImageDocumentID"); }
			set { SetValue("RemoteSignatureImageDocumentID", value); }
		}

		/// <summary>
		/// Alias of SignatureImageDocumentID; LoadDataObject copies it to the target's sigitemnum.
		/// </summary>
		public long sigitemnum
		{
			get { return SignatureImageDocumentID; }
			set { SignatureImageDocumentID = value; }
		}

		[Column]
		public long docrevnum
		{
			get { return GetValue<long>("docrevnum"); }
			set { SetValue("docrevnum", value); }
		}

		[Column]
		public long filetypenum
		{
			get { return GetValue<long>("filetypenum"); }
			set { SetValue("filetypenum", value); }
		}

		[Column]
		public DateTime sigdate
		{
			// Kept as an epoch number in the column and converted to and from DateTime on each
			// access.
			get { return Meldanix.Public.Utility.EpochToDateTime(GetValue<long>("sigdate")); }
			set { SetValue("sigdate", Meldanix.Public.Utility.DateTimeToEpoch(value)); }
		}

		[Column]
		public long sigdefnum
		{
			get { return GetValue<long>("sigdefnum"); }
			set { SetValue("sigdefnum", value); }
		}

		/// <summary>
		/// Database rowversion used for optimistic concurrency. It is checked on every update and
		/// refreshed from the database after every write.
		/// </summary>
		[Column(
			Name = "Timestamp",
			AutoSync = AutoSync.Always,
			DbType = "rowversion NOT NULL",
			CanBeNull = false,
			IsDbGenerated = true,
			IsVersion = true,
			UpdateCheck = UpdateCheck.Always)]
		protected override Binary Timestamp
		{
			get { return GetTimestamp(); }
			set { SetTimestamp(value); }
		}

		/// <summary>
		/// Each change event targets the signed document and carries this row's LocalID. The event
		/// therefore refers to whatever LocalID holds when it is created.
		/// </summary>
		protected override UpdateEvent CreateNewEvent()
		{
			return new UpdateEvent(UpdateEventType.SignedDocument, SignedDocumentID, null, null)
			{
				SignatureInstanceID = LocalID
			};
		}

		public void ResolveLocalID()
		{
			// Only a row without a local ID is resolved; a row that already has one is left
			// unchanged.
			if (LocalID == 0)
			{
				RemoteObjectResolver.ResolveLocalObject(this);
			}
		}

		/// <summary>
		/// DocumentID and RemoteDocumentID map the ID interface onto the signed document, not onto
		/// the signature image document.
		/// </summary>
		public long DocumentID
		{
			get { return SignedDocumentID; }
			set { SignedDocumentID = value; }
		}

		public long RemoteDocumentID
		{
			get { return RemoteSignedDocumentID; }
			set { RemoteSignedDocumentID = value; }
		}

		/// <summary>
		/// Copies the fourteen signature fields onto the target, leaving out LocalID, the remote
		/// IDs, RemoteType and the timestamp. It then clears IsNew and IsDirty, so the target reads
		/// as an existing, unchanged record.
		/// </summary>
		public void LoadDataObject(Meldanix.Data.DataObject dataObject)
		{
			var targetObject = (FenteLor.signatureinstance)dataObject;
			if (targetObject == null)
			{
				throw new Exception();
			}
			targetObject.siginstnum = this.siginstnum;
			targetObject.docsiginstnum = this.docsiginstnum;
			targetObject.itemnum = this.itemnum;
			targetObject.usernum = this.usernum;
			targetObject.sigdefflags = this.sigdefflags;
			targetObject.signaturetypenum = this.signaturetypenum;
			targetObject.hashtype = this.hashtype;
			targetObject.sighash = this.sighash;
			targetObject.verifyconfig = this.verifyconfig;
			targetObject.sigitemnum = this.sigitemnum;
			targetObject.docrevnum = this.docrevnum;
			targetObject.filetypenum = this.filetypenum;
			targetObject.sigdate = this.sigdate;
			targetObject.sigdefnum = this.sigdefnum;
			targetObject.IsNew = false;
			targetObject.IsDirty = false;
		}
	}
}
