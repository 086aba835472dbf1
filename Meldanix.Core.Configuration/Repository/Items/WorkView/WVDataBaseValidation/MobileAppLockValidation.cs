/*
 * Finds the mobile app that owns a page, component, FAB or rule operation, and checks whether that
 * app may be edited in a session. The GetMobileApp overloads chain upward from FAB to component to
 * page to app. Each overload returns null when it is given null, so a missing link anywhere in the
 * chain yields null rather than an exception. MobileAppHasErrors first requires the session to
 * hold a lock on the app, then falls back to application-level validation.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.WorkView;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation
{
    /// <summary>
    /// Methods to validate mobile apps.
    /// </summary>
    public static class MobileAppLockValidation
    {
        /// <summary>
        /// Returns true if errors were found while validating the mobile app.
        /// </summary>
        internal static bool MobileAppHasErrors(
            Session session,
            WVRepositoryDataAccess dataAccess,
            rmmobileapp mobileApp,
            out CommandValidationError error)
        {
            Common.Guard.VerifyArgumentNotNull(session);
            Common.Guard.VerifyArgumentNotNull(dataAccess);
            Common.Guard.VerifyArgumentNotNull(mobileApp);
            error = null;

            // Ids at or below -1000000 skip the lock check; for example, id -999999 is checked
            // against the session's lock while -1000000 is not.
            if (mobileApp.mobileappid > -1000000L
                && !MobileAppLockingHelper.IsLockedByUser(session, mobileApp.mobileappid))
            {
                error = new CommandValidationError(
                    new Common.Core.Configuration.ItemID(Common.Core.Repository.RepositoryItemType.MobileApp, mobileApp.mobileappid),
                    CommandValidationErrorType.NotLocked);
            }
            else if (mobileApp.rmapplicationid > -1000000L)
            {
                // Reached only when the lock check passed or was skipped; the app's application id
                // must also exceed -1000000 for this validation to run, and its result, possibly
                // null, becomes the error.
                error = ApplicationLockValidation.ValidateMobileApp(dataAccess, mobileApp);
            }

            return error != null;
        }

        internal static rmmobileapp GetMobileApp(WVRepositoryDataAccess dataAccess, rmmobileapppage page)
        {
            if (page == null)
            {
                return null;
            }

            return dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(
                rmmobileapp.Columns.MOBILEAPPID, page.mobileappid);
        }

        internal static rmmobileapp GetMobileApp(WVRepositoryDataAccess dataAccess, rmmobilecomponent component)
        {
            if (component == null)
            {
                return null;
            }

            // The component's primarycomponentid is looked up as a page id, which links the
            // component to its page.
            rmmobileapppage page = dataAccess.GetWVConfigurationObjectByID<rmmobileapppage>(
                rmmobileapppage.Columns.MOBILEAPPPAGEID, component.primarycomponentid);

            return GetMobileApp(dataAccess, page);
        }

        internal static rmmobileapp GetMobileApp(WVRepositoryDataAccess dataAccess, rmmobilefab fab)
        {
            if (fab == null)
            {
                return null;
            }

            rmmobilecomponent component = dataAccess.GetWVConfigurationObjectByID<rmmobilecomponent>(
                rmmobilecomponent.Columns.MOBILECOMPONENTID, fab.mobilecomponentid);

            return GetMobileApp(dataAccess, component);
        }

        internal static rmmobileapp GetMobileApp(WVRepositoryDataAccess dataAccess, rmoperation operation)
        {
            if (operation == null)
            {
                return null;
            }

            // The operation's object type decides which table rmobjectkey is an id for; components
            // and FABs then climb the chain through the overloads above.
            switch ((ObjectType)operation.rmobjecttype)
            {
                case ObjectType.MobileApp:
                    return dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(
                        rmmobileapp.Columns.MOBILEAPPID, operation.rmobjectkey);

                case ObjectType.MobileFormComponent:
                    {
                        var component = dataAccess.GetWVConfigurationObjectByID<rmmobilecomponent>(
                            rmmobilecomponent.Columns.MOBILECOMPONENTID, operation.rmobjectkey);

                        return GetMobileApp(dataAccess, component);
                    }
                case ObjectType.MobileFab:
                    {
                        var fab = dataAccess.GetWVConfigurationObjectByID<rmmobilefab>(
                            rmmobilefab.Columns.MOBILEFABID, operation.rmobjectkey);

                        return GetMobileApp(dataAccess, fab);
                    }
                // Any other object type has no owning mobile app here, so null is returned.
                default:
                    return null;
            }
        }
    }
}
