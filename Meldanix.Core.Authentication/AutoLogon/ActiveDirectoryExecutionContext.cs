using System.ComponentModel;
using System.DirectoryServices.Protocols;
using Meldanix.Authentication;
using Meldanix.Authentication.Utility;
using Meldanix.Core.Authentication.Ldap;

namespace Meldanix.Core.Authentication.AutoLogon
{
    /// <summary>
    /// ActiveDirectoryExecutionContext provides some basic support for the ExecutionContext to help with authentication
    /// and other common execution tasks.
    /// </summary>
    internal class ActiveDirectoryExecutionContext : ExecutionContext
    {
        /// <summary>
        /// Creates an LDAP search filter using the configured <see cref="DirectoryServiceAttribute"/> for the
        /// username portion of the query, using the <paramref name="foreignUserName"/> as the value.
        /// </summary>
        /// <param name="foreignUserName">The alternate username which this context is validating against Active Directory</param>
        /// <returns>The LDAP filter</returns>
        public virtual string CreateSearchFilter(string foreignUserName)
        {
            string result;
            switch (this.DirectoryServiceAttribute)
            {
                case DirectoryServiceAttribute.sAMAccountName:
                    string username = UserNameParser.GetUsername(foreignUserName);
                    result = "(&(objectClass=user)(sAMAccountName=" + LdapFilterValue.Escape(username) + "))";
                    break;
                case DirectoryServiceAttribute.userPrincipalName:
                    result = "(&(objectClass=user)(userPrincipalName=" + LdapFilterValue.Escape(foreignUserName) + "))";
                    break;
                case DirectoryServiceAttribute.PublicSpecificGuid:
                    result = "(&(objectClass=user)(userPrincipalName=" + LdapFilterValue.Escape(foreignUserName) + "))";
                    break;
                case DirectoryServiceAttribute.guid:
                    result = "(&(objectClass=user)(" + LdapFilterValue.Escape(foreignUserName) + "))";
                    break;
                case DirectoryServiceAttribute.custom:
                    result = "(&(objectClass=user)(" + this.CustomDirectoryServiceAttribute + "=" + LdapFilterValue.Escape(foreignUserName) + "))";
                    break;
                default:
                    throw new InvalidEnumArgumentException("DirectoryServiceAttribute");
            }
            return result;
        }
    }
}
