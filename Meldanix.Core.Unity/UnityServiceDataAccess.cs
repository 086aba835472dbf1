using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Responsible for accessing data related to Unity Services in the database.
	/// </summary>
	internal class UnityServiceDataAccess
	{
		private readonly DatabaseContext _databaseContext;

		/// <summary>
		/// Public constructor for acquiring a new object
		/// </summary>
		/// <param name="dataSourceName">The data source for which to get the data.</param>
		public UnityServiceDataAccess(string dataSourceName)
		{
			if (dataSourceName == null)
			{
				throw new ArgumentNullException("dataSourceName");
			}
			_databaseContext = new DatabaseContext(dataSourceName);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UnityServiceDataAccess"/> class.
		/// </summary>
		/// <param name="dbContext">The database context to use for requests and data source context.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dbContext"/> is null.</exception>
		public UnityServiceDataAccess(DatabaseContext dbContext)
		{
			_databaseContext = dbContext ??
				throw new ArgumentNullException(nameof(dbContext));
		}

		/// <summary>
		/// Returns the result of processing the GetAllRoles command.
		/// </summary>
		/// <returns>The associated information.</returns>
		internal IEnumerable<rolestable> GetAllRoles()
		{
			IQuery query = Select
				.From<rolestable>()
				.EndQuery;

			var roles = _databaseContext.Execute(query);

			IList<rolestable> results = new List<rolestable>();
			foreach (var role in roles)
			{
				rolestable item = role.GetDataObject<rolestable>();
				if (item != null)
				{
					results.Add(item);
				}
			}
			return results;
		}
	}
}
