namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
	/// <summary>
	/// One deficiency to burn on the given page, with its note.
	/// </summary>
	class BurnDocDeficiency
	{
		public long PageNumber { get; set; }
		public long ID { get; set; }
		public BurnDeficiencyNote Note { get; set; }
	}
}
