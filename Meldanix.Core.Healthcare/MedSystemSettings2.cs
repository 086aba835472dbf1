/*
 * Defines twenty single-bit values, 0x1 through 0x80000, that combine with bitwise OR in one long,
 * so each setting is on exactly when its bit is set.
 */
using System;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Bits of the second medical system settings flags column (MedicalSystemSettings.Flags2).
	/// </summary>
	[Flags]
	public enum MedSystemSettings2 : long
	{
		SecondaryOnlyDeficiencies = 0x00000001,
		AllowSecondaryToCompleteDualDictations = 0x00000002,
		CreateAddDeficiencyCorrTasks = 0x00000004,
		DefaultToPatientDocView = 0x00000008,
		DisableAppendEditLog = 0x00000010,
		CarbonCopySigPhysician = 0x00000020,
		DisableDocumentListenerChartAttach = 0x00000040,
		UseConfidentialityCodes = 0x00000080,
		/// <summary>
		/// For example, a stored value of 0x00000180 sets both UseConfidentialityCodes and
		/// UserDefaultFilters.
		/// </summary>
		UserDefaultFilters = 0x00000100,
		CrossFacilitiesFilterAssocFacility = 0x00000200,
		ClinSignBeforePhysSign = 0x00000400,
		HideTabZeroDocCount = 0x00000800,
		OmitPhysName = 0x00001000,
		PreserveLineBreaksInEditableTranscriptions = 0x00002000,
		PreventFacilityAccessWithoutReason = 0x00004000,
		QueueCountSetting = 0x00008000,
		UseCanadianDateLocale = 0x00010000,
		UseDeficiencyReanalysis = 0x00020000,
		UseAndAffirmResponsiblePhysNum = 0x00040000,
		/// <summary>
		/// Each value doubles the one before it, so no two members share a bit.
		/// </summary>
		AllowChartPatientMismatch = 0x00080000
	}
}
