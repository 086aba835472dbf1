using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Services.Client;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core.Briefcase
{
	/// <summary>
	/// Maps one row of the Folio table; the index on RemoteID supports lookups by server-side ID.
	/// </summary>
	[Table(Name = "Folio")]
	[Index("RemoteID")]
	[DisplayName("Folio")]
	[TypeConverter(typeof (FolioConverter))]
	public sealed class FolioDataObject : GenericDisconnectedObject<FolioDataObject>, IWithRemoteID, IWithLocalID
	{
		/// <summary>
		/// Stamped onto every reference record built from a folio, and also returned by
		/// RefernceRecordDisconnectedType, so both report the same type.
		/// </summary>
		private const string ReferenceRecordTypeString = "Folio";

		/// <summary>
		/// Limit on the plaintext name, checked in the Name setter before encryption.
		/// </summary>
		internal const int NAMEMAXLEN = 200;

		/// <summary>
		/// Limit on the stored ciphertext, derived from the plaintext limit; the EncryptedName
		/// setter enforces it, so a name that passes the plaintext check must still fit after
		/// encryption.
		/// </summary>
		internal readonly int ENCRYPTEDNAMEMAXLEN = Meldanix.Disconnected.Core.EncryptionManager.ComputeEncryptedStorageLength(FolioDataObject.NAMEMAXLEN);


		public FolioDataObject()
		{
			// New folios default to the Instance remote type; a folio linked to a template or
			// document must have this overwritten.
			RemoteType = RemoteType.Instance;
		}

		/// <summary>
		/// A pseudo-unique ID for this entry.
		/// </summary>
		/// <remarks>This local ID is never used for server-side communication.</remarks>
		[Column(DbType = "bigint NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true,
			AutoSync = AutoSync.OnInsert)]
		[Category("Folio Information")]
		public long LocalID
		{
			get
			{
				return GetValue<long>("LocalID");
			}
			set
			{
				SetValue<long>("LocalID", value);
			}
		}

		/// <summary>
		/// The Remote ID equivalent to the remote folio that this object represents.
		/// </summary>
		/// <value>
		/// If the value of this property is zero, then this folio is not linked with a remote folio.  If this object
		/// represented an OnBase server folio, then this Remote ID would correspond with the actual unique ID in
		/// the Folio table on that OnBase DB.
		/// </value>
		[Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
		[Category("Folio Information")]
		public long RemoteID
		{
			get
			{
				return GetValue<long>("RemoteID");
			}
			set
			{
				SetValue<long>("RemoteID", value);
			}
		}

		/// <summary>
		/// The encrypted name of the Folio.
		/// </summary>
		[Column(Name = "Name", DbType = "nvarchar(612) NOT NULL", CanBeNull = false,
			UpdateCheck = UpdateCheck.Never)]
		[EncryptedStorageAttribute("Name", NAMEMAXLEN)]
		[ReadOnly(true)]
		[Category("Folio Information")]
		public string EncryptedName
		{
			get
			{
				return GetValue<string>("Name");
			}
			set
			{
				SetStringValue("Name", value, ENCRYPTEDNAMEMAXLEN, "EncryptedName");
			}
		}

		/// <summary>
		/// Gets or sets the name of the folio.
		/// </summary>
		/// <remarks>
		/// This is an encrypted value. Do not attempt to search against this value, use it for display purposes only.
		/// </remarks>
		[Category("Folio Information")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.All)]
		public override String Name
		{
			get
			{
				// Decrypts on every read, with nothing cached, so repeated reads repeat the work.
				return Meldanix.Disconnected.Core.EncryptionManager.Instance.Decrypt(EncryptedName);
			}
			set
			{
				// The plaintext is checked here, and the ciphertext is checked again by the
				// EncryptedName setter against ENCRYPTEDNAMEMAXLEN.
				Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
				EncryptedName = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(value);
			}
		}

		/// <summary>
		/// The ID of the Document Text Object that is the icon associated with folio.
		/// </summary>
		/// <remarks>
		/// Provided for backwards compatibility with the original Briefcase.
		/// </remarks>
		[Category("Folio Information")]
		[Column(DbType = "bigint NOT NULL")]
		[Resolve(typeof (DocumentDataObject))]
		public long IconID
		{
			get
			{
				return GetValue<long>("IconID");
			}
			set
			{
				SetValue<long>("IconID", value);
			}
		}

		/// <summary>
		/// The ID of the textobject that is the icon associated with this folio.
		/// </summary>
		[Column(DbType = "bigint not null default '0'")]
		[Category("Folio Information")]
		public long RemoteIconID
		{
			get
			{
				return GetValue<long>("RemoteIconID");
			}
			set
			{
				SetValue<long>("RemoteIconID", value);
			}
		}

		/// <summary>
		/// The ID of the owner user for this folio.
		/// </summary>
		[Category("Folio Information")]
		[Column(DbType = "bigint NOT NULL")]
		public long UserID
		{
			get
			{
				return GetValue<long>("UserID");
			}
			set
			{
				SetValue<long>("UserID", value);
			}
		}

		/// <summary>
		/// Flag indicating if this folio was created by a system administrator.
		/// </summary>
		[Column]
		[Category("Folio Flags")]
		public bool IsSystemFolio
		{
			get
			{
				return GetValue<bool>("IsSystemFolio");
			}
			set
			{
				SetValue<bool>("IsSystemFolio", value);
			}
		}

		/// <summary>
		/// Flag indicating if the documents on this folio should be checked for updates immediately after logging into a OnBase server.
		/// </summary>
		[Column]
		[Category("Folio Flags")]
		public bool IsSynchronizeOnLogin
		{
			get
			{
				return GetValue<bool>("IsSynchronizeOnLogin");
			}
			set
			{
				SetValue<bool>("IsSynchronizeOnLogin", value);
			}
		}

		/// <summary>
		/// Flag indicating if the documents on this folio should be checked for updates immediately before logging out of a OnBase server.
		/// </summary>
		[Column]
		[Category("Folio Flags")]
		public bool IsSynchronizeOnLogoff
		{
			get
			{
				return GetValue<bool>("IsSynchronizeOnLogoff");
			}
			set
			{
				SetValue<bool>("IsSynchronizeOnLogoff", value);
			}
		}

		/// <summary>
		/// Flag indicating if this folio is to be displayed in Document Type order.
		/// </summary>
		[Column]
		[Category("Folio Flags")]
		public bool ShouldGroupDocumentsByDocumentType
		{
			get
			{
				return GetValue<bool>("ShouldGroupDocumentsByDocumentType");
			}
			set
			{
				SetValue<bool>("ShouldGroupDocumentsByDocumentType", value);
			}
		}

		/// <summary>
		/// Flag indicating whether this remote ID belongs to an instance, template, or document.
		/// </summary>
		[Column]
		[Category("Folio Information")]
		public RemoteType RemoteType
		{
			get
			{
				// Stored as a long and cast both ways; a stored number that matches no RemoteType
				// member still casts without error.
				return (RemoteType)GetValue<long>("RemoteType");
			}
			set
			{
				SetValue<long>("RemoteType", (long)value);
			}
		}

		/// <summary>
		/// Flag indicating whether this folio is a work queue based folio.
		/// </summary>
		[Column(DbType = "bit DEFAULT 'false'")]
		[Category("Folio Information")]
		public bool IsWorkflowQueueFolio
		{
			get
			{
				return GetValue<bool>("IsWorkflowQueueFolio");
			}
			set
			{
				SetValue<bool>("IsWorkflowQueueFolio", value);
			}
		}

		/// <summary>
		/// Row version used for concurrency checks.
		/// </summary>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL",
			CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override Binary Timestamp
		{
			get
			{
				return GetTimestamp();
			}
			set
			{
				SetTimestamp(value);
			}
		}

		/// <summary>
		/// Resolve the LocalID based on RemoteID.
		/// </summary>
		/// <remarks>If the LocalID is already set, this does nothing.</remarks>
		public void ResolveLocalID()
		{
			// Zero means no local row is known yet; only then is the resolver asked to look one
			// up, so an existing LocalID is never replaced.
			if (LocalID == 0)
				RemoteObjectResolver.ResolveLocalObject<FolioDataObject>(this);
		}

		/// <summary>
		/// Queues the folio's document links and user-group links for deletion before the folio row
		/// itself, then submits everything in a single SubmitChanges call.
		/// </summary>
		internal void DeleteFolioInfo()
		{
			foreach (FolioDocument fd in OnBaseDataContext.Current.FolioDocuments.Where(fd => fd.FolioID == LocalID))
				OnBaseDataContext.Current.DeleteUnchanged(fd);

			foreach (FolioUserGroup fug in OnBaseDataContext.Current.FolioUserGroups.Where(fug => fug.FolioID == LocalID))
				OnBaseDataContext.Current.DeleteUnchanged(fug);

			OnBaseDataContext.Current.DeleteUnchanged(this);
			OnBaseDataContext.Current.SubmitChanges();
		}

		/// <summary>
		/// Creates a ReferenceRecord based on this folio.
		/// </summary>
		/// <returns>A ReferenceRecord representing this folio.</returns>
		public ReferenceRecord CreateReferenceRecord()
		{
			ReferenceRecord rr = ReferenceRecord.GenerateReferenceRecord(this);
			// Replaces whatever type GenerateReferenceRecord set with the folio type string.
			rr.Type = ReferenceRecordTypeString;
			return rr;
		}

		/// <summary>
		/// Get's the Reference Record Type for the current folio.
		/// </summary>
		public string RefernceRecordDisconnectedType
		{
			get
			{
				return ReferenceRecordTypeString;
			}
		}
	}
}
