using System;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Bits of the medical system settings flags column (MedicalSystemSettings.Flags); each value is one
	/// bit. Bits 4, 26, 27 and 30 are tested by MedicalSystemSettings through its own constants.
	/// </summary>
	[Flags]
	public enum MedSystemSettings : long
	{
		AutoAssignReanalyst = 0x00000001,
		AutoConfirmEditableTranscriptionDeficiency = 0x00000002,
		AnalysisAutoLoadFirstChart = 0x00000004,
		CodingAutoLoadFirstChart = 0x00000008,
		QAAutoLoadFirstChart = 0x00000020,
		ReanalysisAutoLoadFirstChart = 0x00000040,
		AutoOpenEditableTrans = 0x00000080,
		AnalysisAutoProgress = 0x00000100,
		CodingAutoProgress = 0x00000200,
		QAAutoProgress = 0x00000400,
		ReanalysisAutoProgress = 0x00000800,
		ClearPhyChoice = 0x00001000,
		EnableCaseInsensitiveChartFields = 0x00002000,
		ChartSearchFacilityBasedSecurity = 0x00004000,
		EnableDualSignatureResidentDeficiencies = 0x00008000,
		EnableExternalDeficiencies = 0x00010000,
		UnitBasedSecurity = 0x00020000,
		HL7DisableSSN = 0x00040000,
		ParallelProcessing = 0x00080000,
		MedReqConfirm = 0x00100000,
		ShowTabDocCount = 0x00200000,
		UseAccountNumAsPrimary = 0x00400000,
		MedElectronicSignature = 0x00800000
	}
}
