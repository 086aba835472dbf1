using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Represents the relationship between an envelope and a document
	/// </summary>
	[Table]
	[DisplayName( "Envelope / Document Relation" )]
	[TypeConverter( typeof( EnvelopeDocumentConverter ) )]
	public sealed class EnvelopeDocument : GenericDisconnectedObject<EnvelopeDocument>, IWithDocumentID
	{
		/// <summary>
		/// Creates a new EnvelopeDocument object
		/// </summary>
		public EnvelopeDocument()
		{
		}

		/// <summary>
		/// Creates a new EnvelopeDocument with a given EnvelopeID
		/// and DocumentID
		/// </summary>
		/// <param name="envelopeID">
		/// The ID for this EnvelopeDocument's envelope
		/// </param>
		/// <param name="documentID">
		/// The ID for this EnvelopeDocument's document
		/// </param>
		public EnvelopeDocument( long envelopeID, long documentID )
		{
			// Both IDs are primary-key columns, so an envelope/document pair identifies the row
			// and can be stored only once.
			EnvelopeID = envelopeID;
			DocumentID = documentID;
		}

		#region Mapped properties

		/// <summary>
		/// Gets/sets the local envelope of this relationship
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Data.Resolve( typeof( Envelope ) )]
		[Category( "Envelope-Document Relation Information" )]
		public long EnvelopeID
		{
			// The key columns use UpdateCheck.Never, so LINQ to SQL leaves them out of the
			// update's WHERE clause and only Timestamp detects conflicting edits.
			get { return GetValue<long>( "EnvelopeID" ); }
			set { SetValue<long>( "EnvelopeID", value ); }
		}

		/// <summary>
		/// Gets/sets this EnvelopeDocument's remote envelope
		/// </summary>
		/// <remarks>
		/// 0 is not a valid value.
		/// </remarks>
		[Column( DbType = "bigint not null default '0'" )]
		[Category( "Envelope-Document Relation Information" )]
		public long RemoteEnvelopeID
		{
			// The column default is 0, which the remarks call invalid, so a row inserted without
			// this value carries no usable remote envelope until one is set.
			get { return GetValue<long>( "RemoteEnvelopeID" ); }
			set { SetValue<long>( "RemoteEnvelopeID", value ); }
		}

		/// <summary>
		/// Gets/sets this EnvelopeDocument's local document
		/// </summary>
		/// <remarks>
		/// 0 is a valid value.
		/// </remarks>
		[Column( DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
		[Data.Resolve( typeof( Data.Obsolete.DocumentDataObject ) )]
		[Category( "Envelope-Document Relation Information" )]
		public long DocumentID
		{
			get { return GetValue<long>( "DocumentID" ); }
			set { SetValue<long>( "DocumentID", value ); }
		}

		/// <summary>
		/// Gets/sets this EnvelopeDocument's remote document
		/// </summary>
		/// <remarks>
		/// 0 is not a valid value.
		/// </remarks>
		[Column( DbType = "bigint not null default '0'" )]
		[Category( "Envelope-Document Relation Information" )]
		public long RemoteDocumentID
		{
			get { return GetValue<long>( "RemoteDocumentID" ); }
			set { SetValue<long>( "RemoteDocumentID", value ); }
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
			// With IsVersion, IsDbGenerated and AutoSync.Always, the database produces this
			// rowversion and LINQ to SQL reads it back after each insert or update, then compares
			// it on the next update.
			get
			{
				return GetTimestamp();
			}
			set
			{
				SetTimestamp( value );
			}
		}
		#endregion // Mapped properties
	}
}
