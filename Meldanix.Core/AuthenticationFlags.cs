using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using System.Collections.Immutable;

namespace Meldanix.Core
{
    /// <summary>
    /// Flags settings used when initializing the <see cref="Meldanix.Core.Data.Authentication"/> service.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Data.AuthenticationSettings"/>
    /// <seealso cref="Meldanix.Core.Data.Authentication"/>
    [Flags]
    public enum AuthenticationFlags : long
    {
        /// <summary>
        /// Authentication has not been initialized.
        /// </summary>
        /// <remarks>
        /// This flag should not be used for initializing the authentication subsystem.
        /// </remarks>
        /// <example>
        /// <code language="C#">
        /// using System;
        /// using System.Drawing;
        /// using System.Windows.Forms;
        /// using Meldanix.Core.Data;
        ///
        /// namespace Example1
        /// {
        ///    public partial class frmForm : Form
        ///    {
        ///        private bool _loginOccurred = false;
        ///        private Controller _controller = null;
        ///
        ///        public frmForm()
        ///        {
        ///            InitializeComponent();
        ///        }
        ///
        ///        private void frmForm_FormClosed(object sender, FormClosedEventArgs e)
        ///        {
        ///            if (this._loginOccurred)
        ///            {
        ///                this._controller.Dispose();
        ///            }
        ///        }
        ///
        ///        private void btnLogin_Click(object sender, EventArgs e)
        ///        {
        ///            AuthenticationSettingsDialog.ShowSettingsDialog("myGroup", "myFile");
        ///            AuthenticationSettings settings = new AuthenticationSettings();
        ///
        ///            // bad idea
        ///            settings.AuthenticationFlags =
        ///                AuthenticationFlags.Uninitialized;
        ///
        ///            // do not use!! Initializes the authentication subsystem improperly
        ///            this._controller = Authentication.Instance.Login(this, settings);
        ///            this._loginOccurred = true;
        ///            this.btnViewStorages.Enabled = true;
        ///        }
        ///
        ///        private void btnViewStorages_Click(object sender, EventArgs e)
        ///        {
        ///            string names = string.Empty;
        ///            foreach (Storage store in this._controller.Storages)
        ///            {
        ///                if (names == string.Empty)
        ///                {
        ///                    names = store.Name;
        ///                }
        ///                else
        ///                {
        ///                    names = names + ", " + store.Name;
        ///                }
        ///            }
        ///
        ///            MessageBox.Show(names);
        ///        }
        ///    }
        /// }
        /// </code>
        /// </example>
        Uninitialized = 0x0000,

        /// <summary>
        /// Prompt for the Workstation Description.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Typically this is not used. This option is helpful for troubleshooting authentication issues and changing the
        /// authentication settings that are cached in the HKEY_LOCAL_MACHINE registry.
        /// </para>
        /// <para>
        /// This forces the Meldanix Authentication Configuration dialog box to appear prior to the logon dialog appearing.
        /// </para>
        /// <para>
        /// If this option is used, it should be combined with other modifiers as needed. In a production environment, this would
        /// never normally be used to avoid confusion for users during login.
        /// </para>
        /// </remarks>
        EnterWorkstationDescription = 0x0001,

        /// <summary>
        /// Check the OnBase Authentication page
        /// </summary>
        CheckOnBaseAuthentication = 0x0002,

        /// <summary>
        /// Allow guest logins to the application
        /// </summary>
        AllowGuest = 0x0004,

        /// <summary>
        /// Check all domains
        /// </summary>
        CheckAllDomains = 0x0008,

        /// <summary>
        /// Ignore the computer name during authentication
        /// </summary>
        /// <remarks>
        /// Typically this is not used, and authentication will always check the specified computer name before performing
        /// any domain level searches
        /// </remarks>
        IgnoreComputerName = 0x0010,

        /// <summary>
        /// Register as a workstation license
        /// </summary>
        /// <remarks>
        /// Use this option to force the authentication subsystem to consume a client license from the OnBase database.
        /// </remarks>
        RegisterAsWorkstationLicense = 0x0020,

        /// <summary>
        /// Register as a workflow license
        /// </summary>
        /// <remarks>
        /// Use this option to force the authentication subsystem to consume a workflow license from the OnBase database.
        /// </remarks>
        RegisterAsWorkflowLicense = 0x0040,

        /// <summary>
        /// Use a user's real names rather than user aliases for internal mail messages.
        /// </summary>
        UseRealNamesForInternalMail = 0x0080,

        /// <summary>
        /// Reset the workstation timeout after each use
        /// </summary>
        /// <remarks>
        /// Use this option and all users including those logging into Guest Accounts will have their workstation session
        /// timeout based on the amount of time that has passed since the last feature or action needing an OnBase registration
        /// to be performed.
        /// </remarks>
        WorkstationUsersTimeOut = 0x0100,

        /// <summary>
        /// Use only the domains specified in the AuthenticationSettings.Domains property.
        /// </summary>
        CheckSpecificDomains = 0x0200,

        /// <summary>
        /// If authentication is unsuccessful using the supplied password,
        /// an authenication challenge will occur.
        /// </summary>
        /// <remarks>
        /// Only specify this option during your processing if it is safe to prompt the user again for login credentials because the authentication attempt failed.
        /// </remarks>
        DomainChallenge = 0x0400,

        /// <summary>
        /// All authentications attempts will be set to type AllDomainsSearchWithoutAdContext.
        /// Pings all AD domains until a successful result is obtained from LDAP.
        /// </summary>
        AllowAnyDomain = 0x0800,

        /// <summary>
        /// When not using AD integration, sync group and other properties on AutoLogon.
        /// </summary>
        /// <remarks>
        /// After successfully validating a user has a winNT AD account, and that account
        /// is mapped to an oucNamedUser Record, also update the record to map what the DS
        /// file has the user mapped to that record.
        /// </remarks>
        SyncUserAttributesOnAutoLogon = 0x1000,

        /// <summary>
        /// Perform authentication of winNT user, no registration.
        /// </summary>
        /// <remarks>
        /// Do not verify that the  authenticated user has an oucNamedUser record in the database.
        /// The caller is responsible for subsequently calling IAuthentication::Login to load the database.
        /// </remarks>
        AutoLogonAuthenticationOnly = 0x2000,

        /// <summary>
        /// Use this option to cause Authentication to perform an exhaustive LDAP search to find the distinguished name required for login.
        /// </summary>
        LdapExhaustiveSearch = 0x4000,

        /// <summary>
        /// Use this option to cause Authentication to automatically fix workstation registrations when possible.
        /// </summary>
        AutoCorrectWorkstationRegistration = 0x8000,

        /// <summary>
        /// Use this option to cause Authentication to fail over to interactive mode when automated registration fails.
        /// </summary>
        /// Prompt for a new workstation description and prompt for the user to swith to manual mode
        AllowFailoverToInteractiveMode = 0x10000,

        /// <summary>
        /// Use this option to limit Authentication to use groups from the authenticating domin only.
        /// </summary>
        GroupsFromAuthenticatingDomainOnly = 0x20000,
        /// <summary>
        /// Use this option to allow for the use of case-sensitive passwords.
        /// </summary>
        UseCaseSensitivePasswords = 0x40000,

        /// <summary>
        /// Use this option to allow for the group names to be fully qualified. If this flag is not specified, 
        /// then the group names will be relative to thier containers.
        /// </summary>
        CheckDeepDomainGroups = 0x100000
    }
}
