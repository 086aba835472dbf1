/*
 * Exposes a timer action row as read-only values. Timer number, action type, action ID, parameters
 * and flags come from the data object passed at construction and cannot be changed through this
 * class.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Unity;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
  public class TimerAction : BasicDataObjectContainer<rmtimeraction>, ITimerAction
  {
    #region CTOR and BrethrenCTORs
    /// <summary>
    /// Throws for a null or empty data source name, so no instance exists without one.
    /// </summary>
    internal TimerAction(string dataSourceName, rmtimeraction dataObject, IDataObjectHelper dataObjectHelper)
      : base(dataObject)
    {
      Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
    }

    public long ID
    {
      get { return DataObject.timeractionid; }
    }

    public long TimerNum
    {
      get { return DataObject.timernum; }
    }

    public long ActionType
    {
      get { return DataObject.actiontype; }
    }

    public long ActionID
    {
      get { return DataObject.actionid; }
    }

    public string ActionParams
    {
      get { return DataObject.actionparams; }
    }

    public long ActionFlags
    {
      get { return DataObject.actionflags; }
    }
    #endregion

  }
}
