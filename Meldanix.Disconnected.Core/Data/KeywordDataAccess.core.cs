/*
 * Reads and writes document keywords in the disconnected data context. It converts DocumentKeyword
 * rows into Keyword, KeywordList and KeywordRecord objects, and converts them back. Loads group
 * rows either by keyword type or by keyword record ID, and the two CreateKeywordList overloads
 * build each keyword through DisconnectedSession.Current. Saves assign sequence numbers, copy
 * keyword values onto new rows and hand them to OnBaseDataContext.Current.Persist. Deletes build
 * filtered queries and pass them to DeleteAll. Standalone keywords are written with
 * KeywordRecordID -1, and the single-keyword deletes select on that marker.
 */
using Meldanix.Disconnected.Core.DataContexts;
using System;
using Meldanix.Core;
using System.Linq;
using System.Linq.Expressions;
using Meldanix.Common.Core;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Logging;
using System.Data.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Core.Data;

namespace Meldanix.Disconnected.Core.Data
{
	/// <summary>
	/// Query for and persist keywords from the document datasource.
	/// </summary>
	internal sealed class KeywordDataAccessDisconnected : IKeywordDataAccess
	{
		/// <summary>
		/// Builds an expression tree by hand and compiles it once into QueryKeywordsByRecord. In
		/// query form it is DocumentKeywords filtered by the document's LocalID, the record ID and
		/// the record type ID, then ordered by SequenceNum, as the commented query below shows.
		/// </summary>
		static KeywordDataAccessDisconnected()
		{
			// The first four parameters become the compiled delegate's inputs in this order:
			// context, document, record ID, record type ID. dkw is the lambda parameter shared by
			// every predicate and by the ordering selector.
			ParameterExpression param = Expression.Parameter( typeof( OnBaseDataContext ), "context" );
			ParameterExpression document    = Expression.Parameter( typeof( DocumentDataObject ), "document" );
			ParameterExpression keywordRecordID = Expression.Parameter( typeof( long ), "keywordRecordID");
			ParameterExpression keywordRecordTypeID = Expression.Parameter( typeof( long ), "keywordRecordTypeID" );
			ParameterExpression dkw = Expression.Parameter( typeof( DocumentKeyword ), "dkw" );


			// Each Single lookup picks the generic Queryable overload that takes exactly a source
			// and an Expression<Func<...>>. This excludes Where's index-taking Func<T,int,bool>
			// form and OrderBy's comparer overload, and Single throws if the match is not unique.
			// Calls nest inside out: DocumentKeywords, then Where on DocumentID, KeywordRecordID
			// and KeywordRecordTypeID in turn, with OrderBy on SequenceNum outermost.
			MethodCallExpression whereDoc = Expression.Call( typeof( Queryable ).GetMethods().Single(
				m =>  m.Name == "OrderBy" && 
						m.IsGenericMethodDefinition && 
						m.IsStatic == true && 
						m.GetGenericArguments().Length == 2 && 
						m.GetParameters().Length == 2 && 
						m.ReturnType == typeof(IOrderedQueryable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
						m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(
							new Type[]{
								typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]),
								typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]))
							}
						)
			).MakeGenericMethod( typeof( DocumentKeyword ), typeof(long) ),

			new Expression[] {

				Expression.Call( typeof( Queryable ).GetMethods().Single(
					m =>  m.Name == "Where" && 
						m.IsGenericMethodDefinition && 
						m.IsStatic == true && 
						m.GetGenericArguments().Length == 1 && 
						m.GetParameters().Length == 2 && 
						m.ReturnType == typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
						m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(
							new Type[]{
								typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]),
								typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)))
							}
						)
				).MakeGenericMethod( typeof( DocumentKeyword ) ),

				new Expression[] {

					Expression.Call( typeof( Queryable ).GetMethods().Single(
					m =>  m.Name == "Where" && 
							m.IsGenericMethodDefinition && 
							m.IsStatic == true && 
							m.GetGenericArguments().Length == 1 && 
							m.GetParameters().Length == 2 && 
							m.ReturnType == typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
							m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(
								new Type[]{
									typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]),
									typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)))
								}
							)
					).MakeGenericMethod( typeof( DocumentKeyword ) ),
						new Expression[] {
							Expression.Call( typeof( Queryable ).GetMethods().Single(
							m =>  m.Name == "Where" && 
									m.IsGenericMethodDefinition && 
									m.IsStatic == true && 
									m.GetGenericArguments().Length == 1 && 
									m.GetParameters().Length == 2 && 
									m.ReturnType == typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
									m.GetParameters().Select(p1 => p1.ParameterType).SequenceEqual(
										new Type[]{
											typeof(IQueryable<>).MakeGenericType(m.GetGenericArguments()[0]),
											typeof(Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool)))
										}
									)
							).MakeGenericMethod( typeof( DocumentKeyword ) ),
								new Expression[] {
									Expression.Property( param, typeof( OnBaseDataContext ).GetMethod( "get_DocumentKeywords" ) ),
									Expression.Quote(
										Expression.Lambda<Func<DocumentKeyword, bool>>(
											Expression.Equal( Expression.Property( dkw, typeof( DocumentKeyword ).GetMethod( "get_DocumentID" ) ) , Expression.Property( document, typeof( DocumentDataObject ).GetMethod( "get_LocalID" ) ) ),
											dkw
										)
									)
								}
							),
							Expression.Quote(
								Expression.Lambda<Func<DocumentKeyword, bool>>(
									Expression.Equal( Expression.Property( dkw, typeof( DocumentKeyword ).GetMethod( "get_KeywordRecordID" ) ) , keywordRecordID ),
									dkw
								)
							)
						}
					),
					Expression.Quote( Expression.Lambda<Func<DocumentKeyword, bool>>( Expression.Equal( Expression.Property( dkw, typeof( DocumentKeyword ).GetMethod( "get_KeywordRecordTypeID" ) ), keywordRecordTypeID ), dkw ) )
				}
			),
			Expression.Quote( Expression.Lambda<Func<DocumentKeyword, long>>( Expression.Property( dkw, typeof( DocumentKeyword ).GetMethod( "get_SequenceNum" ) ), dkw ) )
			}
			);


			//context.DocumentKeywords.Where( dkw => dkw.DocumentID == document.LocalID ).Where( dkw => dkw.KeywordRecordID == keywordRecordID ).Where( dkw => dkw.KeywordRecordTypeID == keywordRecordTypeID ).OrderBy( dkw => dkw.SequenceNum );
			QueryKeywordsByRecord = CompiledQuery.Compile( Expression.Lambda<Func<OnBaseDataContext, DocumentDataObject, long, long, IEnumerable<DocumentKeyword>>>( whereDoc, param, document, keywordRecordID, keywordRecordTypeID ) );
		} //end: KeywordDataAccessDisconnected()


		/// <seealso cref="IKeywordDataAccess" />
		public KeywordList LoadStandardKeywordTypes( KeywordTypeList keywordTypes, KeyQueryType queryType, Int64 id )
		{
			// The outer source is an in-memory array, so this runs as LINQ to Objects: the table
			// is enumerated for each keyword type and both filters run in memory. Grouping by kt
			// makes each group's key the KeywordType that CreateKeywordList needs, and a type with
			// no matching rows yields no group and no keyword.
			return CreateKeywordList( from kt in keywordTypes.ToArray()
					from dk in OnBaseDataContext.Current.DocumentKeywords
					where dk.DocumentID == id
					where dk.KeywordTypeID == kt.ID
					group dk by kt into grouping
					select grouping );
		} //end: LoadStandardKeywordTypes()


		/// <summary>
		/// Convert groupings of <see cref="DocumentKeyword"/> data into <see cref="KeywordList"/>.
		/// <para>
		/// Accepts groupings of <see cref="DocumentKeyword"/> objects keyed by their <see cref="KeywordType"/>.
		/// </para>
		/// </summary>
		/// <seealso cref="KeywordDataAccessDisconnected.LoadStandardKeywordTypes"/>
		/// <seealso cref="KeywordDataAccessDisconnected.LoadStandardKeywordByType"/>
		private static KeywordList CreateKeywordList( IEnumerable<IGrouping<KeywordType, DocumentKeyword>> keywordGroupings )
		{
			// Every row in a group becomes one keyword of the group's key type. The output order
			// follows group order, then row order within each group.
			KeywordList kwList = new KeywordList();

			foreach ( var kt in keywordGroupings )
			{
				foreach ( var dk in kt )
				{
					var keywordType = kt.Key;
					// A fresh value object is created for each row, so keywords in the result
					// never share a value instance.
					IKeywordValue kwValue = KeywordValueUtility.CreateKeywordValue( DisconnectedSession.Current, keywordType );

					// For a blank row, RawValue is not copied and the value stays as the factory
					// created it.
					if ( !dk.IsBlank )
					{
						kwValue.RawValue = dk.RawValue;
					}

					Keyword loadedKeyword = Keyword.LoadKeyword( DisconnectedSession.Current, keywordType, kwValue );
					kwList.Add( loadedKeyword );
				}
			}

			return kwList;
		} //end: CreateKeywordList()


		/// <summary>
		/// Convert <see cref="DocumentKeyword"/> data into <see cref="KeywordList"/>.
		/// <para>
		/// Accepts an enumerable that contains <see cref="DocumentKeyword"/> objects.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Newly created keyword values do <i>not</i> set <see cref="IKeywordValue.Owner"/>.
		/// </remarks>
		/// <seealso cref="KeywordDataAccessDisconnected.LoadKeywordRecord"/>
		private static KeywordList CreateKeywordList( IEnumerable<DocumentKeyword> keywordData )
		{
			// The keyword type is resolved per row from KeywordTypeID against the session's data
			// source name, so one call can handle rows of mixed types. The value is created
			// through the type, not through KeywordValueUtility.
			KeywordList kwList = new KeywordList();

			foreach ( DocumentKeyword dk in keywordData )
			{
				KeywordType keywordType = KeywordType.FromID( DisconnectedSession.Current.DataSourceName, dk.KeywordTypeID );

				IKeywordValue kwValue = keywordType.CreateKeywordValue( DisconnectedSession.Current );

				if ( !dk.IsBlank )
				{
					kwValue.RawValue = dk.RawValue;
				}

				kwList.Add( Keyword.LoadKeyword( DisconnectedSession.Current, keywordType, kwValue ) );
			}

			return kwList;
		} //end: CreateKeywordList(IEnumerable<DocumentKeyword>)


		/// <seealso cref="IKeywordDataAccess.LoadStandardKeywordByType" />
		public KeywordList LoadStandardKeywordByType( KeywordType keywordType, KeyQueryType queryType, Int64 id )
		{
			// Wraps the single type in a one-element list and reuses LoadStandardKeywordTypes, so
			// filtering and conversion are identical for both entry points.
			KeywordTypeList keywordTypes = new KeywordTypeList( 1 );
			keywordTypes.Add( keywordType );

			return LoadStandardKeywordTypes( keywordTypes, queryType, id );
		} //end: LoadStandardKeywordByType()


		/// <summary>
		/// Assigned once by the static constructor. It takes a context, a document matched by
		/// LocalID, a record ID and a record type ID, and yields rows ordered by SequenceNum.
		/// </summary>
		private static Func<OnBaseDataContext, DocumentDataObject, long, long, IEnumerable<DocumentKeyword>> QueryKeywordsByRecord;

		/// <seealso cref="IKeywordDataAccess.LoadKeywordRecord" />
		public KeywordRecordList LoadKeywordRecord( KeywordRecordType keywordRecordType, KeyQueryType queryType, Int64 id )
		{
			// Each KeywordRecordID group is one record instance, and its rows are ordered by
			// SequenceNum so keywords come back in insertion order. For example, rows with record
			// IDs 7, 7 and 9 produce two records, the first holding two keywords.
			var result =
				from dkw in OnBaseDataContext.Current.DocumentKeywords
				where dkw.DocumentID == id
				where dkw.KeywordRecordTypeID == keywordRecordType.ID
				group dkw by dkw.KeywordRecordID into kr
				select new
				{
					krid = kr.Key,
					kws = kr.OrderBy( dkw => dkw.SequenceNum )
				};


			KeywordRecordList keywordRecordList = new KeywordRecordList();

			foreach ( var krGroup in result )
			{
				KeywordList keywordList = CreateKeywordList( krGroup.kws );
				KeywordRecord kwRecord = keywordRecordType.CreateKeywordRecord( DisconnectedSession.Current, keywordList );
				// Marks the built record as already stored rather than new.
				kwRecord.IsNew = false;

				// Only multi-instance records take the stored record ID. InsertKeywordRecord
				// writes 0 for other types, so their group key carries no instance identity.
				if ( kwRecord.Type == KeywordStorageType.MultiInstance )
				{
					kwRecord.ID = krGroup.krid;
				}

				keywordRecordList.Add( kwRecord );
			}

			return keywordRecordList;
		} //end: LoadKeywordRecord()


		/// <seealso cref="IKeywordDataAccess.SaveKeyword" />
		public void SaveKeyword( Keyword keyword, KeyQueryType queryType, Int64 id )
		{
			try
			{
				// Blank keywords produce no row, and their IsDirty and IsNew flags are left
				// unchanged.
				if ( keyword.IsBlank ) return;

				// Standalone rows take their sequence number from the shared MaxKeys counter.
				// Record rows instead number from 0 within each record.
				Int64 seqNum = OnBaseDataContext.Current.GetNextID( MaxKeys.KeywordSequenceNum );

				// KeywordRecordID -1 with record type 0 marks the row as a standalone keyword;
				// DeleteKeyword and DeleteKeywords match only -1. The currency format ID is 0 when
				// the keyword has no currency format.
				var doc = new DocumentKeyword {
					SequenceNum = seqNum,
					KeywordRecordID = -1,
					DocumentID = id,
					KeywordRecordTypeID = 0,
					KeywordTypeID = keyword.KeywordType.ID,

					CurrencyFormatID = ( keyword.HasCurrencyFormat ) ? keyword.CurrencyFormat.ID : 0
				};

				doc.CopyValueFrom( keyword );

				// RecordStatus.New makes Persist treat the row as an insert.
				OnBaseDataContext.Current.Persist( doc, RecordStatus.New );

				// mark keyword as old...
				keyword.IsDirty = false;
				// These flags are cleared only after Persist returns, so a save that throws leaves
				// the keyword still dirty and new.
				keyword.IsNew = false;

				// The stored value becomes the old value. DeleteKeyword later locates the row from
				// this old value, so the two must match.
				keyword.CopyValueToOld();
			}
			catch ( Exception ex )
			{
				// Errors are logged and then rethrown, so the caller learns that the save
				// failed.
				ErrorViewerWriter.Write( ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error );

				// The exception itself is already logged above; this block adds keyword details.
				// The format puts the exception message ({5}) first, then newline-separated lines
				// for type name, type ID, value data type and document ID.
				if ( keyword != null )
				{
					string type = keyword.RawValue.GetType().ToString();
					ErrorViewerWriter.WriteMessage( "{5}{3}\tKeyword Type: '{0}' ({1}) {3}\tValue Data Type: {2} {3}\tDocument ID: {4}",
						keyword.KeywordType.Name,
						keyword.KeywordType.ID,
						type,
						Environment.NewLine,
						id,
						ex.Message
					);
				}

				// A bare throw rethrows with the original stack trace intact.
				throw;
			}
		} //end: SaveKeyword()


		/// <seealso cref="IKeywordDataAccess.InsertKeywordRecord" />
		public Boolean InsertKeywordRecord( KeywordRecord record, KeyQueryType queryType, Int64 id, DateTime modifiedDate )
		{
			// Single-instance record types keep 0 as the record ID. Multi-instance types draw a
			// new ID from the counter, so each instance forms its own group in LoadKeywordRecord.
			Int64 krID = 0;

			if ( record.KeywordRecordType.IsMultiInstance() )
			{
				krID = OnBaseDataContext.Current.GetNextID( MaxKeys.MultiInstanceKeywordRecordID );
			}

			// Numbering restarts at 0 for each record. Three keywords get 0, 1 and 2, which is the
			// order LoadKeywordRecord restores.
			int seqNum = 0;
			foreach ( Keyword keyword in record.Keywords )
			{
				var doc = new DocumentKeyword {
					SequenceNum = seqNum++,
					KeywordRecordID = krID,
					DocumentID = id,
					KeywordRecordTypeID = record.KeywordRecordType.ID,
					KeywordTypeID = keyword.KeywordType.ID,

					CurrencyFormatID = ( keyword.HasCurrencyFormat ) ? keyword.CurrencyFormat.ID : 0
				};

				doc.CopyValueFrom( keyword );

				OnBaseDataContext.Current.Persist( doc, RecordStatus.New );
			}

			// This is the only return, so a completed insert yields true and a failure surfaces as
			// an exception.
			return true;
		} //end: InsertKeywordRecord()


		/// <seealso cref="IKeywordDataAccess.UpdateKeywordRecord" />
		public Boolean UpdateKeywordRecord( KeywordRecord keywordRecord, KeyQueryType queryType, Int64 id, DateTime modifiedDate )
		{
			// seq tracks the highest existing SequenceNum so appended rows follow it. Existing 0,
			// 1, 2 give new rows 3 and 4; with no matches, seq stays -1 and new rows start at 0.
			long seq = -1;
			var newKeywords = new List<Keyword>();

			// The rows are keyed by KeywordTypeID. ToDictionary throws ArgumentException if two
			// stored rows of this record share a keyword type.
			var dictDbKW = OnBaseDataContext.Current.DocumentKeywords
				.Where( dbkeyword => dbkeyword.DocumentID == id )
				.Where( dbkeyword => dbkeyword.KeywordRecordID == keywordRecord.ID )
				.Where( dbkeyword => dbkeyword.KeywordRecordTypeID == keywordRecord.KeywordRecordTypeID )
				.ToDictionary( k => k.KeywordTypeID );

			foreach ( Keyword keyword in keywordRecord.Keywords )
			{
				DocumentKeyword dbKeyword = null;

				if ( dictDbKW.TryGetValue( keyword.KeywordType.ID, out dbKeyword ) )
				{
					// Only StringValue changes on an existing row, and no Persist call is made for
					// it here.
					dbKeyword.StringValue = keyword.NormalizedString;
					seq = Math.Max( seq, dbKeyword.SequenceNum );
				}
				else
				{
					// Keywords whose type has no stored row in this record are collected and
					// appended afterwards, so sequence numbers are assigned only once the maximum
					// is known.
					newKeywords.Add( keyword );
				}
			}//end: foreach()


			// add in any new keywords...
			if ( newKeywords.Count > 0 )
			{
				foreach ( Keyword keyword in newKeywords )
				{
					// New rows reuse the record's existing ID and record type, so they load back
					// as part of the same record instance.
					var doc = new DocumentKeyword {
						SequenceNum = ++seq,
						KeywordRecordID = keywordRecord.ID,
						DocumentID = id,
						KeywordRecordTypeID = keywordRecord.KeywordRecordType.ID,
						KeywordTypeID = keyword.KeywordType.ID,

						CurrencyFormatID = ( keyword.HasCurrencyFormat ) ? keyword.CurrencyFormat.ID : 0
					};

					doc.CopyValueFrom( keyword );

					OnBaseDataContext.Current.Persist( doc, RecordStatus.New );
				}
			}

			// The only return value here is false, whereas InsertKeywordRecord and
			// DeleteKeywordRecord return true.
			return false;
		} //end: UpdateKeywordRecord()


		/// <seealso cref="IKeywordDataAccess.DeleteKeyword" />
		public void DeleteKeyword( Keyword keyword, KeyQueryType queryType, Int64 id )
		{
			// The target is built from the keyword's old value, normalized and then encrypted.
			// Rows are matched on EncryptedRawValue, so the match relies on Encrypt producing the
			// same text the stored row holds.
			string localizedOldTargetValue = KeywordValueUtility.NormalizedFromLocalized( DisconnectedSession.Current, keyword.KeywordType, keyword.GetOldLocalizedString() );
			string encryptedTargetValue = EncryptionManager.Instance.Encrypt( localizedOldTargetValue );

			IEnumerable<DocumentKeyword> data;

			// can't delete currency values based on just the keywordRecordId/storedvalue...
			if ( keyword.DataType == KeywordDataType.SpecificCurrency )
			{
				// Currency rows also match on the old currency format ID, because equal amounts
				// can be stored under different formats.
				data = OnBaseDataContext.Current.DocumentKeywords
					.Where( kw => kw.DocumentID == id )
					.Where( kw => kw.KeywordTypeID == keyword.KeywordType.ID )
					.Where( kw => kw.KeywordRecordID == -1 )
					.Where( kw => kw.EncryptedRawValue == encryptedTargetValue )
					.Where( kw => kw.CurrencyFormatID == keyword.OldCurrencyFormat.ID );
			}
			else
			{
				// Every standalone row of this type with an equal stored value is deleted, so
				// duplicates of one value on the document are removed together.
				data = OnBaseDataContext.Current.DocumentKeywords
					.Where( kw => kw.DocumentID == id )
					.Where( kw => kw.KeywordTypeID == keyword.KeywordType.ID )
					.Where( kw => kw.KeywordRecordID == -1 )
					.Where( kw => kw.EncryptedRawValue == encryptedTargetValue );
			}

			OnBaseDataContext.Current.DeleteAll( data );
		} //end: DeleteKeyword()


		/// <seealso cref="IKeywordDataAccess.DeleteKeywords" />
		public void DeleteKeywords( IKeywordType keywordType, KeyQueryType queryType, Int64 id )
		{
			// find keyword...
			var data = OnBaseDataContext.Current.DocumentKeywords
				.Where( kw => kw.KeywordTypeID == keywordType.ID )
				.Where( kw => kw.DocumentID == id )
				.Where( kw => kw.KeywordRecordID == -1 );

			// Removes every standalone row of this type on the document regardless of value. Rows
			// that belong to a keyword record (ID not -1) are left alone.
			OnBaseDataContext.Current.DeleteAll( data );
		} //end: DeleteKeywords()


		/// <seealso cref="IKeywordDataAccess.DeleteKeywordRecord" />
		public Boolean DeleteKeywordRecord( KeywordRecord keywordRecord, KeyQueryType queryType, Int64 id )
		{
			// remove keywords...
			var data = OnBaseDataContext.Current.DocumentKeywords
				.Where( kw => kw.DocumentID == id )
				.Where( kw => kw.KeywordRecordID == keywordRecord.ID )
				.Where( kw => kw.KeywordRecordTypeID == keywordRecord.KeywordRecordTypeID );

			// Removes all rows of this one record instance. This is the only return, so it yields
			// true unless DeleteAll throws.
			OnBaseDataContext.Current.DeleteAll( data );

			return true;
		} //end: DeleteKeywordRecord()


		/// <seealso cref="IKeywordDataAccess.DeleteKeywordRecords" />
		public void DeleteKeywordRecords( KeywordRecordType keywordRecordType, KeyQueryType queryType, Int64 id )
		{
			// remove keywords...
			var data = OnBaseDataContext.Current.DocumentKeywords
				.Where( kw => kw.DocumentID == id )
				.Where( kw => kw.KeywordRecordTypeID == keywordRecordType.ID );

			// Removes every instance of the record type on the document, whatever the record ID.
			OnBaseDataContext.Current.DeleteAll( data );

		} //end: DeleteKeywordRecords()


		/// <summary>
		/// Hold a connection to one of the supported datasources until the returned object is disposed.
		/// </summary>
		/// <remarks>
		/// Data access for a specific datasource can potentially hold onto its connection
		/// for a long time.
		/// 
		/// If the data access holds on to the connection after it has loaded a result, the data access
		/// should use a decorator to hold onto the connection so that it can be properly disposed.
		/// 
		/// The decorator should hold a reference to the data context and to a list of enumerators.
		/// When the decorator is disposed, it should loop through the list of enumerators and
		/// call Dispose() on the enumerator if it isn't disposed already.  The enumerator should complete
		/// all work at this point so that Dispose() doesn't cause issues for the enumerator.
		/// </remarks>
		/// <seealso cref="IKeywordDataAccess" />
		public IDisposable SustainConnection()
		{
			// A new object is returned on each call. It holds no context or enumerator, so
			// disposing it releases nothing.
			return new PrivateDisposableForSustainedConnection();
		} //end: SustainConnection()

		/// <summary>
		/// Dispose is empty, so calling it any number of times has no effect.
		/// </summary>
		private sealed class PrivateDisposableForSustainedConnection : IDisposable
		{
			#region IDisposable Members
			public void Dispose()
			{
				// nothing to do, don't touch anything...
			} //end: IDisposable.Dispose()
			#endregion
		} //end: Class PrivateDisposableForSustainedConnection
	} //end: Class KeywordDataAccessDisconnected
} //end: Meldanix.Disconnected.Core.Data
