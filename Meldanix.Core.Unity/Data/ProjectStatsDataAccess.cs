/*
 * Reads, writes and deletes rows of the unityprojectstats table, which are matched by project
 * number and project version number, and wraps each row in a ProjectStats together with the data
 * source name. Every method shares the one DatabaseContext fixed at construction. That context is
 * either passed in or built from a data source name, taken directly or from a session. Save
 * chooses between an insert inside a transaction and an update by project ID and version,
 * depending on whether the stats are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Unity.Metrics;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity.Data
{
	/// <summary>
	/// This class provides data access for project statistics.
	/// </summary>
	internal class ProjectStatsDataAccess
	{
		/// <summary>
		/// Set once by whichever constructor runs, and used by every query, insert and update in
		/// this class.
		/// </summary>
		private readonly DatabaseContext _databaseContext;

		#region Constructors

		public ProjectStatsDataAccess( DatabaseContext context )
		{
			if( context == null )
				throw new ArgumentNullException( "context" );

			_databaseContext = context;
		}

		public ProjectStatsDataAccess( Session session )
		{
			if( session == null )
				throw new ArgumentNullException( "session" );

			_databaseContext = new DatabaseContext( session.DataSourceName );
		}

		public ProjectStatsDataAccess( string datasourceName )
		{
			if( datasourceName == null )
				throw new ArgumentNullException( "datasourceName" );

			_databaseContext = new DatabaseContext( datasourceName );
		}

		#endregion

		#region Methods 

		public IEnumerable<ProjectStats> GetAllStatsForProject( Project project )
		{
			IQuery query = Select.From<unityprojectstats>()
				.Where.Column( unityprojectstats.Columns.UNITYPROJECTNUM ).Equals.Value
				.EndQuery;

			// The project ID binds to the single Value placeholder, so every version's row for
			// this project is returned.
			IEnumerable<AggregateDataObject> resultset = _databaseContext.Execute( query, project.ID );
			IList<ProjectStats> stats = new List<ProjectStats>();
			foreach( AggregateDataObject record in resultset )
			{
				// Null records, and records without a unityprojectstats object, are skipped
				// instead of failing the whole list.
				var dataObject = record?.GetDataObject<unityprojectstats>();
				if( dataObject != null )
				{
					stats.Add( new ProjectStats( _databaseContext.DataSourceName, dataObject ) );
				}
			}

			// A project with no rows gives an empty list, not null.
			return stats;
		}

		/// <summary>
		/// Gets the project statistics associated with a project version.
		/// </summary>
		/// <param name="projectVersion">Instance of the version.</param>
		/// <returns>Null if no results for the given project version are found.</returns>
		public ProjectStats GetStatsForProjectVersion( ProjectVersion projectVersion )
		{
			IQuery query = Select.From<unityprojectstats>()
				.Where.Column( unityprojectstats.Columns.UNITYPROJECTNUM ).Equals.Value
				.And.Column( unityprojectstats.Columns.PROJECTVERSIONNUM ).Equals.Value
				.EndQuery;

			// Values bind to the placeholders in order: the first goes to the project number and
			// Version goes to the version number.
			IEnumerable<AggregateDataObject> resultset = _databaseContext.Execute( query, projectVersion.ID, projectVersion.Version );
			// SingleOrDefault throws if more than one row matches, so the pair must identify at
			// most one row.
			unityprojectstats dataObject = resultset?.SingleOrDefault()?.GetDataObject<unityprojectstats>();

			if( dataObject != null )
			{
				return new ProjectStats( _databaseContext.DataSourceName, dataObject );
			}

			return null;
		}

		public void Save( ProjectStats stats )
		{
			// New stats are inserted; existing ones are updated in place by their key.
			if( stats.IsNew )
			{
				using( DatabaseTransaction transaction = _databaseContext.BeginTransaction() )
				{
					_databaseContext.Insert( stats.DataObject, false );
					transaction.Commit();
				}

				return;
			}

			IModifierQuery updateQuery = Update<unityprojectstats>.Set.DataObject( stats.DataObject )
				.Where.Column( unityprojectstats.Columns.UNITYPROJECTNUM ).Equals.Value
				.And.Column( unityprojectstats.Columns.PROJECTVERSIONNUM ).Equals.Value
				.EndQuery;

			// ProjectID fills the project number placeholder and Version fills the version
			// placeholder, in that order.
			_databaseContext.Execute( updateQuery, stats.ProjectID, stats.Version );
		}

		public void Delete( Project project )
		{
			IModifierQuery deleteQuery = Delete<unityprojectstats>.Where
				.Column( unityprojectstats.Columns.UNITYPROJECTNUM ).Equals.Value
				.EndQuery;

			// This removes the rows for all versions of the project at once.
			_databaseContext.Execute( deleteQuery, project.ID );
		}

		#endregion
	}
}
