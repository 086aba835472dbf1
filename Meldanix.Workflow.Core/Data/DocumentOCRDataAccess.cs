/*
 * Records and checks requests for ad hoc OCR and ad hoc zonal OCR on a document, using the
 * adhococr and adhoczoneocr tables. Each kind has a check method and a mark method. The check
 * method looks for any row whose ITEMNUM equals the document ID, and the mark method inserts such
 * a row. Every call opens its own DatabaseContext, and the mark methods insert without looking for
 * an existing row.
 */
using System.Linq;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data;

/// <summary>
/// Default data access implementation for the <see cref="IDocumentOCRDataAccess"/> interface.
/// </summary>
[ExcludeFromUnitTestCodeCoverage( "We cannot abstract away Meldanix.Data" )]
[DependencyInjected( ServiceLifetime.Singleton, typeof( IDocumentOCRDataAccess ) )]
internal class DocumentOCRDataAccess : DataAccessBase, IDocumentOCRDataAccess
{

	// SELECT
	// *
	// FROM ADHOCOCR
	// WHERE
	//		ITEMNUM = @DocumentID
	// ;
	private static readonly IQuery _isDocumentAlreadyMarkedForAdhocOCRQuery =
		Select
			.From<adhococr>()
			.Where
				.Column( adhococr.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

	// SELECT
	// *
	// FROM ADHOCZONEOCR
	// WHERE
	//		ITEMNUM = @DocumentID
	// ;
	private static readonly IQuery _isDocumentAlreadyMarkedForAdhocZoneOCRQuery =
		Select
			.From<adhoczoneocr>()
			.Where
				.Column( adhoczoneocr.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

	/// <summary>
	/// Default constructor
	/// </summary>
	public DocumentOCRDataAccess()
	{
	}

	/// <inheritdoc/>
	public bool DocumentAlreadyMarkedForAdhocOCR( string dataSourceName, long documentID )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
		// Zero and negative IDs are rejected before any query runs.
		Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

		// documentID fills the single Value placeholder in the WHERE clause; one matching row is
		// enough for true.
		return NewDatabaseContext( dataSourceName ).Execute( _isDocumentAlreadyMarkedForAdhocOCRQuery, documentID ).FirstOrDefault() != null;
	}

	/// <inheritdoc/>
	public void MarkDocumentForAdhocOCR( string dataSourceName, long documentID )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
		Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

		// The new row carries only the document ID, with flags and processtype both set to 0.
		NewDatabaseContext( dataSourceName ).Insert(
			new adhococr()
			{
				itemnum = documentID,
				flags = 0,
				processtype = 0,
			} );
	}

	/// <inheritdoc/>
	public bool DocumentAlreadyMarkedForZonalOCR( string dataSourceName, long documentID )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
		Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

		// This is the same lookup as the ad hoc OCR check, run against adhoczoneocr.
		return NewDatabaseContext( dataSourceName ).Execute( _isDocumentAlreadyMarkedForAdhocZoneOCRQuery,  documentID ).FirstOrDefault() != null;
	}

	/// <inheritdoc/>
	public void MarkDocumentForZonalOCR( string dataSourceName, long documentID )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
		Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );

		// Mirrors MarkDocumentForAdhocOCR but targets adhoczoneocr.
		NewDatabaseContext( dataSourceName ).Insert(
			new adhoczoneocr()
			{
				itemnum = documentID,
				flags = 0,
				processtype = 0,
			} );
	}
}
