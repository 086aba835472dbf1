using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Represents the keyword set that the primary key keyword (key type)
	/// can be searched from a Field Application.
	/// </summary>
	/// <remarks>
	/// The <c>KeySet</c> class in Core has this exact same function.
	/// </remarks>
	[Table]
	[DisplayName( "Field Application Keyword Set" )]
	[TypeConverter( typeof( FieldApplicationKeywordSetConverter ) )]
	public sealed class FieldApplicationKeywordSet : GenericDisconnectedObject<FieldApplicationKeywordSet>, ICacheable
	{
		/// <summary>
		/// Cache for KeySet, filled on first read.
		/// </summary>
		private KeySet _keyset;

		/// <summary>
		/// Gets/sets the Field App ID whose keyword set is defined.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long FieldAppID
		{
			// The only key column, so each application has at most one keyword set;
			// FieldApplication.KeywordSet relies on this.
			get { return GetValue<long>( "FieldAppID" ); }
			set { SetValue<long>( "FieldAppID", value ); }
		}

		/// <summary>
		/// Gets/sets the keyset that is the relationship between
		/// what a key type is and how it is included in a document
		/// type cross reference
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long KeysetID
		{
			get { return GetValue<long>( "KeysetID" ); }
			set { SetValue<long>( "KeysetID", value ); }
		}

		/// <summary>
		/// Gets/sets the primary (1st keyword) key type of this keyset.
		/// This is the keyword that the data in the keyset data is
		/// associated with.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long KeysetPrimaryKeywordTypeID
		{
			get { return GetValue<long>( "KeysetPrimaryKeywordTypeID" ); }
			set { SetValue<long>( "KeysetPrimaryKeywordTypeID", value ); }
		}

		/// <summary>
		/// The key type of the keyword that will be displayed in the list of results when performing a query search.
		/// </summary>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long KeysetDisplayKeywordTypeID
		{
			get
			{
				return GetValue<long>( "KeysetDisplayKeywordTypeID" );
			}
			set
			{
				SetValue<long>( "KeysetDisplayKeywordTypeID", value );
			}
		}

		/// <summary>
		/// Gets/sets the secondary (2nd keyword) key type. This is the
		/// keyword that will be searched with as well. If this value
		/// is 0, it is ignored.
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long KeysetQueryKeywordTypeID
		{
			get { return GetValue<long>( "KeysetQueryKeywordTypeID" ); }
			set { SetValue<long>( "KeysetQueryKeywordTypeID", value ); }
		}

		/// <summary>
		/// The key type whose keyset value restricts the primary values found. 0 (no such value)
		/// restricts nothing.
		/// </summary>
		[Column( DbType = "bigint NOT NULL DEFAULT '0'", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long SRFieldTypeID
		{
			get { return GetValue<long>( "SRFieldTypeID" ); }
			set { SetValue<long>( "SRFieldTypeID", value ); }
		}

		/// <summary>
		/// The key type whose keyset value restricts the displayed values found. 0 (no such value)
		/// restricts nothing.
		/// </summary>
		[Column( DbType = "bigint NOT NULL DEFAULT '0'", UpdateCheck = UpdateCheck.Never )]
		[Category( "Field Application Keyword Set Information" )]
		public long SupplementalTypeID
		{
			get { return GetValue<long>( "SupplementalTypeID" ); }
			set { SetValue<long>( "SupplementalTypeID", value ); }
		}

		/// <summary>
		/// Timestamp is used for objects that are enumerable down to the client level.
		/// The Timestamp column is part of the SQL Server's concurrency control.
		/// </summary>
		/// <remarks>
		/// Do not set Timestamp column yourself.  It should only be set from a call to
		/// <see cref="BaseObject.ApplyChanges(System.IO.TextWriter,ErrorClass&amp;)"/>.
		/// Also, it has a mapped type Byte[] (the SQL type is Timestamp) because that is the
		/// only way it can be mapped to be retreived from SQL properly.
		/// </remarks>
		[Column( Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always )]
		[Browsable( false )]
		protected override Binary Timestamp
		{
			get
			{
				return GetTimestamp();
			}
			set
			{
				SetTimestamp( value );
			}
		}

		/// <summary>
		/// Gets the <see cref="KeySet"/>-specific settings and data.
		/// </summary>
		[Category( "Field Application Keyword Set Information" )]
		public KeySet KeySet
		{
			get
			{
				if ( _keyset == null )
				{
					// A null result is not cached, so a missing keyset is queried again on each
					// read.
					_keyset = OnBaseDataContext.GetItemByID<KeySet>( KeysetID );
				}
				return _keyset;
			}
		}

		/// <summary>
		/// Gets the <see cref="FieldApplicationKeywordSetData">Keyset Data</see> local to this <see cref="FieldApplication"/>.
		/// Note that this data has already been decrypted.
		/// </summary>
		[Category( "Field Application Keyword Set Information" )]
		public IEnumerable<FieldApplicationKeywordSetData> KeysetData
		{
			// Runs the compiled query against the current context; the rows come back lazily on
			// enumeration.
			get { return CompiledQueries.FindKeysetData( OnBaseDataContext.Current, FieldAppID ); }
		}

		private KeySetData FindKeysetDataUsingQueryKeywordType( string queryValue )
		{
			// SingleOrDefault yields null when no keyset row holds the value and throws when more
			// than one does.
			return KeySet.FindData( KeysetQueryKeywordTypeID, queryValue ).SingleOrDefault();
		}

		/// <summary>
		/// Finds the primary key keyword of a <see cref="KeySetData"/>
		/// by searching for data with the given queryValue in its
		/// query key type.
		/// </summary>
		/// <param name="queryValue">
		/// The query keyword value that will be used to locate
		/// the primary keyword.
		/// </param>
		/// <returns>
		/// The primary keyword found with the given query keyword value,
		/// or null if it was not found, or if the Query Key Type is 0.
		/// </returns>
		public IKeywordValue FindPrimaryKeywordUsingQueryKeywordType( string queryValue )
		{
			// Stays null when no keyset row matches the query value.
			IKeywordValue result = null;

			KeySetData keySetData = FindKeysetDataUsingQueryKeywordType( queryValue );
			if ( keySetData != null )
			{
				// The row found by the query key type supplies its value for the primary key type.
				// A match on query type 12 returns that row's value under, for example, type 7.
				result = keySetData.KeysetValues.Find( KeysetPrimaryKeywordTypeID ).Value;
			}

			return result;
		}
	}
}
