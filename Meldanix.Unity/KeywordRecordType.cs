using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
	/// <summary>
	/// The definition of a repeatable keyword record. A keyword record is a collection of keywords, each of
	/// a designated keyword type, that are part of the same set of keywords (bases, ie: line item on an invoice).
	/// A keyword type can be repeated within multiple keyword records of the same document. A keyword record
	/// type can be of type StandAlone if all its keywords are blank. Otherwise, they would have to have at
	/// least one Primary, Dependent, or SecondaryDependent keyword. If a keyword record type has more than one
	/// Primary keywords, it will have to be keyed into by all of the Primary keywords. That is, all Primary
	/// keywords have to be non-blank on a document for the keyword record to be required. All Dependent and
	/// SecondaryDependent keywords are required if all the Primary keywords are non-blank. If one of the
	/// Dependent keywords is non-blank, then the SecondaryDependent keywords are required as well. In addition,
	/// the behavior of the keyword record and the user interface can be changed by the KeywordRecordType
	/// Behavior object.
	/// </summary>
	public sealed class KeywordRecordType : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Constructors

		internal KeywordRecordType( Application app ) : base( app )
		{

		}

		internal KeywordRecordType( Application app, long id ) : this( app )
		{
			ID = id;
		}

		#endregion

		#region Properties

		#region Instance

		/// <summary>
		/// The collection of keyword types associated with the keyword record type.
		/// </summary>
		[SuppressMessage( "Usage", "CA2227:Collection properties should be read only", Justification = "Don't want a new list created every time referenced" )]
		[SuppressMessage( "Usage", "CA1819:Properties should not return arrays", Justification = "Delayed construction/duplicates created when retrieving as read-only list." )]
		public KeywordTypeList KeywordTypes { get; internal set; } = new KeywordTypeList();
		/// <summary>
		/// The type of the keyword record.
		/// </summary>
		public RecordType RecordType { get; internal set; }
		/// <summary>
		/// The unique ID of the keyword record type.
		/// </summary>
		public long ID { get; internal set; }
		/// <summary>
		/// The unique name of the keyword record type.
		/// </summary>
		public string Name { get; internal set; }
		private string _translatedName;
		/// <summary>
		/// The translated name (if available) for the keyword record type.
		/// If no translation was available, this will return the <see cref="Name"/>.
		/// </summary>
		public string TranslatedName
		{
			get
			{
				return _translatedName ?? Name;
			}
			internal set
			{
				_translatedName = value;
			}
		}
		internal string KeywordTypeIDs { get; set; }

		#endregion

		#endregion

		#region Methods

		#region Instance

		/// <summary>
		/// Creates a <see cref="EditableKeywordRecord"/> with a list
		/// of all parent keyword type's keywords that are set as blank.
		/// </summary>
		/// <returns>An object used to identify a document's keyword record to associate to a document.</returns>
		public EditableKeywordRecord CreateEditableKeywordRecord()
		{
			var recordToModify = new KeywordRecord( Application );
			recordToModify.Initialize( this );
			recordToModify.Keywords = new KeywordList();
			return new EditableKeywordRecord( Application, recordToModify );
		}

		/// <summary>
		/// Creates an <see cref="QueryKeywordRecord"/> with a list
		/// of all parent keyword type's keywords that are set as blank.
		/// </summary>
		/// <returns>An object that can be used to as a search parameter for querying by keywords.</returns>
		public QueryKeywordRecord CreateQueryKeywordRecord()
		{
			return new QueryKeywordRecord( Application, this );
		}

		#endregion Instance

		#region Framework

		/// <summary>
		/// Overriden framework method. Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code of the object.</returns>
		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		#endregion Framework

		#endregion Methods

		#region Internal

		#region Framework

		internal KeywordRecordType Clone()
		{
			var copy = MemberwiseClone() as KeywordRecordType;
			copy.KeywordTypes = new KeywordTypeList();
			if( KeywordTypes != null )
			{
				foreach( var keywordType in KeywordTypes )
				{
					copy.KeywordTypes.Add( keywordType );
				}
			}
			return copy;
		}

		#endregion

		#endregion Methods
	}
	public class KeywordRecordTypeList : SearchableIndexedList<KeywordRecordType>
	{
		#region Constructors

		internal KeywordRecordTypeList() : base()
		{
		}

		#endregion

		#region Methods

		#region Instance

		/// <summary>
		/// Finds the first <see cref="KeywordType"/> with the given ID/GUID.
		/// </summary>
		/// <param name="keywordTypeId">The ID/GUID of the keyword type to search for.</param>
		/// <returns>The first matching <see cref="KeywordType"/>, or <see langword="null"/> if not found.</returns>
		public KeywordType FindKeywordType( long keywordTypeId )
		{
			KeywordType kt = null;
			// Find is used only to stop at the first hit; the lambda stores the match in kt as a
			// side effect, and kt stays null if none is found.
			Find( krt => ( kt = krt.KeywordTypes.Find( keywordTypeId ) ) != null );
			return kt;
		}

		/// <summary>
		/// Finds the first <see cref="KeywordType"/> with the given name.
		/// </summary>
		/// <param name="keywordTypeName">The name of the keyword type to search for (case insensitive).</param>
		/// <returns>The first matching <see cref="KeywordType"/>, or <see langword="null"/> if not found.</returns>
		public KeywordType FindKeywordType( string keywordTypeName )
		{
			if( string.IsNullOrEmpty( keywordTypeName ) )
			{
				throw ArgumentExceptions.StringNullOrEmpty( nameof( keywordTypeName ), keywordTypeName );
			}
			KeywordType kt = null;
			// Same side-effect search by name; the empty-name check above makes this throw, not
			// return null, on bad input.
			Find( krt => ( kt = krt.KeywordTypes.Find( keywordTypeName ) ) != null );
			return kt;
		}

		#endregion Instance

		#endregion Methods
	}
	internal class KeywordRecordTypeListImplementation : KeywordRecordTypeList, IEnumerable
	{
		#region Constructors

		public KeywordRecordTypeListImplementation( Application app )
		{
			Application = app;
		}

		#endregion

		#region Fields

		#region Instance

		private Application Application { get; }

		#endregion

		#endregion

		#region Properties

		#region Instance

		public override int Count
		{
			get
			{
				return GetKeywordRecordTypeList().Count;
			}
		}

		public override KeywordRecordType this[ int index ]
		{
			get
			{
				return GetKeywordRecordTypeList()[ index ];
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Instance

		public override bool Contains( KeywordRecordType item )
		{
			// A cached item with this ID is treated as authoritative: a different instance with
			// the same ID is compared against it instead of the full list.
			if( item != null && Application.TryGetUserItem( item.ID, out KeywordRecordType foundItem ) )
			{
				return EqualityComparer<KeywordRecordType>.Default.Equals( item, foundItem );
			}
			return GetKeywordRecordTypeList().Contains( item );
		}

		public override void CopyTo( KeywordRecordType[] array, int arrayIndex )
		{
			if( array == null )
			{
				throw new ArgumentNullException( "array" );
			}
			if( arrayIndex < 0 )
			{
				throw new ArgumentOutOfRangeException( "arrayIndex" );
			}
			if( arrayIndex > array.Length )
			{
				throw new ArgumentException( "arrayIndex" );
			}
			GetKeywordRecordTypeList().CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// If the item is not found, the cache will automatically be updated to mark the item as null, so if a new item
		/// is added with the same ID in the future, the cache will not try to give you the now-stale data.
		/// Not thread-safe with the other Find and GetKeywordRecordTypeList methods.
		/// </summary>
		public override KeywordRecordType Find( long id )
		{
			// Negative IDs (such as -1 for unsaved records) are answered with null without asking
			// the server.
			if( id < 0 )
			{
				return null;
			}
			if( !Application.TryGetUserItem( id, out KeywordRecordType item ) )
			{
				item = Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypesByIdsOrNames( new List<long> { id }, null )?.FirstOrDefault();
				// A null result is cached too, so repeated misses for the same ID do not call the
				// server again.
				Application.AddItemToCache( item );
			}
			return item;
		}

		/// <summary>
		/// If the item is not found, the cache will automatically be updated to mark the item as null, so if a new item
		/// is added with the same name in the future, the cache will not try to give you the now-stale data.
		/// Not thread-safe with the other Find and GetKeywordRecordTypeList methods.
		/// </summary>
		public override KeywordRecordType Find( string name )
		{
			if( string.IsNullOrEmpty( name ) )
			{
				// Null or empty names return null here, unlike
				// KeywordRecordTypeList.FindKeywordType, which throws.
				return null;
			}
			if( !Application.TryGetUserItem( name, out KeywordRecordType item ) )
			{
				item = Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypesByIdsOrNames( null, new List<string> { name } )?.FirstOrDefault();
				Application.AddItemToCache( item );
			}
			return item;
		}

		public override IEnumerator<KeywordRecordType> GetEnumerator()
		{
			return GetKeywordRecordTypeList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IList<KeywordRecordType> GetKeywordRecordTypeList()
		{
			if( !Application.TryGetUserList( out IList<KeywordRecordType> items ) )
			{
				// The full list is fetched once and cached; Count, the indexer, CopyTo and
				// enumeration all read from it.
				items = Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypes();
				Application.AddUserListToCache( items );
			}
			return items;
		}

		#endregion

		#endregion
	}
}
