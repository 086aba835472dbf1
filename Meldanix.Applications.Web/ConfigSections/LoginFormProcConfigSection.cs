/*
 * Exposes the login form processing settings as a typed configuration section. The constructor
 * fills the base-class handler, tab, parent, checkbox and type strings. Each property reads one
 * attribute as a CustomStringValueElement. The static getter fetches the section under the same
 * key used as the type string.
 */
using System.Configuration;


namespace Meldanix.Applications.Web.ConfigSections
{
    public class LoginFormProcConfigSection
        : CustomConfigSection
    {
        public LoginFormProcConfigSection() 
        {
            handler = "Meldanix.Applications.Web.ConfigSections.LoginFormProcConfigSection, Meldanix.Applications.Web";
            tabName = "E-Forms - Login Form Proc";
            parent = "Integrations";
            checkboxName = "protectedencryptLoginFormProc";
            type = "Meldanix.Web.LoginFormProc";
        }
        [ConfigurationProperty("username")]
        public CustomStringValueElement UserName { get { return this["username"] as CustomStringValueElement; } }

        [ConfigurationProperty("password")]
        public CustomStringValueElement Password { get { return this["password"] as CustomStringValueElement; } }

        [ConfigurationProperty("datasource")]
        public CustomStringValueElement DataSource { get { return this["datasource"] as CustomStringValueElement; } }

        [ConfigurationProperty("prompt")]
        public CustomStringValueElement Prompt { get { return this["prompt"] as CustomStringValueElement; } }

       /// <summary>
       /// Returns null when the section is missing or is not this class, because the result is cast
       /// with as.
       /// </summary>
       public static LoginFormProcConfigSection GetLoginFormProcSettings() {
            return ConfigurationManager.GetSection("Meldanix.Web.LoginFormProc") as LoginFormProcConfigSection;
        }
    }
}
