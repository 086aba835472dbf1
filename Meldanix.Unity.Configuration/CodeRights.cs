using System.Collections.Generic;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Encapsulate a set of security rights assigned to a user group.
    /// </summary>
    public class CodeRights
    {
        private long _userGroupID;
        private string _userGroupName;
        /// <summary>
        /// Bit set of ProjectSecurityFlags; View, Modify and Delete each toggle one flag and leave
        /// the other bits untouched.
        /// </summary>
        private long _rights;

        /// <summary>
        /// Construction
        /// </summary>
        public CodeRights(long ugID, string ugName, long rights)
        {
            _userGroupID = ugID;
            _userGroupName = ugName;
            _rights = rights;
        }

        /// <summary>
        /// Get the user group ID.
        /// Note that it is static and only settable via the construction.
        /// </summary>
        public long UserGroupID
        {
            get { return _userGroupID; }
        }

        /// <summary>
        /// Get the user group name.
        /// Note that it is static and only settable via the construction.
        /// </summary>
        public string UserGroupName
        {
            get { return _userGroupName; }
        }

        /// <summary>
        /// Get the complete value of the rights as an integer.
        /// </summary>
        public long SecurityFlags
        {
            // Returns the raw value including any bits beyond View, Modify and Delete.
            get { return _rights; }
        }

        /// <summary>
        /// Gets and sets whether or not this user group has view rights.
        /// </summary>
        public bool View
        {
            get { return Utility.IsFlagSet<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.View); }
            set { _rights = Utility.SetFlag<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.View, value); }
        }

        /// <summary>
        /// Gets and sets whether or not this user group has modify rights.
        /// </summary>
        public bool Modify
        {
            get { return Utility.IsFlagSet<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.Modify); }
            set { _rights = Utility.SetFlag<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.Modify, value); }
        }

        /// <summary>
        /// Gets and sets whether or not this user group has delete rights.
        /// </summary>
        public bool Delete
        {
            get { return Utility.IsFlagSet<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.Delete); }
            set { _rights = Utility.SetFlag<ProjectSecurityFlags>(_rights, ProjectSecurityFlags.Delete, value); }
        }

        /// <summary>
        /// Overridden ToString method to just return the 
        /// user group name.  Used in bindings.
        /// </summary>
        public override string ToString()
        {
            return _userGroupName;
        }

        /// <summary>
        /// Helper to convert the flags value to a string.
        /// </summary>
        public string GetPermissionString()
        {
            // Lists granted rights in a fixed order, View, Modify, Delete; with no rights set the
            // result is empty.
            List<string> status = new List<string>();
            if (View) { status.Add(Meldanix.Unity.Common.Properties.Resources.STR_VIEW_RIGHTS); }
            if (Modify) { status.Add(Meldanix.Unity.Common.Properties.Resources.STR_MODIFY_RIGHTS); }
            if (Delete) { status.Add(Common.Properties.Resources.STR_DELETE_RIGHTS); }
            return string.Join(Common.Properties.Resources.STR_ENUMERATION_SEPARATOR, status.ToArray());
        }


    }
}
