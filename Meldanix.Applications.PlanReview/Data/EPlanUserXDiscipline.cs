/*
 * Holds one user-to-discipline row for use inside this assembly. It is built from the
 * eplanuserxdiscipline part of an aggregate row and tied to a session. Its properties read and
 * write that part directly, and the list type groups such rows.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using System;

namespace Meldanix.Applications.PlanReview.Data
{
  [ElementClass]
  class EPlanUserXDiscipline : CoreDataObjectContainerSessionBased<eplanuserxdiscipline>
  {
    #region Constructors

    /// <summary>
    /// Marked obsolete, so callers are warned. The internal constructor is the one that attaches
    /// both a session and a row.
    /// </summary>
    [Obsolete]
    public EPlanUserXDiscipline()
    { }

    internal EPlanUserXDiscipline(Session session, AggregateDataObject ado)
    {
      Session = session;
      // Only the eplanuserxdiscipline part of the aggregate is kept, and other parts of the
      // aggregate are not held.
      dataObject = ado.GetDataObject<eplanuserxdiscipline>();
    }

    #endregion

    #region Public Properties
    [ElementField]
    public long UserID
    {
      get { return this.dataObject.usernum; }
      set { this.dataObject.usernum = value; }
    }

    [ElementField]
    public long DisciplineID
    {
      get { return this.dataObject.epdisciplinenum; }
      set { this.dataObject.epdisciplinenum = value; }
    }

    /// <summary>
    /// Gets or sets the flags
    /// </summary>
    [ElementField]
    public long Flags
    {
      // Stored as a raw long, and this class defines no bit meanings for it.
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }
    #endregion
  }

  [ElementClass]
  class EPlanUserXDisciplineList : DataObjectList<EPlanUserXDiscipline>
  {

  }
}
