using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
  /// <summary>
  /// Contains witnesses for various classes
  /// interested in <c>EventManager.AdminEventType</c> events.
  /// </summary>
  internal class AdminListener : IAdminListener
  {
    #region IAdminListener Members

    /// <summary>
    /// Get event witnesses called on any type of admin event.
    /// </summary>
    AdminEventHandler IAdminListener.GetAdminEventHandler()
    {
      // One handler delegate is handed out per call; it dispatches every admin event type through
      // the static method below.
      return new AdminEventHandler(adminEventHandler);
    }

    #endregion IAdminListener Members

    #region Static Events

    /// <summary>
    /// Event that gets called anytime a there is an admin event.
    /// </summary>
    private static void adminEventHandler(Session session, EventManager.AdminEventType type, EventManager.AdminEventProperties properties)
    {
      // Any exception from a handler is written to the error viewer and swallowed, so a failing
      // cleanup never reaches the code that raised the admin event.
      try
      {
        // Only user deactivation is acted on; other event types fall through with no effect.
        switch(type)
        {
          case EventManager.AdminEventType.UserDeactivated:
            onUserDeactivated(session, properties);
            break;
        }
      }
      catch(Exception ex)
      {
        ErrorViewerWriter.Write(ex);
      }
    }

    /// <summary>
    /// Desc: Called when a user is deactivated
    /// Caller: EventManager
    /// </summary>
    private static void onUserDeactivated(Session session, EventManager.AdminEventProperties properties)
    {
      // Events without a user ID are ignored.
      if(properties.UserID.HasValue)
      {
        var userID = properties.UserID.Value;
        // Holds are removed before the caches are refreshed, so the refreshed user and physician
        // data are read after the holds are gone.
        ChartHold.DeleteHoldsOnUserDeactivated(session, userID);
        CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Refresh();
        PhysicianProvider.Refresh(session.DataSourceName);
      }
    }

    #endregion Static Events
  }
}
