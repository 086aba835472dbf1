using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// A set of Keywords that are of the same TypeID. The actual Keywords in the set
	/// follow the rules as defined in the <see cref="Meldanix.Unity.KeywordRecordType"/>. Like the
	/// KeywordRecordType, the actual Keywords are expanded from their TypeIDs to their
	/// corresponding object types when they are accessed through the <see cref="Meldanix.Unity.Document"/>,
	/// <see cref="Meldanix.Unity.Folder"/>, or <see cref="Meldanix.Unity.Workflow.Item"/>. This means that if two items are requested and
	/// both have keywords of the same type, those keywords will share the same <see cref="KeywordType"/>
	/// instances.
	/// </summary>
	/// <seealso cref="KeywordRecordType"/>
	/// <seealso cref="Keyword"/>
	public sealed class KeywordRecord : UnityObject, IIndexedByID, ICloneable, IEquatable<KeywordRecord>
	{
		#region InjectedDependencies

		#region Application

		internal KeywordRecord( Application app ) : base( app )
		{
			Keywords = new KeywordList();
		}

		#endregion

		#endregion

		#region Properties

		#region Instance

		/// <summary>
		/// The <see cref="KeywordRecordType"/> that describes which keywords can be
		/// associated with this keyword record from the document type.
		/// </summary>
		public KeywordRecordType KeywordRecordType
		{
			get
			{
				// Falls back to a lookup by TypeID only when no type was set directly; a TypeID of
				// zero or less gives null without a server call.
				return _keywordRecordType ?? ( TypeID > 0 ? Application.Core.KeywordRecordTypes.Find( TypeID ) : _keywordRecordType );
			}
			internal set
			{
				_keywordRecordType = value;
			}
		}
		private KeywordRecordType _keywordRecordType;

		/// <summary>
		/// The list of keywords of this record.
		/// </summary>
		public KeywordList Keywords { get; internal set; }
		/// <summary>
		/// As a keyword record type can be repeated, each instance of a grouping of
		/// keywords is identified by the ID. (A ID of -1 is often used to represent
		/// a new keyword record that has yet to be saved to the data source.)
		/// </summary>
		public long ID { get; internal set; }
		internal long TypeID { get; set; }

		#endregion

		#endregion

		#region Methods

		#region Public

		#region Instance

		/// <summary>
		/// Creates a <see cref="EditableKeywordRecord"/> from this keyword record.
		/// </summary>
		/// <returns>A keyword record that can be modified and deleted.</returns>
		public EditableKeywordRecord CreateEditableKeywordRecord()
		{
			return new EditableKeywordRecord( Application, this );
		}

		/// <summary>
		/// Creates a <see cref="QueryKeywordRecord"/> from this keyword record. The keyword
		/// record's keywords will be the same in the query keyword record.
		/// </summary>
		/// <returns>A keyword record that can be queried.</returns>
		public QueryKeywordRecord CreateQueryKeywordRecord()
		{
			return new QueryKeywordRecord( Application, KeywordRecordType, Keywords );
		}

		#endregion Instance

		#region Framework

		/// <summary>
		/// Overriden framework method. Determines equality by comparing the fields.
		/// </summary>
		/// <param name="obj">Object to compare against</param>
		/// <returns>true if equal, otherwise false</returns>
		[SuppressMessage( "Style", "IDE0065:Misplaced using directive", Justification = "Statement used to reduce code duplication" )]
		public override bool Equals( object obj )
		{
			return UnityObject.Equals<KeywordRecord>( obj, this );
		}

		/// <summary>
		/// Overriden framework method. Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code of the object.</returns>
		public override int GetHashCode()
		{
			// Multiplying by 29 and 29*29 spreads the three parts so that records with swapped ID
			// and TypeID values do not hash alike.
			return TypeID.GetHashCode() ^ ( ID.GetHashCode() * 29 ) ^ ( Keywords.GetHashCode() * 29 * 29 );
		}

		#endregion Framework

		#endregion Public

		#region Internal

		#region Instance

		/// <summary>
		/// Does nothing if a type is already resolved; the document type is only needed, and only
		/// checked for null, when it is not.
		/// </summary>
		internal void Initialize( DocumentType documentType )
		{
			if( KeywordRecordType == null )
			{
				if( documentType == null )
				{
					throw ArgumentExceptions.ObjectNull( nameof( documentType ) );
				}
				// If the document type has no record type with this TypeID, Find gives null and
				// the overload below throws.
				Initialize( documentType.KeywordRecordTypes.Find( TypeID ) );
			}
		}

		internal void Initialize( FolderType folderType )
		{
			if( KeywordRecordType == null )
			{
				if( folderType == null )
				{
					throw ArgumentExceptions.ObjectNull( nameof( folderType ) );
				}
				Initialize( folderType.KeywordRecordTypes.Find( TypeID ) );
			}
		}

		/// <summary>
		/// The first resolved type wins; later calls never replace it, and TypeID is then synced to
		/// the type's ID.
		/// </summary>
		internal void Initialize( KeywordRecordType type )
		{
			if( KeywordRecordType == null )
			{
				if( type == null )
				{
					throw ArgumentExceptions.ObjectNull( nameof( type ) );
				}
				KeywordRecordType = type;
				TypeID = KeywordRecordType.ID;
			}
		}

		/// <summary>
		/// Resolves through the application-wide list instead of a document or folder type, for
		/// records whose owner type is not at hand.
		/// </summary>
		internal void InitializeWithOverride()
		{
			Initialize( Application.Core.KeywordRecordTypes.Find( TypeID ) );
		}

		#endregion

		#region Framework

		public object Clone()
		{
			// MemberwiseClone shares the keyword list, so it is cloned separately to keep edits on
			// the copy away from the original.
			var copy = MemberwiseClone() as KeywordRecord;
			copy.Keywords = Keywords.Clone() as KeywordList;
			return copy;
		}

		public bool Equals( KeywordRecord other )
		{
			// Matches the hash code: records are equal only when TypeID, ID and the keyword lists
			// all agree.
			if( other == null || TypeID != other.TypeID )
			{
				return false;
			}
			return ID == other.ID && Keywords.Equals( other.Keywords );
		}

		#endregion Framework

		#endregion Internal

		#endregion Methods
	}
	public sealed class KeywordRecordList : IndexedList<KeywordRecord>
	{
		#region Constructors

		internal KeywordRecordList()
		{
		}

		#endregion

		#region Properties

		#region Instance

		/// <summary>
		/// This is a keyword record for document types that are completely blank
		/// (no keywords).
		/// </summary>
		internal KeywordRecord StandaloneKeywordRecord
		{
			get
			{
				// Records whose type cannot be resolved would throw here, because the predicate
				// dereferences KeywordRecordType.
				return Find( kr => kr.KeywordRecordType.RecordType == RecordType.StandAlone );
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Internal

		#region Static

		private static Predicate<KeywordRecord> GetKeywordBasedPredicate( Keyword searchKeyword )
		{
			// Matches on keyword equality, so a record that holds an equal keyword matches even if
			// the instance differs.
			return ( kr ) => kr.Keywords.Any( k => k.Equals( searchKeyword ) );
		}

		private static Predicate<KeywordRecord> GetKeywordRecordBasedPredicate( KeywordRecordType searchRecordType )
		{
			// Compares by type ID, not reference, so a cloned or reloaded record type still
			// matches.
			return ( kr ) => kr.KeywordRecordType.ID == searchRecordType.ID;
		}

		private static Predicate<KeywordRecord> GetKeywordTypeBasedPredicate( KeywordType searchKeywordType )
		{
			return ( kr ) => kr.Keywords.Any( k => k.KeywordType.ID == searchKeywordType.ID );
		}

		#endregion

		#endregion Internal

		#region Public

		#region Instance

		/// <summary>
		/// Finds the first keyword record that has the given keyword.
		/// </summary>
		/// <param name="searchKeyword">The keyword to search for.</param>
		/// <returns>The first matching keyword record, or <see langword="null"/> if not found.</returns>
		public KeywordRecord Find( Keyword searchKeyword )
		{
			if( searchKeyword == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchKeyword ) );
			}
			return Find( GetKeywordBasedPredicate( searchKeyword ) );
		}

		/// <summary>
		/// Finds the first keyword record matching the given keyword record type.
		/// </summary>
		/// <param name="searchRecordType">The keyword record type to search for.</param>
		/// <returns>The first matching keyword record, or <see langword="null"/> if not found.</returns>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public KeywordRecord Find( KeywordRecordType searchRecordType )
		{
			if( searchRecordType == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchRecordType ) );
			}
			return Find( GetKeywordRecordBasedPredicate( searchRecordType ) );
		}

		/// <summary>
		/// Finds the first keyword record that has a keyword of the given keyword type.
		/// </summary>
		/// <param name="searchKeywordType">The keyword type to search for.</param>
		/// <returns>The first matching keyword record, or <see langword="null"/> if not found.</returns>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public KeywordRecord Find( KeywordType searchKeywordType )
		{
			if( searchKeywordType == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchKeywordType ) );
			}
			return Find( GetKeywordTypeBasedPredicate( searchKeywordType ) );
		}

		/// <summary>
		/// Finds all keyword records that have the given keyword.
		/// </summary>
		/// <param name="searchKeyword">The keyword to search for.</param>
		/// <returns>All matching keyword records, or an empty list if not found.</returns>
		public KeywordRecordList FindAll( Keyword searchKeyword )
		{
			// The result is a new list; changes to it do not affect this one.
			var matches = new KeywordRecordList();
			if( searchKeyword == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchKeyword ) );
			}
			foreach( var match in FindAll( GetKeywordBasedPredicate( searchKeyword ) ) )
			{
				matches.Add( match );
			}
			return matches;
		}

		/// <summary>
		/// Finds all keyword records matching the given keyword record type.
		/// </summary>
		/// <param name="searchRecordType">The keyword record type to search for.</param>
		/// <returns>All matching keyword records, or an empty list if not found.</returns>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public KeywordRecordList FindAll( KeywordRecordType searchRecordType )
		{
			var matches = new KeywordRecordList();
			if( searchRecordType == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchRecordType ) );
			}
			foreach( var match in FindAll( GetKeywordRecordBasedPredicate( searchRecordType ) ) )
			{
				matches.Add( match );
			}
			return matches;
		}

		/// <summary>
		/// Finds all keyword records that have a keyword of the given keyword type.
		/// </summary>
		/// <param name="searchKeywordType">The keyword type to search for.</param>
		/// <returns>All matching keyword records, or an empty list if not found.</returns>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public KeywordRecordList FindAll( KeywordType searchKeywordType )
		{
			var matches = new KeywordRecordList();
			if( searchKeywordType == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( searchKeywordType ) );
			}
			foreach( var match in FindAll( GetKeywordTypeBasedPredicate( searchKeywordType ) ) )
			{
				matches.Add( match );
			}
			return matches;
		}

		#endregion Instance

		#endregion Public

		#endregion
	}
}
