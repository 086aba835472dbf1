using System;
using Meldanix.ADCU.Comparison;
using Meldanix.ADCU.ReUpgrade;

namespace Meldanix.ADCU.Common
{
	/// <summary>
	/// API Exposure:
	///		ComponentDefinition.ServerSchema.GetMigrationInfo and ComponentDefinition.DataSchema.GetMigrationInfo
	///
	/// Track Schema loaders
	/// </summary>
	public abstract class SchemaMigrationFactory
	{
		/// <summary>
		/// Schema Information for the component
		/// </summary>
		public abstract SchemaObjectInfo GetSchemaInfo();

		/// <summary>
		/// Migration Loader for the component
		/// </summary>
		public abstract MigrationLoader GetMigrationLoader();

		/// <summary>
		/// The IComparableSchema for Comparison Tool
		/// </summary>
		public abstract IComparableSchema GetComparableSchema();

		/// <summary>
		/// Returns a NullReUpgradeEvent by default, so components without a re-upgrade step need
		/// not override this.
		/// </summary>
		public virtual ReUpgradeEvent GetReUpgradeEvent()
		{
			return new NullReUpgradeEvent();
		}
	}
}
