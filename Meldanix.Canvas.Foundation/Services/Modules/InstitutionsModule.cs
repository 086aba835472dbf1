/*
 * Reads and changes which institutions users belong to, mapping core Institution objects to
 * InstitutionModel items with id and name. Each lookup queries the session's data source and
 * builds a new list per call. GetUserInstitution resolves the current institution either to a
 * fixed superuser entry or by scanning the full list. SetUsersInstitutions maps models back to
 * core objects before updating the user.
 */
using System;
using System.Linq;
using Meldanix.Canvas.Services;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Canvas;

namespace Meldanix.Canvas.Foundation.Services.Modules
{
    public class InstitutionsModule : Meldanix.Core.Canvas.Module
    {
        /// <summary>
        /// Under a global institution level, this institution id is reported as the synthetic
        /// SUPERUSER entry instead of being looked up.
        /// </summary>
        private const short _superUserID = 99;
        /// <summary>
        /// Shared static instance, so in that case every caller of GetUserInstitution gets the same
        /// model object.
        /// </summary>
        private static InstitutionModel _superUserInstitution = new InstitutionModel() { Id = _superUserID, Name = "SUPERUSER" };
        private readonly Session _session;

        public InstitutionsModule(Session session)
            : base(session)
        {
            this._session = session;
        }

        public ModelListBase<InstitutionModel> GetInstitutions()
        {
            var result = new ModelListBase<InstitutionModel>();

            var institutionList = Institution.GetInstitutions(this._session.DataSourceName);

            foreach (var i in institutionList)
            {
                var institutionModel = new InstitutionModel() { Name = i.Name, Id = i.ID };
                result.Add(institutionModel);
            }

            return result;
        }

        public ModelListBase<InstitutionModel> GetUserInstitutions()
        {
            var result = new ModelListBase<InstitutionModel>();

            var institutionList = Institution.GetInstitutionsForUser(
                this._session.DataSourceName,
                this._session.User.ID);

            foreach (var i in institutionList)
            {
                var institutionModel = new InstitutionModel() { Name = i.Name, Id = i.ID };
                result.Add(institutionModel);
            }

            return result;
        }

        public ModelListBase<InstitutionModel> GetInstitutionsForUser(UserModel user)
        {
            // Unlike the other lookups, this one queries the given user rather than the session's
            // user.
            Types.Guard.VerifyArgumentNotNull(user, "user");

            var result = new ModelListBase<InstitutionModel>();

            var institutionList = Institution.GetInstitutionsForUser(
                this._session.DataSourceName, 
                user.UserId);

            foreach (var i in institutionList)
            {
                var institutionModel = new InstitutionModel() { Name = i.Name, Id = i.ID };
                result.Add(institutionModel);
            }

            return result;
        }

        public InstitutionModel GetUserInstitution()
        {
            var currentInstitutionId = this.Session.User.InstitutionID;

            InstitutionModel result = null;

            var institutionLevel = SystemProperties.GetSystemProperties(this._session.DataSourceName).InstitutionLevel;

            // Both conditions are needed. Under any other level, id 99 is looked up like any other
            // id and yields null if no institution has it.
            if (currentInstitutionId == _superUserID && institutionLevel == InstitutionLevel.Global)
            {
                result = _superUserInstitution;
            }
            else
            {
                result = this.GetInstitution(currentInstitutionId);
            }

            return result;
        }

        public void SetUsersInstitutions(UserModel user)
        {
            var updateInstitutionList = new InstitutionList();
            var dataSourceName = this.Session.DataSourceName;

            foreach (InstitutionModel i in user.InstitutionsAvailable)
            {
                // The full institution list is fetched again for every model and then searched by
                // id.
                Institution institution = Institution.GetInstitutions(dataSourceName).Find(i.Id);
                updateInstitutionList.Add(institution);
            }

            var changeUser = User.FromID(this._session.DataSourceName, user.UserId);
            // The allowable-institution change runs inside this scope, so the reauthentication
            // override ends when the block is disposed.
            using (this._session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
            {
                this._session.GetAdministrationService().SetAllowableInstitutions(updateInstitutionList, changeUser);
            }
        }

        /// <summary>
        /// Switches the session user's institution to the model's id.
        /// </summary>
        public void ChangeUsersInstitutions(InstitutionModel institution)
        {
            User.ChangeInstitution(this._session, institution.Id);
        }

        /// <summary>
        /// True for the Global and Institutional levels, false for any other level.
        /// </summary>
        public bool CheckIfInstitutional()
        {
            var institutionLevel = SystemProperties.GetSystemProperties(this._session.DataSourceName).InstitutionLevel;

            if (institutionLevel.Equals(InstitutionLevel.Global) ||
                institutionLevel.Equals(InstitutionLevel.Institutional)
            )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private InstitutionModel GetInstitution(long institutionID)
        {
            // Returns null when no institution in the data source has the id.
            return this.GetInstitutions().FirstOrDefault(o => o.Id == institutionID);
        }
    }
}
