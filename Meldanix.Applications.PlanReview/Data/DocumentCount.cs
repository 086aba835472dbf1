/*
 * Holds a per-project count of plan documents filtered by discipline and sheet type, with a list
 * that builds one entry per discipline and sheet-type pair. Each count is fetched from
 * PlanDocumentDataAccess on demand.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
  public class DocumentCount
  {
    private Session _session;
    private long _projectID;
    /// <summary>
    /// Both filters start at -1 and are passed unchanged to the count query if they are never
    /// assigned.
    /// </summary>
    public long DisciplineID = -1;
    public long SheetTypeID = -1;

    public DocumentCount(Session session, long projectID)
    {
      _session = session;
      _projectID = projectID;
    }

    public long Count
    {
      // Each read builds a new data access object and queries again. The value is not stored, so
      // reading Count twice runs two queries.
      get
      {
        PlanDocumentDataAccess pdda = new PlanDocumentDataAccess(_session);
        return pdda.GetPlanDocumentCount(_projectID, DisciplineID, SheetTypeID);
      }
    }
  }

  public class DocumentCountList : List<DocumentCount>
  {
    public void Add(Session session, long projectID, long disciplineID, long sheetTypeID)
    {
      // Matches on discipline and sheet type only. A later call with the same pair but a different
      // session or project is ignored, and the first entry is kept.
      DocumentCount newdoccount = Find(c => c.DisciplineID == disciplineID && c.SheetTypeID == sheetTypeID);
      if (newdoccount == null)
        Add(new DocumentCount(session, projectID) { DisciplineID = disciplineID, SheetTypeID = sheetTypeID });
    }
  }
}
