/*
 * Presents a platform user through IUserPM for one session. Nearly all members forward to the
 * wrapped user, and the ShowCombinedWFView setter writes through to it. The system document type
 * privilege check instead resolves the system document type in the session's data source. It then
 * asks the core User privilege lookup using the session and that type's ID, not the wrapped user.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using IUser = Meldanix.IUser;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    class UserWrapper : IUserPM
    {
        private readonly Session _session;
        private readonly IUser _wrappedUser;

        public UserWrapper( Session session, IUser wrappedUser ) {
            _session = session;
            _wrappedUser = wrappedUser;
        }

        public long ID => _wrappedUser.ID;

        public bool IsLocked => _wrappedUser.IsLocked;

        public IEnumerable<IUserGroup> UserGroups => _wrappedUser.UserGroups;

        public string Name => _wrappedUser.Name;

        public string RealName => _wrappedUser.RealName;

        public string DisplayName => _wrappedUser.DisplayName;

        public string EmailAddress => _wrappedUser.EmailAddress;

        public bool IsServiceAccount => _wrappedUser.IsServiceAccount;

        public long InstitutionID => _wrappedUser.InstitutionID;

        public bool IsManagerOrAdministrator => _wrappedUser.IsManagerOrAdministrator;

        public bool IsWorkflowConfigurationAdministrator => _wrappedUser.IsWorkflowConfigurationAdministrator;

        public bool ShowCombinedWFView {
            get {
                return _wrappedUser.ShowCombinedWFView;
            }
            set {
                _wrappedUser.ShowCombinedWFView = value;
            }
        }

        public IUserGroup PrimaryUserGroup => _wrappedUser.PrimaryUserGroup;

        public string PhoneNumber => _wrappedUser.PhoneNumber;

        public DateTime LastLoginTime => _wrappedUser.LastLoginTime;

        public bool HasSystemDocTypePrivilege( DocumentPrivilege privilege, SystemDocumentTypes docType ) {
            // The resolved type is used without a null check, so the system document type must
            // exist in this data source.
            var documentType = DocumentType.GetSystemDocumentType( _session.DataSourceName, docType );

            return Meldanix.Core.User.GetDocumentTypePrivileges( _session, privilege, documentType.ID );
        }

        public bool VerifyPasswordEquivalent( string passwordEquivalent ) {
            return _wrappedUser.VerifyPasswordEquivalent( passwordEquivalent );
        }
    }
}
