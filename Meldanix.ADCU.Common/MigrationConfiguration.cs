using Meldanix.ADCU.Migration;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace Meldanix.ADCU.Common
{
	/// <summary>
	/// Abstract class for database migration configuration
	/// </summary>
	public abstract class MigrationConfiguration : DatabaseConfiguration
	{
		#region public methods

		/// <summary>
		/// Retrieves the list of user registered MigrationOptions
		/// </summary>
		public IEnumerable<MigrationOption> GetMigrationOptions()
		{
			return MigrationOptions;
		}

		/// <summary>
		/// Method to add a MigrationEvent
		/// </summary>
		/// <param name="creationOption">creation option</param>
		public void RegisterMigrationEvent(MigrationEvent creationOption)
		{
			Guard.VerifyArgumentNotNull(creationOption, nameof(creationOption));

			// Event names are unique; a second event with the same name throws from the dictionary
			// Add.
			_migrationEvents.Add(creationOption.Name, creationOption);
		}

		/// <summary>
		/// Method to remove a MigrationEvent by name
		/// </summary>
		/// <param name="name">name to identify the upgrade event</param>
		public bool RemoveRegisteredEvent(string name)
		{
			// Returns false when no event with that name is registered.
			return _migrationEvents.Remove(name);
		}

		/// <summary>
		/// Method adds a <see cref="MigrationOption"/> to the configuration.
		/// </summary>
		/// <param name="migrationOption">Migration Option</param>
		public void AddMigrationOption(MigrationOption migrationOption)
		{
			Guard.VerifyArgumentNotNull(migrationOption, nameof(migrationOption));

			// Options are kept in add order, and duplicates are allowed.
			MigrationOptions.Add(migrationOption);
		}
		#endregion public methods

		#region internal properties

		internal List<MigrationOption> MigrationOptions { get; } = new List<MigrationOption>();

		internal IEnumerable<MigrationEvent> MigrationEvents
		{
			// Enumeration order of dictionary values is not guaranteed to match registration
			// order.
			get { return _migrationEvents.Values; }
		}
		#endregion internal properties

		#region private fields

		private readonly Dictionary<string, MigrationEvent> _migrationEvents = new Dictionary<string, MigrationEvent>();

		#endregion
	}
}
