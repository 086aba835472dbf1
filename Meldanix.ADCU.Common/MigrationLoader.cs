using Meldanix.ADCU.Migration;
using System.Collections.Generic;

namespace Meldanix.ADCU.Common
{
	/// <summary>
	/// Abstract class to be overridden in the host application to control what migrations will run against the database.
	/// </summary>
	public abstract class MigrationLoader
	{
		/// <summary>
		/// This method is overridden in the host application to provide a list of all applicable migrations based on the last migration made to the database.
		/// </summary>
		/// <param name="lastCompletedName">Name of last completed migration.</param>
		/// <returns>a list of each of the migrations that need to be made</returns>
		protected internal abstract IEnumerable<DatabaseMigration> LoadMigrations(string lastCompletedName);

		/// <summary>
		/// This method should be overridden if any specific events are to be configured. Method is called prior to event processing
		/// </summary>
		/// <param name="builder">The migration event builder.</param>
		protected internal virtual void ConfigureUpgradeEvents(MigrationEventBuilder builder)
		{
		}
	}
}
