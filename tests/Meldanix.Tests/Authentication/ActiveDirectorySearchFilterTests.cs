using System;
using System.Reflection;
using Meldanix.Authentication;
using Xunit;

namespace Meldanix.Tests.Authentication
{
    /// <summary>
    /// The directory search filter the Active Directory auto logon builds for a user name: the name
    /// is matched as a value, its parentheses kept from ending the filter's terms.
    /// </summary>
    public class ActiveDirectorySearchFilterTests
    {
        [Fact]
        public void TheGuidAttributeFilterTakesTheUserNameAsAValue()
        {
            Type type = typeof(DirectoryServiceAttribute).Assembly.GetType("Meldanix.Core.Authentication.AutoLogon.ActiveDirectoryExecutionContext", true);
            object context = Activator.CreateInstance(type, true);
            type.GetProperty("DirectoryServiceAttribute").SetValue(context, DirectoryServiceAttribute.guid);

            string filter = (string)type.GetMethod("CreateSearchFilter").Invoke(context, new object[] { "ann.lee(contractor)" });

            Assert.Equal(@"(&(objectClass=user)(ann.lee\28contractor\29))", filter);
        }
    }
}
