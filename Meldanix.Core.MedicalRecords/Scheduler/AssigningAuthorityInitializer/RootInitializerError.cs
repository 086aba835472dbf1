using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
	/// <summary>
	/// An error that occurred for a particular type of metadata (document).
	/// </summary>
	/// <remarks>
	/// A unique combination of a single root initializer configuration and metadata type(document).
	/// For example, if an error occurred with one type of metadata (facility), for a particular
	/// root initializer configuration, multiple errors (potentially; one per offending document)
	/// would be written to the database. This class keeps track of an individual offending document
	/// and only provides a single facility.
	/// </remarks>
	internal class RootInitializerError : DataObjectContainer<hl7rootinitializererror>
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of RootInitializerError class with default values.
		/// </summary>
		public RootInitializerError()
		{
		}

		/// <summary>
		/// Initializes a new instance of RootInitializerError class with an existing
		/// <see cref="hl7rootinitializererror"/> object.
		/// </summary>
		/// <param name="obj"><see cref="hl7rootinitializererror"/> object.</param>
		public RootInitializerError(hl7rootinitializererror obj) : base(obj)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Primary Identifier Type.
		/// </summary>
		public AssigningAuthorityInitializerIdentifierType Type
		{
			get => (AssigningAuthorityInitializerIdentifierType)this.dataObject.mridentifiertype;
			set => this.dataObject.mridentifiertype = (long)value;
		}

		/// <summary>
		/// ID of the offending item.
		/// </summary>
		public long PrimaryID
		{
			get => this.dataObject.mridentifiernum;
            set => base.dataObject.mridentifiernum = value;
		}

		/// <summary>
		/// ID number of the offending item.
		/// </summary>
		public string IDNumber => this.dataObject.idnumber;
		

		/// <summary>
		/// HL7 Root.
		/// </summary>
		public string AssigningAuthority => this.dataObject.hl7root;

		/// <summary>
		/// Error time.
		/// </summary>
		public DateTime ErrorTime
		{
			get => this.dataObject.errortime;
			set => base.dataObject.errortime = value;
		}

		/// <summary>
		/// Document's specific error type - either lock error or storage error.
		/// </summary>
		/// <seealso cref="AssigningAuthorityInitializerDocumentErrorType"/>
		public AssigningAuthorityInitializerDocumentErrorType DocumentErrorType
		{
			get
			{
				// Lock is checked first, so if a stored row somehow carries both flags it reads
				// back as LockError.
				if (this.DocumentLockError)
					return AssigningAuthorityInitializerDocumentErrorType.LockError;
				if (this.DocumentStorageError)
					return AssigningAuthorityInitializerDocumentErrorType.StorageError;

				return AssigningAuthorityInitializerDocumentErrorType.None;
			}
			// Assigning None clears both flags; assigning LockError or StorageError clears the
			// other flag first, so at most one error flag is ever set on the row.
			set => this.setDocumentError(value, true);
		}

		/// <summary>
		/// Document locking error flag.
		/// </summary>
		private bool DocumentLockError
		{
			get => FlagUtility.IsFlagSet(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentLockError);
			// Setting this to false clears both flags, not only the lock flag, because
			// setDocumentError always resets both first.
			set => this.setDocumentError(AssigningAuthorityInitializerDocumentErrorType.LockError, value);
		}

		/// <summary>
		/// Document storage error flag.
		/// </summary>
		private bool DocumentStorageError
		{
			get => FlagUtility.IsFlagSet(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentStorageError);
			set => this.setDocumentError(AssigningAuthorityInitializerDocumentErrorType.StorageError, value);
		}
		#endregion

		#region Methods
		// set the document error as a flag
		private void setDocumentError(AssigningAuthorityInitializerDocumentErrorType errorType, bool on)
		{
			// lock will always be the first value and storage the 2nd per the ERD - 
			// we could loop based on the number of values in the enumeration, but that seems excessive for just the 2 we have.
			this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentLockError, false);
			// Both flags are cleared before one is set, so the two flags never end up set
			// together.
			this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentStorageError, false);

			// Any error type other than LockError or StorageError leaves both flags cleared.
			switch (errorType)
			{
				case AssigningAuthorityInitializerDocumentErrorType.LockError:
					this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentLockError, on);
					break;
				case AssigningAuthorityInitializerDocumentErrorType.StorageError:
					this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, AssigningAuthorityInitializerFlags.DocumentStorageError, on);
					break;
			}
		}

		// we need to delete document errors when trying to process a document. We're going to delete all document errors (only those with the document type)
		// for the document, so we're not stuck with trying various document errors. Each processing step gets its own retry
		// effectively starting over.
		// At the end if there is still a document error, it will get written, however, that document error will be tied to this initializer.
		// we write this global for use by the console (so it can call us without keeping an instance of this object around).
		public static void DeleteDocumentError(long documentID, string dataSourceName)
		{
			// An ID of zero is accepted; only negative IDs and a null or empty data source name
			// are rejected.
			Guard.VerifyArgumentGreaterThanEqualZero(documentID, nameof(documentID));
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

			HL7RootInitializerDataAccess da = new HL7RootInitializerDataAccess(dataSourceName);
			da.DeleteDocumentError(documentID);
		}

		// our final push will be to write any document errors to the database
		public static void AddDocumentError(long documentId, AssigningAuthorityInitializerDocumentErrorType errorType, string dataSourceName)
		{
			Guard.VerifyArgumentGreaterThanEqualZero(documentId, nameof(documentId));
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));

			// Only the document ID, type, time and error flag are set; IDNumber and
			// AssigningAuthority have no setters and are left at their defaults.
			RootInitializerError error = new RootInitializerError()
			{
				PrimaryID = documentId,
				Type = AssigningAuthorityInitializerIdentifierType.Document,
				ErrorTime = DataSource.GetDataSourceTime(dataSourceName),
				DocumentErrorType = errorType
			};

			// Each call inserts a new row; this method does nothing to prevent duplicates for the
			// same document.
			new HL7RootInitializerDataAccess(dataSourceName).Insert(error);
		}
		#endregion
	}
}
