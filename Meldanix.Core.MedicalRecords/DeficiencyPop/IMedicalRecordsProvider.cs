/*
 * Declares the internal gateway that the deficiency code uses for medical records data. It covers
 * page size and comparison settings, deficiency lookups, facilities, the current physician, charts
 * and their physicians, patient indexes, reject reasons, display and sort columns, privileges,
 * covered physicians, line width and user options. Batch lookups take ID sequences and return
 * sequences, so one call can fetch many charts, records or indexes.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IMedicalRecordsProvider
	{
		long DeficienciesPerPage { get; }
		bool ForceSecondaryToSignBeforePhysician { get; }
		/// <summary>
		/// Code comparing chart fields uses this StringComparison value, so the provider decides
		/// whether those matches are case-sensitive.
		/// </summary>
		StringComparison StringComparisonForCaseSensitiveChartFields { get; }

		IEnumerable<DocumentDeficiency> GetDocumentDeficiencies(long documentID);
		DocumentDeficiency GetDocumentDeficiency(long deficiencyID);
		IList<IDeficiency> GetDeficienciesForDeficiencyView(long physicianID);

		MedicalFacilityList GetMedicalFacilities();
		MedicalFacility GetMedicalFacilityFromID(long facilityID);

		/// <summary>
		/// Takes no physician ID, so which physician is returned depends on the implementation's
		/// own context.
		/// </summary>
		Physician GetPhysicianFromID();

		IChart GetChart(long chartID);
		IChartPhysicians GetChartPhysiciansFromID(long chartID);
		/// <summary>
		/// Looks a chart up by its chart ID number string and assigning authority, instead of by
		/// the numeric chart ID that GetChart takes.
		/// </summary>
		IChart GetEpicChart(string chartIDNumber, string chartAssigningAuthority);
		IEnumerable<IChart> GetCharts(IEnumerable<long> chartIDs);
		IEnumerable<IMedicalRecord> GetMedicalRecords(IEnumerable<long> mrnIdList);
		IEnumerable<IMasterPatientIndex> GetMasterPatientIndexes(IEnumerable<long> mpiidList);

		DeficiencyRejectReasonList GetRejectReasons(long facilityID);

		DisplayColumnCollection GetDisplayColumns(UIContextType uiContext);
		void UpdateUserColumns(DisplayColumnCollection displayColumns, UIContextType uiContext);
		/// <summary>
		/// Returns void, so any initialization it does must happen on the collection passed in.
		/// </summary>
		void GetAndInitializeDisplayColumns(DisplayColumnCollection displayColumns, UIContextType uiContext);
		SortColumnList GetSortColumnsForDefaultSort(UIContextType uiContext);
		/// <summary>
		/// Turns a sort column list into an IComparer over deficiencies that can be handed to any
		/// sort that accepts a comparer.
		/// </summary>
		IComparer<IDeficiencyPopDeficiency> GetDeficiencyComparisonForSortColumns(SortColumnList sortColumns);

		bool HasMedicalRecordsPrivilege(long physicianID, MedicalRecordsPrivilegeType medicalRecordsPrivilegeType);

		PhysicianList GetActiveCoveredPhysForLimitedCompletion(Physician physician);

		long GetCharactersPerLine(Document document);

		IUserOptions GetUserOptions();

		/// <summary>
		/// The nullable result allows for no deficiency ID being found for the document. The active
		/// physician's deficiency provider is passed in alongside the document ID.
		/// </summary>
		long? GetDeficiencyIDForDocument(long documentID, IDeficiencyProvider activePhysicianDeficiencyProvider);
	}
}
