namespace Meldanix.Core.Collaboration.Data {

    /// <summary>
    /// Contains information about a given user
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Name of the data source whose system properties decide between RealName and the login
        /// name.
        /// </summary>
        private string _datasource = null;
        private long _id;
        private string _name;
        private string _realName;
        private string _emailAddress;

        public UserInfo(string datasourcename)
        {
            _datasource = datasourcename;
        }

        /// <summary>
        /// Gets or sets the user id
        /// </summary>
        public long ID
        {
            get 
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets the user "Login" name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the "real" name of a user.  This is a more descriptive name and may include spaces, etc...
        /// </summary>
        public string RealName
        {
            get
            {
                return _realName;
            }
            set
            {
                _realName = value;
            }
        }

        /// <summary>
        /// Gets a "Display Name" which may either be the Login Name of a user, or the Real Name if configured to do so.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Loads the system properties on every call, so cache the display name when
                // rendering long lists.
                SystemProperties sysProps = SystemProperties.GetSystemProperties(_datasource);

                if (sysProps.UseRealName)
                {
                    // RealName must not be null here when UseRealName is on; an empty RealName
                    // falls back to the login name.
                    if (RealName.Length > 0)
                        return RealName;
                }
                return Name;
            }
        }

        /// <summary>
        /// Gets or sets the email address of the User
        /// </summary>
        public string Email
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
            }
        }
    }

    public class UserInfoList
        : System.Collections.Generic.List<UserInfo> {

        /// <summary>
        /// Sorts by RealName only, ignoring the UseRealName setting, so entries with an empty
        /// RealName sort first. A null RealName in x throws.
        /// </summary>
        private class DisplayNameComparer : System.Collections.Generic.IComparer<UserInfo>
        {
            #region IComparer<UserInfo> Members

            public int Compare(UserInfo x, UserInfo y)
            {
                return x.RealName.CompareTo(y.RealName);
            }

            #endregion
        }

        public void SortByDisplayName()
        {
            this.Sort(new DisplayNameComparer());
        }
    }

}
