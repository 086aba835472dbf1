using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for Policy related queries.
	/// </summary>
	public class PolicyContext : IPolicyContext
	{
		#region private fields etc...

		/// <summary>
		/// Fully qualified because the DynamicQuery namespace is also imported and would make
		/// Select ambiguous.
		/// </summary>
		private static readonly IQuery _pswdruleByPolicyNumQuery = Meldanix.Data.StaticQuery.Select.From<pswdrule>()
			.Where.Column( pswdrule.Columns.PSWDPOLICYNUM )
			.Equals.Value
			.EndQuery;

		private DatabaseContext _context;

		#endregion

		#region static constructor methods

		/// <summary>
		/// Creates a default instance of an IPolicyContext using the DatabaseContext for 
		/// the given data source name with the default settings.
		/// </summary>
		/// <param name="dataSourceName">
		/// Name for the DataSource which corresponds to the this context.
		/// </param>
		/// <returns>An instance of an IPolicyContext</returns>
		public static IPolicyContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}
		
		/// <summary>
		/// Creates a default instance of an IPolicyContext for the given query context.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// An instance of an IPolicyContext
		/// </returns>
		public static IPolicyContext Create( DatabaseContext context )
		{
			return new PolicyContext( context );
		}

		#endregion

		/// <summary>
		/// Internal constructor
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal PolicyContext( DatabaseContext context )
		{
			_context = context;
		}

		#region IPolicyContext Members

		/// <inheritdoc />
		public IEnumerable<pswdrule> GetPoliciesById( long pswdpolicynum )
		{
			return _context.Execute( _pswdruleByPolicyNumQuery, pswdpolicynum )
				.Select( x => x.GetDataObject<pswdrule>() );
		}

		/// <inheritdoc />
		public pswdpolicy GetHighestPriortyPolicy( IEnumerable<long> uniquePolicyNums )
		{
			// get the pswd policy with the lowest seqnum
			var dynaQuery = new DynamicQuery();

			// With an empty uniquePolicyNums no WHERE clause is added, so the lowest SEQNUM across
			// all policies is returned rather than null.
			dynaQuery.Add( Meldanix.Data.DynamicQuery.Select.From<pswdpolicy>().End );

			// Each number is embedded as a constant and OR-joined, so the query text changes with
			// the set; duplicates only repeat a clause.
			foreach( var policyNum in uniquePolicyNums )
			{
				var whereClause =
				Where
					.Column( pswdpolicy.Columns.PSWDPOLICYNUM ).Equals
					.ConstantValue( policyNum )
					.End;

				dynaQuery.Add( whereClause, Connector.or );
			}

			// Ascending SEQNUM puts the lowest sequence number, treated as highest priority, first
			// for FirstOrDefault.
			dynaQuery.Add(
				Order.AscendingBy.Column( pswdpolicy.Columns.SEQNUM )
				.End );

			IQuery statiQuery = dynaQuery.Compile();

			return _context.Execute( statiQuery ).Select( x => x.GetDataObject<pswdpolicy>() ).FirstOrDefault();
		}

		#endregion
	}
}
