using System;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// Timestamp taken from the data source rather than from the local clock.
	/// </summary>
	public interface IDataSourceDateTime
	{
		DateTime DataSourceTime { get; }
	}
}
