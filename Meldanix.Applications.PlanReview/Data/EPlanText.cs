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
  /// <summary>
  /// Internal text entry tied to a session; it wraps an eplantext row.
  /// </summary>
  [ElementClass]
  class EPlanText : CoreDataObjectContainerSessionBased<eplantext>
  {
    #region Constructors

    [Obsolete]
    public EPlanText()
    { }

    /// <summary>
    /// Sets the session through the base class property rather than a private field.
    /// </summary>
    internal EPlanText(Session session, AggregateDataObject ado)
    {
      Session = session;
      // Takes only the eplantext part of the aggregate row.
      dataObject = ado.GetDataObject<eplantext>();
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets a text ID
    /// </summary>
    [ElementField]
    public long TextID
    {
      get { return dataObject.eplantextnum; }
      set { dataObject.eplantextnum = value; }
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    [ElementField]
    public string Text
    {
      get { return dataObject.eptext; }
      set { dataObject.eptext = value; }
    }

    /// <summary>
    /// Gets or sets the date.
    /// </summary>
    [ElementField]
    public DateTime Date
    {
      get { return dataObject.eptextdate; }
      set { dataObject.eptextdate = value; }
    }

    /// <summary>
    /// Gets or sets the text type.
    /// </summary>
    [ElementField]
    public long TextType
    {
      // Stored as a raw number; its meanings are not defined here.
      get { return dataObject.eptexttype; }
      set { dataObject.eptexttype = value; }
    }
    #endregion
  }

  [ElementClass]
  class EPlanTextList : DataObjectList<EPlanText>
  { }
}
