/*
 * Supplies the data a physician's deficiency completion view needs. GetRejectReasons returns a
 * facility's reject reasons. GetDeficiencies returns a physician's deficiencies after
 * confidentiality filtering. GetDisplayColumnsForDeficiencyView returns the column sets for the
 * view and its find grids. GetDeficiencies records the count before filtering, so the result
 * wrapper carries counts from both before and after the filter. The column method builds four
 * separate lists from metadata, gives the missing-deficiency list a document type column when it
 * lacks one, and adds two fixed columns.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class CompletionModule : MRMModuleBase
  {
    internal CompletionModule(Session session)
        : base(session, MedicalRecordsContextType.MedicalRecordsDeficiency)
    {
    }

    internal DeficiencyRejectReasonList GetRejectReasons(long facilityID)
    {
      DeficiencyRejectReasonList reasons = DeficiencyRejectReason.GetRejectReasons(Session, facilityID);

      // Add 'Other'
      DeficiencyRejectReason other = new DeficiencyRejectReason { ID = -3, Reason = Strings.GetString("STR_RC_OTHER") };
      // The 'Other' entry is appended after the reasons loaded for the facility, so it is the last
      // item in the returned list.
      reasons.Add(other);
      return reasons;
    }

    internal SearchResultsWrapper<List<IDeficiency>> GetDeficiencies(long physicianID)
    {
      var deficiencies = Deficiency.GetDeficienciesForDeficiencyView(this.Session, physicianID);
      // The count is taken before FilterDeficiencies runs. For example, 10 loaded and 3 filtered
      // out gives a wrapper built with 10, 10 and 7.
      long originalCount = deficiencies.Count;

      MRMConfidentialityHelper.FilterDeficiencies(this.Session, deficiencies, ConfidentialityFilterType.PatientsChartsandDocuments);

      return new SearchResultsWrapper<List<IDeficiency>>(originalCount, originalCount, deficiencies.Count, deficiencies);
    }

    internal (DisplayColumn AutoplayStatusColumn, DisplayColumn DocumentColumn, DisplayColumnList ResultColumns, DisplayColumnList FindColumns, DisplayColumnList FindMissingColumns, DisplayColumnList FindMissingFormsColumns) GetDisplayColumnsForDeficiencyView()
    {
      DisplayColumnList columns = new ();
      columns.AddRange(DisplayColumns.GetMetaDataDisplayColumns(UIContextType.MRMDeficiencyColumns, Session.DataSourceName));

      DisplayColumnList columnsFind = new ();
      columnsFind.AddRange(DisplayColumns.GetMetaDataDisplayColumns(UIContextType.MRMFindColumns, Session.DataSourceName));

      DisplayColumnList columnsFindForms = new ();
      columnsFindForms.AddRange(DisplayColumns.GetMetaDataDisplayColumns(UIContextType.MRMFindFormColumns, Session.DataSourceName));

      DisplayColumnList columnsFindMissing = new ();
      // This list is built from the same MRMFindColumns metadata as columnsFind, but it is a
      // separate list. As a result, the document type column added below appears only in the
      // missing-deficiency columns.
      columnsFindMissing.AddRange(DisplayColumns.GetMetaDataDisplayColumns(UIContextType.MRMFindColumns, Session.DataSourceName));

      // The DocumentType column is added only when the metadata did not already supply one, so
      // this list never holds it twice. Its header comes from the chart metadata entry for
      // DocumentType.
      if (columnsFindMissing.Where(element => (element as DisplayColumn).IndexName == ChartMetaDataType.DocumentType.ToString()).Count() == 0)
      {
        //Add Document Type for Missing Deficiency views
        var indexName = ChartMetaDataType.DocumentType.ToString();
        var displayName = ChartMetaData.GetChartMetaData(this.Session.DataSourceName).Find((long)ChartMetaDataType.DocumentType).DisplayName;
        var docTypeColumn = new DisplayColumn(indexName, displayName);
        columnsFindMissing.AddDisplayColumn(docTypeColumn);
      }

      // Scroll tip fields are set only after every list is complete, so the added document type
      // column is already in columnsFindMissing when its setting is applied.
      DisplayColumns.SetScrollTipField(columns, 1);
      DisplayColumns.SetScrollTipField(columnsFindMissing, 1);
      DisplayColumns.SetScrollTipField(columnsFind, 1);
      DisplayColumns.SetScrollTipField(columnsFindForms, 1);

      // The autoplay status column has empty header text, takes its content from a resource key,
      // and has filtering disabled.
      DisplayColumn statusColumn = new("ViewedInAutoplay", string.Empty, 20) { Name = "DisplayColumn", ResourceKey = "AutoplayStatusIconColumn", IsResource = true, DisableFiltering = true };

      DisplayColumn documentColumn = new("DocumentName", "DocumentName") { Name = "DisplayColumn", GroupIndex = 0 };

      // Tuple order: FindColumns is columnsFind, FindMissingColumns
      // is columnsFindMissing and FindMissingFormsColumns is columnsFindForms.
      return (statusColumn, documentColumn, columns, columnsFind, columnsFindMissing, columnsFindForms);
    }
  }
}
