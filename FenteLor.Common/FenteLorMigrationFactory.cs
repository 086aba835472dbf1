using Meldanix.ADCU.Common;
using Meldanix.ADCU.Comparison;
using Meldanix.ADCU.ReUpgrade;
using FenteLor.DatabaseComparison;
using FenteLor.DatabaseCreation;
using FenteLor.DatabaseReUpgrade;
using FenteLor.DatabaseUpgrade;
using Meldanix.ADCU;

namespace FenteLor.Common
{
	/// <summary>
	/// Provides migration objects for the OnBase schema.
	/// </summary>
	public class FenteLorMigrationFactory : SchemaMigrationFactory
	{
		/// <summary>
		/// Gets the MigrationLoader for the OnBase Schema
		/// </summary>
		/// <returns>OnBaseMigrationLoader</returns>
		public override MigrationLoader GetMigrationLoader()
		{
			return new OnBaseMigrationLoader();
		}

		/// <summary>
		/// Gets the SchemaInformation for the OnBase Schema
		/// </summary>
		/// <returns>FenteLor SchemaObjectInfo</returns>
		public override SchemaObjectInfo GetSchemaInfo()
		{
			// A new schema per call, because creation options set flags on the instance.
			return new DatabaseCreation.FenteLor();
		}

		/// <summary>
		/// Gets the ReUpgradeEvent for the OnBase Schema
		/// </summary>
		/// <returns>OnBaseReUpgradeEvent</returns>
		public override ReUpgradeEvent GetReUpgradeEvent()
		{
			// The re-upgrade event gets its own loader, so it sees the same migrations as
			// GetMigrationLoader.
			var loader = new OnBaseMigrationLoader();
			return new OnBaseReUpgradeEvent(loader);
		}

		/// <summary>
		/// Gets the ComparableSchema for the OnBase Schema
		/// </summary>
		/// <returns>ComparableSchema</returns>
		public override IComparableSchema GetComparableSchema()
		{
			return new ComparableSchema();
		}
	}
}
