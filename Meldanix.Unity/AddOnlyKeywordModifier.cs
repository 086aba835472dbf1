/*
 * Collects keyword additions for an existing document or folder into a KeywordModificationPackage.
 * It does not apply them itself. The constructor sorts the keyword record types of the given
 * document type or folder type into standalone, single-instance and multi-instance groups, and
 * every later call checks against those groups. Loose keywords are accepted only when their type
 * belongs to a standalone or single-instance record type. Whole records are accepted only for
 * multi-instance record types. Both paths first call VerifyNotApplied, so once a subclass calls
 * ChangesApplied the object rejects any further change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// Base object to add keywords to objects that already exists in the system.  
	/// </summary>
	public abstract class AddOnlyKeywordModifier : UnityObject
	{
		#region private members
		/// <summary>
		/// Set only by the folder constructor; AddKeywordRecord reads its Name when building the
		/// error message for a folder target.
		/// </summary>
		private readonly FolderType _folderType;

		/// <summary>
		/// Keeps track of our multi-instance keyword record type(s). We use this dictionary
		/// to ensure we cannot duplicate a multi-instance record type within our list of multi-instance
		/// keyword records tracked by this keyword modifier.
		/// </summary>
		private readonly Dictionary<KeywordRecordType, bool> _multiInstanceTypes = new Dictionary<KeywordRecordType, bool>();
		/// <summary>
		/// Single-instance record types in the order the container lists them; unlike the
		/// multi-instance dictionary, duplicates are not filtered out.
		/// </summary>
		private readonly KeywordRecordTypeList _singleInstanceTypes = new KeywordRecordTypeList();
		/// <summary>
		/// Holds the last standalone record type seen while processing the container, and stays
		/// null if the container lists none.
		/// </summary>
		private KeywordRecordType _standaloneType;

		/// <summary>
		/// Set by ChangesApplied and never reset, so an applied modifier stays closed for good.
		/// </summary>
		private bool _isApplied;
		/// <summary>
		/// Read only by VerifyDocumentType; the folder constructor leaves it false.
		/// </summary>
		private readonly bool _isUnindexedDocument;
		#endregion


		#region internal properties

		internal DocumentType DocumentType { get; }
		internal KeywordModificationPackage Package { get; }

		/// <summary>
		/// Chooses whether AddKeywordRecord reports the document type name or the folder type name
		/// when it rejects a record.
		/// </summary>
		internal KeywordModifierTargetType TargetType { get; }

		#endregion

		#region Constructors

		/// <summary>
		/// A null documentType is allowed here: no record types are processed, both groups stay
		/// empty, and GetRecordType then returns StandAlone for every keyword type.
		/// </summary>
		internal AddOnlyKeywordModifier(Application app, DocumentType documentType, bool isUnindexedDocument = false)
			: base(app)
		{
			this.DocumentType = documentType;
			this.Package = new KeywordModificationPackage(app);
			this.TargetType = KeywordModifierTargetType.Document;
			_isUnindexedDocument = isUnindexedDocument;

			if (this.DocumentType != null)
			{
				//process keyword record types from document type.
				this.ProcessKeywordRecordTypes(this.DocumentType);
			}
		}

		internal AddOnlyKeywordModifier(Application app, FolderType folderType) : base(app)
		{
			this.Package = new KeywordModificationPackage(app);
			_folderType = folderType;

			this.TargetType = KeywordModifierTargetType.Folder;

			//process keyword record types from folder type.
			this.ProcessKeywordRecordTypes(folderType);
		}
		#endregion

		#region Unity Exposed API Methods 
		/// <summary>
		/// The applied check and the document-type check both run before the keyword is classified,
		/// so a closed modifier throws regardless of the keyword passed in.
		/// </summary>
		public virtual void AddKeyword(Keyword keyword)
		{
			this.VerifyNotApplied();
			this.VerifyDocumentType();

			this.DoKeywordAction(keyword, null, KeywordModificationPackage.KeywordActionType.Add);
		}

		/// <summary>
		/// Each typed overload resolves the keyword type, creates the keyword with CreateKeyword
		/// and then goes through AddKeyword(Keyword). Type lookup can therefore throw before the
		/// applied check runs.
		/// </summary>
		public virtual void AddKeyword(long keywordTypeID, string value)
		{
			AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		public virtual void AddKeyword(long keywordTypeID, decimal value)
		{
			AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		public virtual void AddKeyword(long keywordTypeID, double value)
		{
			AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		public virtual void AddKeyword(long keywordTypeID, DateTime value)
		{
			AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		public virtual void AddKeyword(long keywordTypeID, long value)
		{
			AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
		}

		/// <summary>
		/// The name-based overloads behave like the ID-based ones, and a null name is rejected
		/// inside GetKeywordType.
		/// </summary>
		public virtual void AddKeyword(string keywordTypeName, string value)
		{
			AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		public virtual void AddKeyword(string keywordTypeName, decimal value)
		{
			AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		public virtual void AddKeyword(string keywordTypeName, double value)
		{
			AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		public virtual void AddKeyword(string keywordTypeName, DateTime value)
		{
			AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		public virtual void AddKeyword(string keywordTypeName, long value)
		{
			AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
		}

		/// <summary>
		/// Queues a complete record for a multi-instance record type; standalone and
		/// single-instance keywords must go through AddKeyword instead.
		/// </summary>
		public virtual void AddKeywordRecord(EditableKeywordRecord keywordRecord)
		{
			this.VerifyNotApplied();

			if (keywordRecord == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordRecord");
			}

			// The record type must be one collected from this modifier's document type or folder
			// type. A record built for another container's type is refused here even if it is
			// multi-instance.
			if (!_multiInstanceTypes.ContainsKey(keywordRecord.KeywordRecordType))
			{
				string targetType = TargetType == KeywordModifierTargetType.Document ? "DocumentType" : "FolderType";
				string targetTypeName = TargetType == KeywordModifierTargetType.Document ? this.DocumentType.Name : _folderType.Name;
				throw new InvalidOperationException(
					"KeywordRecordType '" + keywordRecord.KeywordRecordType.Name + "' is not valid for " + targetType +
					" '" + targetTypeName + "'");
			}

			// The dictionary holds only multi-instance types, so a record that passed the check
			// above normally takes this branch.
			if (keywordRecord.KeywordRecordType.RecordType == RecordType.MultiInstance)
			{
				// Rejects keywords foreign to the record type and repeated keyword types before
				// anything is queued, so a bad record leaves the package unchanged.
				this.ValidateEditableRecord(keywordRecord);
				// The queued entry stores the record type ID, an InstanceID of -1 and the result
				// of Clone cast to KeywordList; that cast yields null if Clone returns another
				// type.
				var record = new KeywordModificationPackage.KeywordRecordInfo
				{
					Type = keywordRecord.KeywordRecordType.ID,
					InstanceID = -1,
					Keywords = keywordRecord.Keywords.Clone() as KeywordList
				};
				this.Package.AddedRecords.Add(record);
			}
			else
			{
				throw new InvalidOperationException(
					string.Format("Cannot Add KeywordRecord of type {0} named '{1}'",
						keywordRecord.KeywordRecordType.RecordType,
						keywordRecord.KeywordRecordType.Name));
			}
		}

		/// <summary>
		/// For a given keyword, the AddOnlyKeywordModifier will determine which type of keyword record this keyword should be associated with.
		/// </summary>
		/// <param name="keyword">The keyword that exists</param>
		/// <returns>The type of record type this keyword is associated with.</returns>
		public virtual RecordType GetRecordType(Keyword keyword)
		{
			if (keyword == null)
			{
				throw ArgumentExceptions.ObjectNull("keyword");
			}
			return GetRecordType(keyword.KeywordType);
		}

		/// <summary>
		/// For a given keyword Type, the AddOnlyKeywordModifier will determine which type of keyword record this keyword type should be associated with.
		/// </summary>
		/// <param name="keywordType">The keyword type that exists</param>
		/// <returns>The type of record type this keyword is associated with.</returns>
		public virtual RecordType GetRecordType(KeywordType keywordType)
		{
			if (keywordType == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordType");
			}

			// Single-instance membership is checked first, so a keyword type listed in both a
			// single-instance and a multi-instance record type is classified as SingleInstance.
			if (_singleInstanceTypes.Any(krt => krt.KeywordTypes.Any(kt => kt.ID == keywordType.ID)))
			{
				return RecordType.SingleInstance;
			}

			// Example: a keyword type found in no single-instance record type but in one
			// multi-instance record type returns MultiInstance. One found in neither group falls
			// through to StandAlone, even if the standalone record type does not list it.
			if (!_multiInstanceTypes.Keys.Any(krt => krt.KeywordTypes.Any(kt => kt.ID == keywordType.ID)))
			{
				return RecordType.StandAlone;
			}

			return RecordType.MultiInstance;
		}
		#endregion

		#region Internal Method

		protected void ChangesApplied()
		{
			_isApplied = true;
		}

		/// <summary>
		/// Throws only for a modifier marked as an unindexed document with no document type; the
		/// folder constructor and indexed documents always pass.
		/// </summary>
		protected void VerifyDocumentType()
		{
			if (_isUnindexedDocument && DocumentType == null)
			{
				throw new InvalidOperationException("DocumentType must be specified to perform this operation.");
			}
		}

		/// <summary>
		/// Once ChangesApplied has run, every guarded mutator reports the modifier as disposed.
		/// </summary>
		protected void VerifyNotApplied()
		{
			if (_isApplied)
			{
				throw Exceptions.ObjectDisposed(this);
			}
		}

		/// <summary>
		/// creates a KeywordAction item and adds it to the list
		/// </summary>
		internal void DoKeywordAction(Keyword keyword, Keyword oldValue, KeywordModificationPackage.KeywordActionType type)
		{
			// Used by AddKeyword, which always passes a null oldValue; the old value is stored
			// with the action unchanged.
			if (keyword == null)
			{
				throw ArgumentExceptions.ObjectNull("keyword");
			}

			RecordType recordType = GetRecordType(keyword);

			// Multi-instance keywords are refused here because they must arrive inside a record
			// through AddKeywordRecord.
			if (recordType == RecordType.SingleInstance || recordType == RecordType.StandAlone)
			{
				this.Package.KeywordActions.Add(new KeywordModificationPackage.KeywordAction(keyword, oldValue, type));
			}
			else
			{
				throw new InvalidOperationException(
					string.Format("Keyword {0} : '{1}' is not valid for {2} Keyword.",
						keyword.KeywordType.Name,
						keyword.Value,
						type));
			}
		}

		/// <summary>
		/// Validates the data in the keyword record.
		/// </summary>
		internal void ValidateEditableRecord(EditableKeywordRecord keywordRecord)
		{
			KeywordRecordType recordType = keywordRecord.KeywordRecordType;
			if (recordType == null)
			{
				throw ArgumentExceptions.Custom("keywordRecord",
					"Unable to validate keyword record without the record type defined.");
			}

			// Used as a set of keyword type IDs already seen in this record; only key presence
			// matters.
			var validatedKeywordTypeList = new Dictionary<long, bool>();
			foreach (Keyword keyword in keywordRecord.Keywords)
			{
				long keywordTypeId = keyword.KeywordType.ID;

				// Make sure the keyword is part of the record.
				if (recordType.KeywordTypes.Find(keywordTypeId) == null)
				{
					throw new InvalidOperationException("Unable to find keyword type '" + keyword.KeywordType.Name +
														"' in keyword record type '" + recordType.Name + "'");
				}

				// Throw an exception if there is more than one keyword of the same type exist in the same record.
				if (validatedKeywordTypeList.ContainsKey(keywordTypeId))
				{
					throw new InvalidOperationException("Invalid keyword record two keywords of type '" + keyword.KeywordType.Name + "' were found.");
				}
				// Example: a record holding two keywords of type 7 passes on the first and throws
				// on the second, because 7 is already a key.
				validatedKeywordTypeList.Add(keywordTypeId, false);
			}
		}
		#endregion

		#region Private Methods 

		/// <summary>
		/// Searches the standalone record type first, then the single-instance record types in list
		/// order. Multi-instance types are never searched, so their keyword types cannot be
		/// resolved by ID or name here.
		/// </summary>
		private KeywordType GetKeywordType(long keywordType)
		{
			KeywordType kt = _standaloneType.KeywordTypes.Find(keywordType);
			if (kt == null)
			{
				// Find is called only for its side effect: the predicate writes the match into kt
				// and returns true to stop at the first record type that holds it.
				_singleInstanceTypes.Find(
					krt =>
					{
						kt = krt.KeywordTypes.Find(keywordType);
						return kt != null;
					}
				);
			}
			if (kt == null)
			{
				throw ArgumentExceptions.Custom("keywordType", string.Format("Unable to get keyword type due to an issue with {0} value: {1}", "keywordType", keywordType));
			}
			return kt;
		}

		private KeywordType GetKeywordType(string keywordType)
		{
			if (keywordType == null)
			{
				throw ArgumentExceptions.ObjectNull("keywordType");
			}

			KeywordType kt = _standaloneType.KeywordTypes.Find(keywordType);
			if (kt == null)
			{
				_singleInstanceTypes.Find(
					krt =>
					{
						kt = krt.KeywordTypes.Find(keywordType);
						return kt != null;
					}
				);
			}
			if (kt == null)
			{
				throw ArgumentExceptions.Custom("keywordType",
					"Unable to get keyword type due to an issue with keywordType value: " + keywordType);
			}
			return kt;
		}

		/// <summary>
		/// Fills the three groups that GetRecordType, GetKeywordType and AddKeywordRecord depend
		/// on; both constructors call it before any other member can run.
		/// </summary>
		private void ProcessKeywordRecordTypes(IKeywordTypeContainer containerType)
		{
			foreach (KeywordRecordType recordType in containerType.KeywordRecordTypes)
			{
				switch (recordType.RecordType)
				{
					case RecordType.MultiInstance:
						// The dictionary check keeps a multi-instance record type from being
						// tracked twice if the container lists it more than once.
						if (!_multiInstanceTypes.ContainsKey(recordType))
						{
							_multiInstanceTypes.Add(recordType, false);
						}
						break;
					case RecordType.SingleInstance:
						_singleInstanceTypes.Add(recordType);
						break;
					case RecordType.StandAlone:
						// If several standalone record types are listed, the last one replaces the
						// earlier ones.
						_standaloneType = recordType;
						break;
					default:
						// Any record type value beyond the three handled cases aborts
						// construction.
						throw new NotImplementedException();
				}
			}
		}
		#endregion
	}
}
