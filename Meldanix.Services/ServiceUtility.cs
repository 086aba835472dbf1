/*
 * Gives request handling helpers to switch the current thread's culture, to settle which
 * authentication token applies to a request, and to answer Ping while warming a service item cache
 * once. Ping's counter is shared across threads and is guarded by Interlocked reads and a lock.
 */
using System;
using System.Globalization;
using System.Threading;

using Meldanix.Common;
using Meldanix.Common.Core.Utility;
using Meldanix.Core;
using Meldanix.Core.Root;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Services.Common;
using Meldanix.Types;

namespace Meldanix.Services
{
  public static class ServiceUtility
  {
    private static readonly object syncObject = new object();
    private static long pingHitAtLeastOnce = 0;
    /// <summary>
    /// Captured from the thread that first triggers this type's static initialization, so
    /// AppServerCulture keeps that culture even after requests change their thread cultures.
    /// </summary>
    private static CultureInfo _initialCulture = CultureInfo.CurrentCulture;
    private static readonly CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

    public static CultureInfo AppServerCulture
    {
      get { return _initialCulture; }
    }

    internal static void SetCultureLCID(string incomingLCID, string incomingLCIDIU)
    {
      // A null UI culture id falls back to the culture id, so one value sets both.
      incomingLCIDIU = incomingLCIDIU ?? incomingLCID;

      // Records the thread's culture only once, before any request culture replaces it.
      if (SystemProperties.InitialCulture == null)
      {
        SystemProperties.InitialCulture = Thread.CurrentThread.CurrentCulture;
      }

      Thread.CurrentThread.CurrentCulture = CultureUtility.GetCulture(incomingLCID);
      Thread.CurrentThread.CurrentUICulture = CultureUtility.GetCulture(incomingLCIDIU);
    }

    private static bool TryGetCulture(string cultureName, out CultureInfo culture)
    {
      foreach (CultureInfo c in cultures)
      {
        // The comparison is case-sensitive: "en-US" matches, but "EN-US" finds no entry and
        // returns false.
        if (string.Compare(cultureName, c.Name, StringComparison.InvariantCulture) == 0)
        {
          culture = new CultureInfo(cultureName, false);
          return true;
        }
      }

      culture = null;
      return false;
    }

    /// <summary>
    /// Resolve the authentication data sent in the header to an authentication token.
    /// </summary>
    internal static void RequestLoadAction(RequestList requestList, Request request)
    {
      try
      {
        string serviceProvider = null;
        AuthenticationToken authentication = null;

        if (request == null)
        {
          serviceProvider = requestList.ServiceProvider;
          authentication = requestList.Authentication;
        }
        else
        {
          serviceProvider = request.ServiceProvider;
          authentication = request.Authentication;
          // A request without its own token inherits the list's token, but in that case the
          // service provider is still taken from the request and never from the list.
          if (authentication == null)
          {
            authentication = requestList.Authentication;
          }
        }

        if (authentication != null)
        {
          if (serviceProvider == null)
          {
            // A token without a provider throws. When request is null, this method only validates,
            // because there is nothing to attach the token to.
            throw new Exception("Authentication requires service provider.");
          }

          if (request != null)
          {
            request.AuthenticationToken = authentication;
          }
        }
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.Write(ex, true);
        throw;
      }
    }

    ///
    /// <summary> Ping() API </summary>
    ///
    public static string Ping()
    {
      // The counter has three states: 0 not started, 1 initializing, 2 done. A caller that read 1
      // while the cache is being warmed gets INITIALIZING. The first caller, and any caller that
      // read 0 and waited on the lock, gets INITIALIZED.
      long hitCount = Interlocked.Read(ref pingHitAtLeastOnce);

      #region Optimistic Initialization logic

      if (hitCount == 0) // Will be true for the first time ONLY until Ping is initialized 
      {
        lock (syncObject)
        {
          if (Interlocked.Read(ref pingHitAtLeastOnce) == 0)
          {
            // Initialization begins here 
            Interlocked.Increment(ref pingHitAtLeastOnce);

            // If this throws, the counter stays at 1, so later calls skip initialization and
            // report INITIALIZING.
            ServiceItemCache.GetFullPath("ONBASE\\DESKTOP", "DESKTOP", "CONNECT");
            
            Interlocked.Increment(ref pingHitAtLeastOnce);
          }
        }
      }

      #endregion

      if (hitCount == 1)
      {
        return "INITIALIZING";
      }

      return "INITIALIZED";
    }
  }
}
