/*
 * Backs the combined view, which lists documents across all charts sharing one chart's MR number.
 * NewSearch builds the list of those charts the user may see and the document types they hold.
 * ExecuteSearch then fetches documents of one type for the chosen charts. Both paths apply the
 * access and confidentiality filters before returning, and the constructor checks context
 * privileges before either can run.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Facade.Common
{
	internal partial class CombinedViewSearchActions : MRMModuleBase
	{
		#region Subclasses
		private class DocumentNameComparer : IComparer<DocumentType>
		{
			/// <summary>
			/// Orders document types by localized name using culture-sensitive comparison. A null
			/// type throws through Guard rather than sorting first.
			/// </summary>
			public int Compare(DocumentType x, DocumentType y)
			{
				Guard.VerifyArgumentNotNull(x, "DocumentTypeX");
				Guard.VerifyArgumentNotNull(y, "DocumentTypeY");

				return string.Compare(x.NameLocalized, y.NameLocalized);
			}
		}
		#endregion

		protected override UIContextType[] AllowedDisplayColumns
		{
			get { return new UIContextType[] { UIContextType.CanvasCombinedViewSearch }; }
		}

		internal CombinedViewSearchActions(Session session)
			: base(session)
		{
			checkAccessToContexts(session);
		}

		/// <summary>
		/// The combined view shows the documents of all of a patient's charts, so it is open to the
		/// users who may view or work charts.
		/// </summary>
		private void checkAccessToContexts(Session session)
		{
			CheckPrivilegeForContext(MedicalRecordsContextType.RecordViewing, MedicalRecordsContextType.Analysis,
				MedicalRecordsContextType.ReAnalysis, MedicalRecordsContextType.Coding, MedicalRecordsContextType.QA,
				MedicalRecordsContextType.Completion);
		}

		/// <summary>
		/// Looks up the chart's MR number and gathers every chart with that number, including
		/// duplicate MRNs and all MRs. It keeps only charts with AccessGranted, then applies the
		/// confidentiality filter. Document types are gathered from the charts that remain, so they
		/// never come from a filtered-out chart.
		/// </summary>
		internal (ChartList chartList, DocumentTypeList docTypeList) NewSearch(long chartID)
		{
			Chart chart = Chart.FromId(Session, chartID);

			MedicalRecordsContext context =
				MedicalRecordsContext.GetContext(Session, MedicalRecordsContextType.CombinedViewSearch);

			ChartList charts = new ChartList();
			charts.AddRange(context.GetChartsForMR(chart.MRNumber, allowDuplicateMRNs: true, allowAllMRs: true).Where(p => p.AccessGranted));

			MRMConfidentialityHelper.FilterCharts(Session, charts);

			DocumentTypeList docTypeList = MedicalRecordsDocumentType.GetDocumentTypesForCharts(Session, charts);
			docTypeList.Sort(new DocumentNameComparer());

			return (charts, docTypeList);
		}

		/// <summary>
		/// Documents are fetched by the string chart IDs and the type ID. They are then narrowed to
		/// those the current user is authorized for on the charts loaded from chartIDs, so both ID
		/// sets should name the same charts.
		/// </summary>
		internal (ChartList chartList, MedicalRecordsDocumentList docList) ExecuteSearch(
			IEnumerable<string> chartIDStrings, IEnumerable<long> chartIDs, long documentTypeID)
		{
			ChartList charts = Chart.GetChartsNoMRControlSys(Session, chartIDs);

			MedicalRecordsDocumentList docList =
				MedicalRecordsDocument.GetDocumentsForViewMRNDocs(Session, chartIDStrings.ToArray(), documentTypeID)
					.GetAuthorizedDocumentsForCharts(Session, Session.User.ID, charts);

			MRMConfidentialityHelper.FilterDocuments(Session, docList);

			return (charts, docList);
		}

		internal DisplayColumnList GetDisplayColumnsForCombinedViewSearchResults()
		{
			return DisplayColumns.GetCombinedViewColumns(Session.DataSourceName);
		}
	}
}
