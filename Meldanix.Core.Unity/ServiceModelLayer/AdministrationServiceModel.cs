/*
 * Reads user-group values from an administration service request and writes a user group back into
 * its response. The two properties pull typed values from the service's request, each with a fixed
 * fallback. AddUserGroupInfoToResponse wraps the group in a UserGroup element before adding it as
 * a response parameter.
 */
using System;
using Meldanix.Services;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Core.Security;
using Meldanix.Core.AdministrationServices;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
    internal class AdministrationServiceModel : UnityServiceModel
    {
        #region Constants

        internal const string TEMPLATE_USER_GROUP_ID = "TemplateUserGroupID";
        internal readonly static string NEW_USER_GROUP_NAME_DEFAULT = string.Empty;
        internal const string USER_GROUP_NAME = "UserGroupName";
        internal const string USER_GROUP = "UserGroup";
        /// <summary>
        /// Fallback for TemplateUserGroupID. It is -1, while the batch and thread ID fallbacks in
        /// the other models are 0.
        /// </summary>
        internal const long TEMPLATE_USER_GROUP_ID_DEFAULT = -1;

        #endregion Constants

        #region Properties

        internal Int64 TemplateUserGroupID
        {
            get
            {
                return Service.GetRequestProperty(TEMPLATE_USER_GROUP_ID, TEMPLATE_USER_GROUP_ID_DEFAULT);
            }
        }

        internal string UserGroupName
        {
            get
            {
                return Service.GetRequestProperty(USER_GROUP_NAME, NEW_USER_GROUP_NAME_DEFAULT);
            }
        }

        #endregion Properties

        #region Constructor

        public AdministrationServiceModel(ServiceClassBase service, Request request, Response response) : base(service, request, response)
        { }

        #endregion Constructor

        #region Public Methods

        internal void AddUserGroupInfoToResponse(UserGroup userGroup)
        {
            Response.AddParameter(USER_GROUP, createUserGroupElement(userGroup));
        }

        /// <summary>
        /// A null group still yields a UserGroup element, so the response always carries the
        /// parameter. Name and ID are added only when a group is given.
        /// </summary>
        private static Element createUserGroupElement(UserGroup userGroup)
        {
            Element element = new Element(USER_GROUP);

            if (userGroup != null)
            {
                element["Name"] = userGroup.Name;
                element["ID"] = userGroup.ID;
            }

            return element;
        }

        #endregion Public Methods
    }
}
