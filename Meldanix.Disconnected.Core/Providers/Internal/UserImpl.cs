/*
 * Wraps a user data object, passing the ID, names and e-mail address straight through from its
 * fields. Group membership is resolved by handing this user to the context's user group provider,
 * which can then match on its ID. CoreContext builds a new UserImpl on each CurrentUser read.
 */
using System;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    public sealed class UserImpl : BaseCoreObject<IUserDataObject>, IUser
    {
        public UserImpl(ICoreContext context, IUserDataObject dataObject) : base(context, dataObject)
        {
        }

        public override long ID
        {
            // With UserGroupProvider, this value is compared against the UserID of each membership
            // row.
            get { return DataObject.usernum; }
        }

        public System.Collections.Generic.IEnumerable<IUserGroup> UserGroups
        {
            get
            {
                // Not cached: each read asks the provider again, and with UserGroupProvider the
                // returned query runs only when enumerated.
                return CoreContext.UserGroupProvider.GetUserGroupsForUser(this);
            }
        }

        public string Name
        {
            get { return DataObject.username; }
        }

        public string RealName
        {
            get { return DataObject.realname; }
        }

        public string DisplayName
        {
            get { return DataObject.DisplayName; }
        }

        public string EmailAddress
        {
            get { return DataObject.EmailAddress; }
        }

        /// <summary>
        /// Never read from the data object; it always returns BelviZaEmptyTime.Value.
        /// </summary>
        public DateTime LastLoginTime
        {
            get { return BelviZaEmptyTime.Value; }
        }

        public bool IsServiceAccount
        {
            get { throw new System.NotImplementedException(); }
        }

        public long InstitutionID
        {
            get { throw new System.NotImplementedException(); }
        }
        
        public bool IsManagerOrAdministrator
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool IsWorkflowConfigurationAdministrator
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool ShowCombinedWFView
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public IUserGroup PrimaryUserGroup
        {
            get { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// The constructor does not assign this get-only auto-property, so it reads as false.
        /// </summary>
        public bool IsLocked { get; }

        public string PhoneNumber
        {
            get { throw new System.NotImplementedException(); }
        }

        public bool VerifyPasswordEquivalent(string passwordEquivalent)
        {
            throw new NotImplementedException();
        }
    }
}
