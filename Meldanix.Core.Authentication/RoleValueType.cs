namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// The value type that a given external role is encoded as. That is to say for whatever external system
    /// 'groups' are represented as, the 'group' is encoded either as a name (for example, ALL_STUDENTS), or an id
    /// (for example, 13235). This value type is necessary so that, later in the external login process, the correct
    /// identifier can be used.
    /// </summary>
    public enum RoleValueType : long
    {
        /// <summary>
        /// There are no values represented in the values collection.
        /// </summary>
        NoValues,

        /// <summary>
        /// The values collection contains a collection of User Group names.
        /// </summary>
        UserGroupName,

        /// <summary>
        /// The values collection contains a collection of User Group IDs.
        /// </summary>
        UserGroupId
    }
}
