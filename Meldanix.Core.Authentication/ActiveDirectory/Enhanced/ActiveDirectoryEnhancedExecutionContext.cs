using System;
using System.DirectoryServices.Protocols;
using Meldanix.Authentication.Utility;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Core.Authentication.Ldap;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    /// <summary>
    /// Execution context for the enhanced Active Directory AutoLogon implementation.
    /// </summary>
    internal class ActiveDirectoryEnhancedExecutionContext : ActiveDirectoryExecutionContext
    {
        private static ILoggingSink loggingSink = new ExternalSecurityProfile("Authentication.ActiveDirectory.Enhanced.ADDomain");

        public override string CreateSearchFilter(string foreignUserName)
        {
            string result;
            if (this.DirectoryServiceAttribute == Meldanix.Authentication.DirectoryServiceAttribute.sAMAccountName)
            {
                // Need to make sure we strip out any trailing/leading '\' with this query....
                UserNameParser.ParseResult userNameResult = UserNameParser.Parse(foreignUserName, true);
                bool hasDomain = !string.IsNullOrEmpty(userNameResult.Domain);
                bool isLocalDomain = hasDomain && string.Compare(this.ADDomain.Name, userNameResult.Domain, StringComparison.OrdinalIgnoreCase) == 0;

                // Remove the domain information in the query
                string searchFilterUsername = (!hasDomain || isLocalDomain) ? userNameResult.Username : foreignUserName;
                // Replace any @ with an underscore (AD will not allow an @ in the sAMAccountName query parameter)
                searchFilterUsername = searchFilterUsername.Replace('@', '_');

                loggingSink.Log("CreateSearchFilter", "Domain = '" + this.ADDomain.Name + "' Authenticating Domain '" + this.AuthenticatingDomain + "' User Name '" + foreignUserName + "' SAM Account Name '" + searchFilterUsername + "'");
                result = "(&(objectClass=user)(sAMAccountName=" + LdapFilterValue.Escape(searchFilterUsername) + "))";
            }
            else
            {
                result = base.CreateSearchFilter(foreignUserName);
            }

            return result;
        }

        #region Properties

        public ADDomain ADDomain { get; set; }
        

        public ADUser ADUser { get; set; }
        
        #endregion Properties
    }
}
