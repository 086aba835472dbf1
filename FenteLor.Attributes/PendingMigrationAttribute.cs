using System;

namespace FenteLor.Attributes
{
	/// <summary>
	/// When a migration is given this attribute DatabaseMigrationLoader will not
	/// return the migration DatabaseMigrationLoader.PendingMigrations property.
	/// 
	/// If a migration sees the presence of this object in the database it can assume
	/// this migration is slated to be release and should continue executing normally.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	internal class PendingMigrationAttribute : Attribute
	{
		/// <summary>
		/// Free-text explanation for why the migration is held back as pending.
		/// </summary>
		internal string Reason { get; }

		internal PendingMigrationAttribute(string reason)
		{
			this.Reason = reason;
		}
	}
}
