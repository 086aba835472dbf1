using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using Meldanix.Epic.ScanSignatureDeficienciesApi.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Provides the <see cref="ScanSignatureDeficiencyProvider"/> to retrieve signature deficiencies.
	/// </summary>
	public sealed class ScanSignatureDeficiencyProvider
		: IDeficiencyProvider
	{
		private readonly DocumentDeficiencyDataAccess _dataAccess;
		/// <summary>
		/// The set of deficiency type codes this provider reads; every query is filtered to these.
		/// </summary>
		private readonly IEnumerable<long> _deficiencyTypes = new HashSet<long>()
			{ 1L, 8L };

		/// <summary>
		/// Creates a new instance of the <see cref="ScanSignatureDeficiencyProvider"/> class.
		/// </summary>
		/// <param name="dataSourceName">The name of the OnBase datasource to query.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> is null</exception>
		/// <exception cref="ArgumentException"><paramref name="dataSourceName"/> is empty or only whitespace</exception>
		public ScanSignatureDeficiencyProvider( string dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			_dataAccess = new DocumentDeficiencyDataAccess( dataSourceName );
		}

		/// <summary>
		/// Returns deficiencies of the types above for one document.
		/// </summary>
		public IEnumerable<IOnBaseDeficiency> GetDocumentDeficiencies( long docId )
		{
			var docDeficiencies = _dataAccess.GetDocumentDeficiencies( docId, _deficiencyTypes );

			return ConvertToAdapterDeficiencies( docDeficiencies );
		}

		/// <summary>
		/// Same as above, but leaves out the deficiencies listed in defsToExclude.
		/// </summary>
		public IEnumerable<IOnBaseDeficiency> GetDocumentDeficiencies( long docId, IEnumerable<long> defsToExclude )
		{
			var docDeficiencies = _dataAccess.GetDocumentDeficiencies( docId, _deficiencyTypes, defsToExclude );

			return ConvertToAdapterDeficiencies( docDeficiencies );
		}

		/// <summary>
		/// Deferred Select; the casts assume the stored status and type values match the enums.
		/// </summary>
		private IEnumerable<IOnBaseDeficiency> ConvertToAdapterDeficiencies( IEnumerable<docdeficiency> deficiencies )
			=> deficiencies.Select( d => new OnBaseDeficiency( d.dfcynum, d.itemnum, d.physassignednum, (DeficiencyStatus)d.dfcystatus, (DeficiencyType)d.dfcytype ) );
	}
}
