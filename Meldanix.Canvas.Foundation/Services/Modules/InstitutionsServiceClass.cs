/*
 * Exposes institution operations as service methods. Each method reads its input from the request,
 * builds a fresh InstitutionsModule on the current Session, and writes any result to SoaResponse
 * under the parameter name declared in its attributes. GetInstitutionsForUser,
 * GetAvailableInstitutions and SetUserInstitution first call ConfirmAuthorization, which requires
 * a super user and an AppGroupLevel system institution level. The other methods run without that
 * gate. The super-user flag comes from the session's user, and the institution level comes from
 * the system properties for the session's data source.
 */
using Meldanix.Canvas.Services;
using Meldanix.Services;
using Meldanix.Types;
using System;

namespace Meldanix.Canvas.Foundation.Services.Modules
{
    /// <summary>
    /// A set of methods to interact with <see cref="Meldanix.Core.Institution">Institutions</see>.
    /// </summary>
    [ServiceClass(typeof(CanvasFoundationProvider), "Core\\Institutions")]
    internal class InstitutionsServiceClass : ServiceClassBase
    {
        [ServiceMethod("GetInstitutionsForUser")]
        [ServiceParameter("user", true, ServiceParameterDirection.In)]
        [ServiceParameter("Institutions", true, ServiceParameterDirection.Out)]
        private void GetInstitutionsForUser()
        {
            // Throws before any module work, so an unauthorized caller gets no data back.
            ConfirmAuthorization();

            var module = new InstitutionsModule(Session);
            var user = new Meldanix.Common.Core.Model.UserModel(GetRequestElement("user"));
            // The returned collection already exposes its backing elements as a list, so it is
            // sent as is rather than copied model by model.
            SoaResponse.AddParameter("Institutions", module.GetInstitutionsForUser(user).BackingElementList);
        }

        [ServiceMethod("GetAvailableInstitutions")]
        [ServiceParameter("Institutions", true, ServiceParameterDirection.Out)]
        private void GetAvailableInstitutions()
        {
            ConfirmAuthorization();

            var module = new InstitutionsModule(Session);
            var institutionElements = new ElementList();
            // Each institution model contributes its backing element, and an empty result still
            // sends an empty list.
            foreach (var institutionModel in module.GetInstitutions())
            {
                institutionElements.Add(institutionModel.BackingElement);
            }
            SoaResponse.AddParameter("Institutions", institutionElements);
        }

        [ServiceMethod("GetUserInstitution")]
        [ServiceParameter("institution", true, ServiceParameterDirection.Out)]
        private void GetUserInstitution()
        {
            // Unlike the listing methods above, this one makes no ConfirmAuthorization call.
            var module = new InstitutionsModule(Session);

            var instiution = module.GetUserInstitution();
            SoaResponse.AddParameter("institution", instiution.BackingElement);
        }

        [ServiceMethod("GetAvailableUserInstitutions")]
        [ServiceParameter("Institutions", true, ServiceParameterDirection.Out)]
        private void GetAvailableUserInstitutions()
        {
            var module = new InstitutionsModule(Session);
            var institutionElements = new ElementList();
            // Uses the same element-collection pattern as GetAvailableInstitutions, but over
            // GetUserInstitutions.
            foreach (var institutionModel in module.GetUserInstitutions())
            {
                institutionElements.Add(institutionModel.BackingElement);
            }
            SoaResponse.AddParameter("Institutions", institutionElements);
        }

        [ServiceMethod("SetUserInstitution")]
        [ServiceParameter("User", true, ServiceParameterDirection.In)]
        private void SetUserInstitution()
        {
            ConfirmAuthorization();

            // The request element is wrapped as a user model and passed whole to
            // SetUsersInstitutions, and nothing is added to the response.
            var userModel = new Meldanix.Common.Core.Model.UserModel(GetRequestElement("User"));

            var module = new InstitutionsModule(Session);
            module.SetUsersInstitutions(userModel);
        }

        [ServiceMethod("ChangeUserActiveInstitution")]
        [ServiceParameter("Institution", true, ServiceParameterDirection.In)]
        private void ChangeUserActiveInstitution()
        {
            // Reads the Institution element and hands it to ChangeUsersInstitutions, without the
            // super-user and level checks.
            var institutionModel = new Meldanix.Common.Core.Model.InstitutionModel(GetRequestElement("Institution"));

            var module = new InstitutionsModule(Session);
            module.ChangeUsersInstitutions(institutionModel);
        }

        [ServiceMethod("CheckIfInstitutional")]
        [ServiceParameter("IsInstitutional", true, ServiceParameterDirection.Out)]
        private void CheckIfInstitutional()
        {
            var module = new InstitutionsModule(Session);
            SoaResponse.AddParameter("IsInstitutional", module.CheckIfInstitutional());
        }

        [ServiceMethod("CheckIfSuperUser")]
        [ServiceParameter("IsSuperUser", true, ServiceParameterDirection.Out)]
        private void CheckIfSuperUser()
        {
            SoaResponse.AddParameter("IsSuperUser", CheckIfCurrentUserIsSuperUser());
        }

        [ServiceMethod("CheckIfInstitutionalSwitchingAllowed")]
        [ServiceParameter("InstitutionalSwitchingAllowed", true, ServiceParameterDirection.Out)]
        private void CheckIfInstitutionalSwitchingAllowed()
        {
            CheckIfCurrentUserIsSuperUser();
            var properties = Core.SystemProperties.GetSystemProperties(Session.DataSourceName);
            SoaResponse.AddParameter("InstitutionalSwitchingAllowed", Session.User.IsInstitutionalContextSwitchingAllowed());
        }

        [ServiceMethod("GetInstitutionLevel")]
        [ServiceParameter("InstitutionLevel", true, ServiceParameterDirection.Out)]
        private void GetInstitutionLevel()
        {
            // Reports the system-wide level for the session's data source, not anything specific
            // to the user.
            SoaResponse.AddParameter("InstitutionLevel", GetSystemInstitutionLevel(Session));
        }

        private bool CheckIfCurrentUserIsSuperUser()
        {
            var currentUser = Session.User;
            return currentUser.IsSuperUser;
        }

        private InstitutionLevel GetSystemInstitutionLevel(Core.Session session)
        {
            return Core.SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel;
        }

        private void ConfirmAuthorization()
        {
            // The super-user check runs first, so a non-super user gets this error even when the
            // level check would also fail.
            if (!CheckIfCurrentUserIsSuperUser())
            {
                throw new Exception("User is not a SuperUser");
            }
            // Any level other than AppGroupLevel is rejected with a plain Exception.
            if (GetSystemInstitutionLevel(Session) != InstitutionLevel.AppGroupLevel)
            {
                throw new Exception("Institution is not level 3");
            }
        }
    }
}
