using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Data;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Read-only view over a UserInfoDataObject. Each property reads through to the data object on
    /// every call, so values follow its current state and encrypted fields are decrypted on each
    /// read.
    /// </summary>
    internal sealed class UserInfo : IUserInfo
    {
        #region Private Data
        private UserInfoDataObject _dataObject = null;
        #endregion

        #region Public Methods

        #region IUserInfo Members

        /// <summary>
        /// Retrieves whether or not this UserInfo represents the default user.
        /// Note, this always will return false, because the client doesn't have a default user.
        /// </summary>
        /// <returns>False, always.</returns>
        public bool IsDefault
        {
            get { return false; }
        }

        public UserInfo( UserInfoDataObject dataObject )
        {
            // Every property below dereferences the data object, so it is checked here, once.
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            _dataObject = dataObject;
        }

        /// <summary>
        /// Retrieves the display name of the user
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Unlike Name, the data object does not replace a null display name with empty, so
                // this can be null.
                return _dataObject.DisplayName;
            }
        }

        /// <summary>
        /// The local ID of the user.
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.LocalID;
            }
        }

        /// <summary>
        /// It will always return false
        /// </summary>
        /// <returns>false</returns>
        public bool IsServiceAccount
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The full name of the user.
        /// </summary>
        public string RealName
        {
            get
            {
                return _dataObject.RealName;
            }
        }

        /// <summary>
        /// The login name of the user
        /// </summary>
        public string Name
        {
            get
            {
                // Never null, because the data object turns a null decrypted name into an empty
                // string.
                return _dataObject.Name;
            }
        }

        /// <summary>
        /// Returns the email address
        /// </summary>
        public string EMailAddress
        {
            get
            {
                return _dataObject.EmailAddress;
            }
        }

        /// <summary>
        /// Not implemented. Should get the InstitutionID from the User object, 
        /// but we don't have access to it here. 
        /// </summary>
        public long InstitutionID
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Not implemented. Should get the super user flag from the User object, 
        /// but we don't have access to it here. 
        /// </summary>
        public bool IsSuperUser
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Not implemented. Should get the deleted flag from the User object, 
        /// but we don't have access to it here. 
        /// </summary>
        public bool IsDeleted
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Not implemented. Should get the Secondary Usergroups from the User object, 
        /// but we don't have access to it here. 
        /// </summary>
        public ICoreObjectList<IUserGroupInfo> GetUserGroupInfos( ISession session )
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion
    }
}
