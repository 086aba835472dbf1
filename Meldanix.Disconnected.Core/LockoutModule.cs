using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core {
  internal static class LockoutModule {
    private const long FOLIO_APP_ID = 4;

    /// <summary>
    /// Returns a list of LockoutInformation for FieldApplications who's associated SyncHistory's 
    /// LastSyncAt is before today - FieldApplication.LockoutDays or is has been manually locked out by an admin
    /// </summary>
    /// <returns>List of LockoutInformation</returns>
    public static IEnumerable<LockoutInformation> GetLockedoutFieldApplications() {
      return GetLockedOutFieldAppsCore(OnBaseDataContext.Current.FieldApplications, OnBaseDataContext.Current.SyncHistory).Cast<LockoutInformation>();
    }

    internal static IEnumerable<LockoutInformation> GetLockedOutFieldAppsCore(IEnumerable<IFieldApplication> allFieldApps, IEnumerable<ISyncHistory> syncHistory) {
      // Lockout must be enabled, and then either the last sync plus LockoutDays is already past or
      // the app is already flagged. With a last sync on the 1st and 7 days, the app locks after
      // that time on the 8th. Apps with no sync history row are never returned.
      List<LockoutInformation> lockoutInfoToReturn = (from fa in allFieldApps where fa.IsLockoutEnabled from sh in syncHistory where fa.LocalID == sh.FieldAppID where sh.LastSyncAt.Add(TimeSpan.FromDays(fa.LockoutDays)) < DateTime.Now || fa.IsLockedOut select new LockoutInformation() { LastSyncTime = sh.LastSyncAt, LockoutDays = fa.LockoutDays, Name = fa.Name, ID = fa.LocalID }).ToList();
      // Persists the flag, so the app stays locked until IsLockedOut is cleared, whatever later
      // syncs record.
      lockFieldApplications(lockoutInfoToReturn);
      return lockoutInfoToReturn;
    }

    /// <summary>
    /// Returns a list of LockoutInformation that represents FieldApplications that will expire soon (within each FieldApplication's lockout warning days)
    /// </summary>
    /// <param name="toleranceDays">Not used.</param>
    /// <returns>A list of LockoutInformation that represents FieldApplications that will expire soon (within each FieldApplication's lockout warning days)</returns>
    public static IEnumerable<LockoutInformation> GetSoonToExpireFieldApplications(long toleranceDays) {
      return GetSoonToExpireFieldAppsCore(toleranceDays, OnBaseDataContext.Current.FieldApplications, OnBaseDataContext.Current.SyncHistory).Cast<LockoutInformation>();
    }

    internal static IEnumerable<LockoutInformation> GetSoonToExpireFieldAppsCore(long toleranceDays, IEnumerable<IFieldApplication> allFieldApps, IEnumerable<ISyncHistory> syncHistory) {
      // Lists apps whose lockout moment is still ahead but falls within LockoutWarningDays from
      // now, and that are not already flagged. With 3 warning days, a deadline 2 days away is
      // listed and one 5 days away is not. toleranceDays is not used.
      return (from fa in allFieldApps where fa.IsLockoutEnabled from sh in syncHistory where fa.LocalID == sh.FieldAppID where sh.LastSyncAt.Add(TimeSpan.FromDays(fa.LockoutDays)) < DateTime.Now.Add(TimeSpan.FromDays(fa.LockoutWarningDays)) where sh.LastSyncAt.Add(TimeSpan.FromDays(fa.LockoutDays)) > DateTime.Now where fa.IsLockedOut == false select new LockoutInformation { LastSyncTime = sh.LastSyncAt, LockoutDays = fa.LockoutDays, Name = fa.Name, ID = fa.LocalID }).ToList();
    }

    /// <summary>
    /// Returns true if the Field Application is locked out, else false.
    /// </summary>
    /// <param name="fApp">The Field Application to check.</param>
    /// <returns>True if Field App locked out, else false.</returns>
    public static bool IsFieldAppLockedOut(FieldApplication fApp) {
      // With no sync history the app counts as not locked, even when IsLockedOut is set.
      SyncHistory syncHistory = OnBaseDataContext.Current.SyncHistory.FirstOrDefault(s => s.FieldAppID == fApp.LocalID);
      if (syncHistory != null) {
        return IsFieldAppLockedOut(fApp, syncHistory);
      }
      else {
        return false;
      }
    }

    internal static bool IsFieldAppLockedOut(FieldApplication fApp, ISyncHistory syncHistory) {
      bool retVal = false;
      if (fApp.IsLockoutEnabled) {
        // With lockout disabled, neither the deadline nor the flag counts.
        retVal = syncHistory.LastSyncAt.Add(TimeSpan.FromDays(fApp.LockoutDays)) < DateTime.Now || fApp.IsLockedOut;
      }
      return retVal;
    }

    /// <summary>
    /// Returns if the disconnected folio FieldApplication is locked out or not.
    /// </summary>
    /// <returns>true if the disconnected folio FieldApplication is locked out, else false.</returns>
    public static bool IsFolioLockedOut() {
      //Note: this is handled a little special since the Folio FieldApplication is seeded before the SyncHistory entry for it exists at first.
      if (OnBaseDataContext.Current.FieldApplications.Any()) {
        // The folio app has the fixed LocalID 4. The result stays false until both its app row and
        // its sync history row exist.
        FieldApplication folioFieldApp = OnBaseDataContext.Current.FieldApplications.FirstOrDefault(f => f.LocalID == FOLIO_APP_ID);
        if (OnBaseDataContext.Current.SyncHistory.Any()) {
          SyncHistory folioSyncHistory = OnBaseDataContext.Current.SyncHistory.FirstOrDefault(s => s.FieldAppID == FOLIO_APP_ID);
          if (folioFieldApp != null && folioSyncHistory != null) {
            return IsFieldAppLockedOut(folioFieldApp, folioSyncHistory);
          }
        }
      }
      return false;
    }

    public static void CheckForTampering() {
      // A current UTC time earlier than the last recorded run means the clock was set back, so
      // every lockout-enabled app is locked.
      if (DateTime.Now.ToUniversalTime() < OnBaseGlobalDataContext.GetLastBriefCaseRun()) {
        lockAllFieldApplications();
      }
      // Recorded after the check, so each run compares against the previous one.
      OnBaseGlobalDataContext.SetLastBriefcaseRun();
    }

    private static void lockAllFieldApplications() {
      foreach (FieldApplication fa in OnBaseDataContext.Current.FieldApplications) {
        if (fa.IsLockoutEnabled) {
          fa.IsLockedOut = true;
        }
      }
      OnBaseDataContext.Current.SubmitChanges();
    }

    private static void lockFieldApplications(List<LockoutInformation> lockInfoList) {
      // With no current context nothing is saved, but the caller still returns the list.
      if (OnBaseDataContext.Current != null) {
        foreach (LockoutInformation li in lockInfoList) {
          FieldApplication lockedApp = OnBaseDataContext.Current.FieldApplications.First(f => f.LocalID == li.ID);
          if (lockedApp != null && lockedApp.IsLockoutEnabled) {
            lockedApp.IsLockedOut = true;
          }
        }
        OnBaseDataContext.Current.SubmitChanges();
      }
    }
  }
}
