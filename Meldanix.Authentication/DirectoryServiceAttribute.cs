namespace Meldanix.Authentication
{
    /// <summary>
    /// Picks which directory attribute identifies the user. Custom pairs with a separately supplied
    /// attribute name.
    /// </summary>
    public enum DirectoryServiceAttribute : short
    {
        /// <summary>
        /// Window Directory service Attribute is unspecified. 
        /// </summary>
        Default = 0,

        /// <summary>
        /// Window Directory service Attribute to use will be specified. 
        /// </summary>
        Custom = 1,

        /// <summary>
        /// Window Directory service Attribute is SAM Account Name [Domain\Name]. 
        /// </summary>
        SAMAccountName = 2,

        /// <summary>
        /// Window Directory service Attribute is User Principal Name [name@domain.com]. 
        /// </summary>
        UserPrincipalName = 3,

        /// <summary>
        /// Window Directory service Attribute is User Distinguished Name [LDAP://CN=name...DC=domain,DC=com]. 
        /// </summary>
        DistinguishedName = 4,
        Canonical = 5,
        FullyQualifiedDnsDomain = 6,
        UserName = 7,
        // The names the Active Directory execution contexts use.
        sAMAccountName = SAMAccountName,
        userPrincipalName = UserPrincipalName,
        custom = Custom,
        PublicSpecificGuid = 8,
        guid = 9,
    }
}
