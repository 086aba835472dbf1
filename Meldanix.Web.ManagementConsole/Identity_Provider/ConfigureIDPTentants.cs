/*
 * Edits the identity-provider tenants section of a web configuration file. The constructor reads
 * every tenant and its user populations into IdpTenant and IdpUserPopulation objects held by two
 * list boxes. Each control's change handler copies its value into the selected object, or into a
 * pending new one, and marks the form modified; the selection handlers undo that mark when it came
 * only from loading values. Saving gathers listed and pending objects, validates them, rebuilds
 * the tenants element in a fresh copy of the file, writes it, and reloads the lists with their
 * selections restored. Closing with unsaved changes offers to save first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Meldanix.Web.ManagementConsole.Identity_Provider;

using Meldanix.Logging;

using Microsoft.Extensions.Logging;
namespace Meldanix.Web.ManagementConsole.Identity_Provider
{
    public partial class ConfigureIDPTentants : Form
    {
        /// <summary>
        /// Path of the configuration file. It is read on construction and on every save, and each
        /// successful save overwrites it.
        /// </summary>
        string _webConfigPath = String.Empty;
        /// <summary>
        /// When true, SaveConfiguration asks for confirmation before writing. The closing handler
        /// turns it off for a moment so that a save chosen from the unsaved-changes prompt is not
        /// confirmed a second time.
        /// </summary>
        bool _showConfirm = true;
        /// <summary>
        /// Value put back into numExpire whenever the population fields are cleared, so a new
        /// population starts with it unless the user changes it.
        /// </summary>
        const int DEFAULT_EXPIRE_TIME = 5;
        /// <summary>
        /// This, the role default and the email default match the well-known claim type URIs in
        /// System.Security.Claims.ClaimTypes (NameIdentifier, Role, Email). Together with the
        /// real-name default they fill the four claim boxes whenever the population fields are
        /// cleared.
        /// </summary>
        const string DEFAULT_USERNAME_CLAIM_TYPE = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
        const string DEFAULT_REALNAME_CLAIM_TYPE = "urn:meldanix:claimtypes:realname";
        const string DEFAULT_ROLE_CLAIM_TYPE = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
        const string DEFAULT_EMAIL_CLAIM_TYPE = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";

        /// <summary>
        /// Mirrors whether the save commands are enabled. Only EnableSave writes it, and the
        /// closing handler reads it to decide whether to prompt.
        /// </summary>
        bool _modified = false;
        /// <summary>
        /// Fallback root for realm addresses, used by SaveProviderNode when a tenant has no root of
        /// its own.
        /// </summary>
        string _idpRoot = string.Empty;
        /// <summary>
        /// Tenant created by Add but not yet in tenantsList. Edit handlers write to it only while
        /// no list item is selected, and GetTenantsToSave appends it to the save set. Selecting a
        /// listed tenant or completing a save drops it.
        /// </summary>
        IdpTenant _newTenant = null;
        /// <summary>
        /// Population created by Add but not in populationList or in any tenant's collection until
        /// GetTenantsToSave attaches it at save time. Edit handlers fall back to it only while no
        /// population is selected.
        /// </summary>
        IdpUserPopulation _newUserPop = null;

        /// <summary>
        /// The order here matters. Controls must exist before anything touches them, and the combo
        /// boxes must be filled before any code sets their SelectedIndex to 0. The tenant list is
        /// read last, and the closing EnableSave(false) starts the form unmodified with both save
        /// commands disabled.
        /// </summary>
        public ConfigureIDPTentants(string webConfigPath, bool showConfirm, string idpRoot)
        {
            InitializeComponent();
            _webConfigPath = webConfigPath;
            _showConfirm = showConfirm;
            _idpRoot = idpRoot;

            // NumericUpDown's default range is 0 to 100, and assigning a Value outside the range
            // throws. The range is therefore widened before a loaded SplashExpireTime is assigned:
            // a stored value of 600, for example, loads instead of throwing. Stored values below 0
            // or above int.MaxValue still throw on load.
            numExpire.Minimum = 0;
            numExpire.Maximum = int.MaxValue;
            TranslateStrings();
            GenerateComboBoxOptions();
            // Reads the file now. A read failure shows a message and leaves the list holding
            // whatever tenants were parsed before the failure.
            PopulateTenantsList();
            EnableSave(false);
        }

        /// <summary>
        /// Fills each drop-down with its option type's items, and the signing and encryption store
        /// combos each get their own call. ClearUserPopulationEditFields sets SelectedIndex to 0 on
        /// every one of these combos, which throws on an empty combo, so this must run before any
        /// clear.
        /// </summary>
        private void GenerateComboBoxOptions()
        {
            UserGroupSyncComboBoxOption.GenerateComboBoxOptions(cbUserGroupSync);
            DirectoryServiceComboBoxOption.GenerateComboBoxOptions(cbDirectoryService);
            ValidationModeComboBoxOption.GenerateComboBoxOptions(cbValidation);
            RevocationModeComboBoxOption.GenerateComboBoxOptions(cbRevocation);
            StoreLocationComboBoxOption.GenerateComboBoxOptions(cbStoreLocSign);
            StoreNameComboBoxOption.GenerateComboBoxOptions(cbStoreNameSign);
            StoreLocationComboBoxOption.GenerateComboBoxOptions(cbStoreLocEncrypt);
            StoreNameComboBoxOption.GenerateComboBoxOptions(cbStoreNameEncrypt);
            CallbackFilterModeComboBoxOption.GenerateComboBoxOptions(cbCallbackFilterMode);
        }

        /// <summary>
        /// Replaces the designer text on the controls with localized strings looked up by key. It
        /// also creates the tooltip objects that ConfigureTentants_Unload disposes.
        /// </summary>
        private void TranslateStrings()
        {
            #region Top level strings
            this.Text = Localize.GetString("STR_RC_CONFIGURE_TENANTS");
            // A leading '&' makes the first character of the localized text the mnemonic access
            // key, as with the designer's "&File". The same prefix is put on the bottom Save and
            // Close buttons and on the tenant Add and Remove buttons.
            fileToolStripMenuItem.Text = '&' + Localize.GetString("STR_RC_FILE");
            saveToolStripMenuItem.Text = Localize.GetString("STR_RC_SAVE");
            exitToolStripMenuItem.Text = Localize.GetString("STR_RC_CLOSE_WINDOW");
            btnSave.Text = '&' + Localize.GetString("STR_RC_SAVE");
            btnClose.Text = '&' + Localize.GetString("STR_RC_CLOSE");

            tenantsToolStripMenuItem.Text = Localize.GetString("STR_RC_TENANTS");
            userPopulationsToolStripMenuItem.Text = Localize.GetString("STR_RC_USERPOPULATIONS");
            addTenantToolStripMenuItem.Text = Localize.GetString("STR_RC_ADD_TENANT");
            addUserPopulationToolStripMenuItem.Text = Localize.GetString("STR_RC_ADD_USER_POPULATION");

            tenantGroup.Text = Localize.GetString("STR_RC_TENANT");
            lblTenants.Text = Localize.GetString("STR_RC_IDP_TENANTS");
            btnAddTenant.Text = '&' + Localize.GetString("STR_RC_ADD");
            btnRemoveTenant.Text = '&' + Localize.GetString("STR_RC_REMOVE");
            lblName.Text = Localize.GetString("STR_RC_NAME");
            lblRoot.Text = Localize.GetString("STR_RC_ROOT");
            lblUserPopulations.Text = Localize.GetString("STR_RC_USERPOPULATIONS");
            btnAddPop.Text = Localize.GetString("STR_RC_ADD");
            btnRemovePop.Text = Localize.GetString("STR_RC_REMOVE");

            userPopGroup.Text = Localize.GetString("STR_RC_USERPOPULATION");
            popTabBasic.Text = Localize.GetString("STR_RC_BASIC_SETTINGS");
            popTabCert.Text = Localize.GetString("STR_RC_CERTIFICATES");
            popTabCallback.Text = Localize.GetString("STR_RC_CALLBACK_FILTER");
            popTabSplash.Text = Localize.GetString("STR_RC_SPLASH_SCREEN");

            lblCACDescription.Text = Localize.GetString("STR_RC_CAC_SETTINGS_DESC");
            lblCASDescription.Text = Localize.GetString("STR_RC_CAS_SETTINGS_DESC");
            lblSAMLDescription.Text = Localize.GetString("STR_RC_SAML_SETTINGS_DESC");
            lblCertDescription.Text = Localize.GetString("STR_RC_CERTIFICATE_SETTINGS_DESC");
            lblCallbackDescription.Text = Localize.GetString("STR_RC_CALLBACK_DESC");
            lblSplashDescription.Text = Localize.GetString("STR_RC_SPLASH_SETTINGS_DESC");
            #endregion

            #region User Population tab strings
            lblPopName.Text = Localize.GetString("STR_RC_NAME");
            lblAppServer.Text = Localize.GetString("STR_RC_APP_SERVER");
            lblDatasource.Text = Localize.GetString("STR_RC_DATASOURCE");
            lblProviderName.Text = Localize.GetString("STR_RC_PROVIDER_NAME");
            chkStripDomain.Text = Localize.GetString("STR_RC_STRIPDOMAINFROMUSERNAMES");

            grpProvider.Text = Localize.GetString("STR_RC_PROVIDER_TYPE");
            radioOnBase.Text = Localize.GetString("STR_RC_ONBASE_AUTHENTICATION");
            radioAutoLogin.Text = Localize.GetString("STR_RC_AUTO_LOGIN");
            radioCAC.Text = Localize.GetString("STR_RC_COMMONACCESSCARD");
            radioPIV.Text = Localize.GetString("STR_RC_PERSONAL_IDENTITY_VERIFICATION");
            radioCAS.Text = Localize.GetString("STR_RC_CAS_SERVER");
            radioWSFed.Text = Localize.GetString("STR_RC_WS_FEDERATION");

            lblUserGroupSync.Text = Localize.GetString("STR_RC_USERGROUPSYNCMETHOD");
            lblDirectoryService.Text = Localize.GetString("STR_RC_DIRECTORYSERVICEATTRIBUTE");
            lblCASURL.Text = Localize.GetString("STR_RC_CAS_SERVER_URL");
            lblNameClaimType.Text = Localize.GetString("STR_RC_USER_NAME_CLAIM_TYPE");
            lblRealNameClaimType.Text = Localize.GetString("STR_RC_REAL_NAME_CLAIM_TYPE");
            lblRoleClaimType.Text = Localize.GetString("STR_RC_ROLE_CLAIM_TYPE");
            lblEmailClaimType.Text = Localize.GetString("STR_RC_EMAIL_CLAIM_TYPE");
            lblMetadata.Text = Localize.GetString("STR_RC_METADATA_URL");

            lblValidation.Text = Localize.GetString("STR_RC_VALIDATION_MODE");
            lblRevocation.Text = Localize.GetString("STR_RC_REVOCATION_MODE");

            groupSignCert.Text = Localize.GetString("STR_RC_SIGNINGCERTIFICATE");
            lblStoreLocSign.Text = Localize.GetString("STR_RC_STORE_LOCATION");
            lblStoreNameSign.Text = Localize.GetString("STR_RC_STORE_NAME");
            lblThumbprintSign.Text = Localize.GetString("STR_RC_THUMBPRINT");

            groupEncryptCert.Text = Localize.GetString("STR_RC_ENCRYPTIONCERTIFICATE");
            lblStoreLocEncrypt.Text = Localize.GetString("STR_RC_STORE_LOCATION");
            lblStoreNameEncrypt.Text = Localize.GetString("STR_RC_STORE_NAME");
            lblThumbprintEncrypt.Text = Localize.GetString("STR_RC_THUMBPRINT");

            lblCallbackFilterMode.Text = Localize.GetString("STR_RC_CALLBACK_FILTER_MODE");
            lblUrlList.Text = Localize.GetString("STR_RC_URL_LIST");
            btnAddUrl.Text = Localize.GetString("STR_RC_ADD");
            btnRemoveUrl.Text = Localize.GetString("STR_RC_REMOVE");

            chkDisplaySplash.Text = Localize.GetString("STR_RC_DISPLAY_SPLASH_SCREEN");
            chkCache.Text = Localize.GetString("STR_RC_CACHE_PAGE");
            lblLocation.Text = Localize.GetString("STR_RC_LOCATION");
            lblExpire.Text = Localize.GetString("STR_RC_EXPIRE_TIME");
            #endregion

            #region Tooltips
            // Each tooltip is a separate ToolTip created with the parameterless constructor, so it
            // is not in the components container that Dispose clears. ConfigureTentants_Unload
            // disposes them when the form closes.
            nameTooltip = new ToolTip();
            nameTooltip.SetToolTip(lblName, Localize.GetString("STR_RC_UNIQUE_TENANT_NAME_REQUIRED"));
            rootTooltip = new ToolTip();
            rootTooltip.SetToolTip(lblRoot, Localize.GetString("STR_RC_TENANT_ROOT_TOOLTIP"));
            popNameTooltip = new ToolTip();
            popNameTooltip.SetToolTip(lblPopName, Localize.GetString("STR_RC_NAME_USER_POPULATION_TOOLTIP"));
            appServerTooltip = new ToolTip();
            appServerTooltip.SetToolTip(lblAppServer, Localize.GetString("STR_RC_ROOT_PATH_APPSERVER"));
            datasourceLabelTooltip = new ToolTip();
            datasourceLabelTooltip.SetToolTip(lblDatasource, Localize.GetString("STR_RC_DATASOURCENAME"));
            providerNameTooltip = new ToolTip();
            providerNameTooltip.SetToolTip(lblProviderName, Localize.GetString("STR_RC_PROVIDER_NAME_TOOLTIP"));
            onbaseAuthTooltip = new ToolTip();
            onbaseAuthTooltip.SetToolTip(radioOnBase, Localize.GetString("STR_RC_STANDARDAUTHTOOLTIP"));
            autoLoginTooltip = new ToolTip();
            autoLoginTooltip.SetToolTip(radioAutoLogin, Localize.GetString("STR_RC_AUTOLOGINTOOLTIP"));
            cacTooltip = new ToolTip();
            cacTooltip.SetToolTip(radioCAC, Localize.GetString("STR_RC_CACTOOLTIP"));
            pivTooltip = new ToolTip();
            pivTooltip.SetToolTip(radioPIV, Localize.GetString("STR_RC_PIVTOOLTIP"));
            casTooltip = new ToolTip();
            casTooltip.SetToolTip(radioCAS, Localize.GetString("STR_RC_CASTOOLTIP"));
            samlTooltip = new ToolTip();
            samlTooltip.SetToolTip(radioSAML, Localize.GetString("STR_RC_SAMLTOOLTIP"));
            wsfedTooltip = new ToolTip();
            wsfedTooltip.SetToolTip(radioWSFed, Localize.GetString("STR_RC_WSFEDTOOLTIP"));
            casURLTooltip = new ToolTip();
            casURLTooltip.SetToolTip(lblCASURL, Localize.GetString("STR_RC_ROOT_URL_CAS_SERVER"));
            nameClaimTooltip = new ToolTip();
            nameClaimTooltip.SetToolTip(lblNameClaimType, Localize.GetString("STR_RC_NAME_CLAIM_TYPE_TOOLTIP"));
            realNameClaimTooltip = new ToolTip();
            realNameClaimTooltip.SetToolTip(lblRealNameClaimType, Localize.GetString("STR_RC_REALNAME_CLAIM_TYPE_TOOLTIP"));
            roleClaimTooltip = new ToolTip();
            roleClaimTooltip.SetToolTip(lblRoleClaimType, Localize.GetString("STR_RC_ROLE_CLAIM_TYPE_TOOLTIP"));
            emailClaimTooltip = new ToolTip();
            emailClaimTooltip.SetToolTip(lblEmailClaimType, Localize.GetString("STR_RC_EMAIL_CLAIM_TYPE_TOOLTIP"));
            metadataTooltip = new ToolTip();
            metadataTooltip.SetToolTip(lblMetadata, Localize.GetString("STR_RC_SAML_METADATA_TOOLTIP"));
            displaySplashTooltip = new ToolTip();
            displaySplashTooltip.SetToolTip(chkDisplaySplash, Localize.GetString("STR_RC_DISPLAY_SPLASH_SCREEN_TOOLTIP"));
            locationTooltip = new ToolTip();
            locationTooltip.SetToolTip(lblLocation, Localize.GetString("STR_RC_SPLASH_SCREEN_LOCATION_TOOLTIP"));
            cacheTooltip = new ToolTip();
            cacheTooltip.SetToolTip(chkCache, Localize.GetString("STR_RC_CACHE_SPLASH_SCREEN_TOOLTIP"));
            expireLabelTooltip = new ToolTip();
            expireLabelTooltip.SetToolTip(lblExpire, Localize.GetString("STR_RC_EXPIRETOOLTIP"));
            numExpireTooltip = new ToolTip();
            expireLabelTooltip.SetToolTip(numExpire, Localize.GetString("STR_RC_EXPIRETOOLTIP"));
            #endregion
        }

        /// <summary>
        /// Both close commands go through Close, so FormClosing runs and the unsaved-changes prompt
        /// still appears.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The button and the Save menu item share one path into SaveConfiguration, and EnableSave
        /// always enables or disables both together.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
        }

        /// <summary>
        /// Runs for every close path: the Exit item, the Close button and the title-bar close. With
        /// no unsaved changes it does nothing. Otherwise Yes saves first, No closes and discards
        /// the in-memory edits, and Cancel keeps the form open.
        /// </summary>
        private void ConfigureIDPTentants_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_modified)
            {
                DialogResult dResult = Utility.ConfirmUnsavedChanges(this, Localize.GetString("STR_RC_SAVE_CHANGES_BEFORE_CLOSING"));
                if (dResult == DialogResult.Yes)
                {
                    // The confirm setting is kept so it can be restored if the save fails and the
                    // form stays open. After a successful save the form closes, so the value no
                    // longer matters.
                    bool showConfirm = _showConfirm;
                    _showConfirm = false; //don't show save dialog
                    // A save that fails validation or writing leaves the form modified, so the
                    // close is cancelled and the edits are kept.
                    SaveConfiguration();
                    if (_modified)
                    {
                        _showConfirm = showConfirm;
                        e.Cancel = true;
                    }
                }
                else if (dResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The single place that ties the modified flag to both save commands, so the flag and the
        /// enabled state cannot differ. Every edit handler calls it with true, and construction,
        /// selection loads and successful saves call it with false.
        /// </summary>
        private void EnableSave(bool enabled)
        {
            btnSave.Enabled = enabled;
            saveToolStripMenuItem.Enabled = enabled;
            _modified = enabled;
        }

        /// <summary>
        /// Turns off every provider-specific group so the caller can then enable just the one for
        /// the chosen provider. SAML and WS-Federation share the claim boxes and the metadata box.
        /// Clearing every group first keeps switching predictable: going from SAML to
        /// WS-Federation, for example, ends with the claim and metadata boxes enabled and the
        /// certificate controls disabled.
        /// </summary>
        private void DisableProviderSpecificSettings()
        {
            EnableCACSettings(false);
            EnableCASSettings(false);
            EnableSAMLSettings(false);
            EnableWSFedSettings(false);
        }

        /// <summary>
        /// CAC and PIV share these two combos. Both radio handlers and
        /// EnableUserPopulationEditFields call this for either provider.
        /// </summary>
        private void EnableCACSettings(bool enabled)
        {
            cbUserGroupSync.Enabled = enabled;
            cbDirectoryService.Enabled = enabled;
        }

        private void EnableCASSettings(bool enabled)
        {
            txtCASURL.Enabled = enabled;
        }

        /// <summary>
        /// SAML enables everything WS-Federation does, plus validation mode, revocation mode and
        /// both certificate groups.
        /// </summary>
        private void EnableSAMLSettings(bool enabled)
        {
            EnableClaimTypeSettings(enabled);
            txtMetadata.Enabled = enabled;
            cbValidation.Enabled = enabled;
            cbRevocation.Enabled = enabled;
            cbStoreLocSign.Enabled = enabled;
            cbStoreNameSign.Enabled = enabled;
            txtThumbprintSign.Enabled = enabled;
            cbStoreLocEncrypt.Enabled = enabled;
            cbStoreNameEncrypt.Enabled = enabled;
            txtThumbprintEncrypt.Enabled = enabled;
        }

        private void EnableWSFedSettings(bool enabled)
        {
            EnableClaimTypeSettings(enabled);
            txtMetadata.Enabled = enabled;
        }

        /// <summary>
        /// Shared by SAML and WS-Federation, and both write the same four claim type entries when
        /// saved.
        /// </summary>
        private void EnableClaimTypeSettings(bool enabled)
        {
            txtNameClaimType.Enabled = enabled;
            txtRealNameClaimType.Enabled = enabled;
            txtRoleClaimType.Enabled = enabled;
            txtEmailClaimType.Enabled = enabled;
        }

        private void EnableStripDomain(bool enabled)
        {
            chkStripDomain.Enabled = enabled;
        }

        /// <summary>
        /// Edits go straight into a tenant object: the one selected in tenantsList, or the pending
        /// new tenant when nothing is selected. List items are the same objects that
        /// GetTenantsToSave returns, so an edit survives switching selection and is written on the
        /// next save. This handler also fires when code assigns Text during a load or clear, which
        /// writes the displayed value back and marks the form modified.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpTenant tenant = tenantsList.SelectedItem as IdpTenant ?? _newTenant;
            if (tenant != null)
            {
                tenant.Name = txtName.Text;
            }
        }

        private void txtRoot_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpTenant tenant = tenantsList.SelectedItem as IdpTenant ?? _newTenant;
            if (tenant != null)
            {
                tenant.Root = txtRoot.Text;
            }
        }

        /// <summary>
        /// Same pattern as the tenant fields: the target is the selected population, or the pending
        /// new one. The list box holds the same object references as the tenant's Populations
        /// collection, so editing a listed population also changes what the tenant saves. With
        /// neither present, the change only marks the form modified.
        /// </summary>
        private void txtPopName_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Name = txtPopName.Text;
            }
        }

        private void txtAppServer_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.AppServer = txtAppServer.Text;
            }
        }

        private void txtDatasource_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.DataSource = txtDatasource.Text;
            }
        }

        private void txtProviderName_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.ProviderName = txtProviderName.Text;
            }
        }

        /// <summary>
        /// The stored flag reaches the file only for providers other than OnBase Authentication.
        /// SaveProviderNode emits stripDomainFromUsername only when it creates a settings element.
        /// </summary>
        private void chkStripDomain_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.StripDomain = chkStripDomain.Checked;
            }
        }

        /// <summary>
        /// CheckedChanged fires for the button losing its check as well as for the one gaining it,
        /// and these handlers do not look at Checked. The provider and enabled controls left in
        /// place are those of the handler that runs last, which for a radio group is the newly
        /// checked button. OnBase Authentication is the only choice that disables the strip-domain
        /// box and leaves every provider-specific group off.
        /// </summary>
        private void radioOnBase_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(false);
            DisableProviderSpecificSettings();
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.Normal;
            }
        }

        /// <summary>
        /// Auto Login is stored as the DirectoryService method. It enables the strip-domain box but
        /// no provider-specific group.
        /// </summary>
        private void radioAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.DirectoryService;
            }
        }

        /// <summary>
        /// CAC and PIV differ only in the method they store; both enable the same two directory
        /// combos.
        /// </summary>
        private void radioCAC_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            EnableCACSettings(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.CommonAccessCard;
            }
        }

        private void radioPIV_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            EnableCACSettings(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.PersonalIdentityVerification;
            }
        }

        private void radioCAS_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            EnableCASSettings(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.Cas;
            }
        }

        /// <summary>
        /// SAML is the only provider whose handler enables the certificate tab's controls.
        /// </summary>
        private void radioSAML_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            EnableSAMLSettings(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.Saml;
            }
        }

        /// <summary>
        /// WS-Federation enables only the claim and metadata boxes, so the certificate controls
        /// stay off.
        /// </summary>
        private void radioWSFed_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            EnableStripDomain(true);
            DisableProviderSpecificSettings();
            EnableWSFedSettings(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.Provider = IdpUserPopulation.ProviderMethodType.WsFederation;
            }
        }

        /// <summary>
        /// The selected option object is cast to its option type and its Value stored. The combo
        /// holds only items added by GenerateComboBoxOptions, so the cast type matches.
        /// </summary>
        private void cbUserGroupSync_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.UserGroupSyncMethod = ((UserGroupSyncComboBoxOption)cbUserGroupSync.SelectedItem).Value;
            }
        }

        private void cbDirectoryService_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.DirectoryService = ((DirectoryServiceComboBoxOption)cbDirectoryService.SelectedItem).Value;
            }
        }

        /// <summary>
        /// The CAS address is stored exactly as typed; no check of its form runs before it is
        /// saved.
        /// </summary>
        private void txtCASURL_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.CASServerURL = txtCASURL.Text;
            }
        }

        private void txtNameClaimType_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.UserNameClaimType = txtNameClaimType.Text;
            }
        }

        private void txtRealNameClaimType_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.RealNameClaimType = txtRealNameClaimType.Text;
            }
        }

        private void txtRoleClaimType_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.RoleClaimType = txtRoleClaimType.Text;
            }
        }

        private void txtEmailClaimType_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.EmailClaimType = txtEmailClaimType.Text;
            }
        }

        /// <summary>
        /// The metadata text is shared by SAML and WS-Federation. At save time it is checked as an
        /// address only for WS-Federation.
        /// </summary>
        private void txtMetadata_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.MetadataURL = txtMetadata.Text;
            }
        }

        private void cbValidation_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.ValidationMode = ((ValidationModeComboBoxOption)cbValidation.SelectedItem).Value;
            }
        }

        private void cbRevocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.RevocationMode = ((RevocationModeComboBoxOption)cbRevocation.SelectedItem).Value;
            }
        }

        private void txtThumbprintSign_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                // Writes into the population's existing SigningCertificate object rather than
                // replacing it. The two store combos below do the same, and the encryption
                // handlers do likewise on EncryptionCertificate.
                pop.SigningCertificate.FindValue = txtThumbprintSign.Text;
            }
        }

        private void cbStoreLocSign_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SigningCertificate.StoreLocation = ((StoreLocationComboBoxOption)cbStoreLocSign.SelectedItem).Value;
            }
        }

        private void cbStoreNameSign_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SigningCertificate.StoreName = ((StoreNameComboBoxOption)cbStoreNameSign.SelectedItem).Value;
            }
        }

        private void txtThumbprintEncrypt_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.EncryptionCertificate.FindValue = txtThumbprintEncrypt.Text;
            }
        }

        private void cbStoreLocEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.EncryptionCertificate.StoreLocation = ((StoreLocationComboBoxOption)cbStoreLocEncrypt.SelectedItem).Value;
            }
        }

        private void cbStoreNameEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.EncryptionCertificate.StoreName = ((StoreNameComboBoxOption)cbStoreNameEncrypt.SelectedItem).Value;
            }
        }

        /// <summary>
        /// The Add URL button is enabled only in whitelist mode. URLs already in the list stay
        /// there, can still be removed, and are still saved in every mode.
        /// </summary>
        private void cbCallbackFilterMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.CallbackMode = ((CallbackFilterModeComboBoxOption)cbCallbackFilterMode.SelectedItem).Value;
                if (pop.CallbackMode == IdpUserPopulation.CallbackFilterMode.Whitelist)
                {
                    btnAddUrl.Enabled = true;
                }
                else
                {
                    btnAddUrl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The location, cache and expiration controls follow this box even when there is no
        /// population to write to. EnableUserPopulationEditFields sets the same three controls from
        /// the loaded population's value.
        /// </summary>
        private void chkDisplaySplash_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SplashScreen = chkDisplaySplash.Checked;
            }

            if (chkDisplaySplash.Checked)
            {
                txtLocation.Enabled = true;
                chkCache.Enabled = true;
                numExpire.Enabled = true;
            }
            else
            {
                txtLocation.Enabled = false;
                chkCache.Enabled = false;
                numExpire.Enabled = false;
            }
        }

        private void txtLocation_TextChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SplashScreenPage = txtLocation.Text;
            }
        }

        private void chkCache_CheckedChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SplashScreenCached = chkCache.Checked;
            }
        }

        /// <summary>
        /// Convert.ToInt64 rounds a decimal to the nearest whole number, with ties going to even,
        /// so a value of 2.5 would be stored as 2. With the control's default of no decimal places,
        /// the value is normally whole already.
        /// </summary>
        private void numExpire_ValueChanged(object sender, EventArgs e)
        {
            EnableSave(true);
            IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
            if (pop != null)
            {
                pop.SplashExpireTime = Convert.ToInt64(numExpire.Value);
            }
        }

        /// <summary>
        /// Loading a tenant assigns control values, and their change handlers mark the form
        /// modified. The flag is saved first and, if it was clear, cleared again at the end, so
        /// merely browsing tenants never enables Save.
        /// </summary>
        private void tenantsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool modified = _modified;

            // Selecting an item abandons any pending new tenant or population. They were never
            // added to a list, so their edits are lost. ClearSelected on the population list fires
            // its own handler, which clears and disables the population fields when a population
            // was selected.
            _newTenant = null;
            _newUserPop = null;
            populationList.ClearSelected();

            if (tenantsList.SelectedItem != null)
            {
                btnRemoveTenant.Enabled = true;
                LoadSelectedTenant(tenantsList.SelectedItem as IdpTenant);
            }
            else
            {
                // Both branches leave btnRemoveTenant as it was. It is turned off only when the
                // last tenant is removed, and its click handler checks for a selection itself.
                ClearTenantEditFields();
                DisableTenantEditFields();
            }

            if (!modified) EnableSave(false);
        }

        /// <summary>
        /// ClearSelected runs first because, when a tenant was selected, it fires
        /// tenantsList_SelectedIndexChanged, which sets _newTenant to null; creating the tenant
        /// afterwards keeps it. The menu item uses this handler too. Clearing the boxes then writes
        /// empty text into the new tenant through the text handlers whenever the boxes held text.
        /// </summary>
        private void btnAddTenant_Click(object sender, EventArgs e)
        {
            tenantsList.ClearSelected();
            _newTenant = new IdpTenant();
            EnableTenantEditFields();
            ClearTenantEditFields();
            txtName.Focus();
        }

        /// <summary>
        /// Only the in-memory list changes here. The file loses the tenant on the next save,
        /// because saving rebuilds the whole tenants element from the list.
        /// </summary>
        private void btnRemoveTenant_Click(object sender, EventArgs e)
        {
            if (tenantsList.SelectedIndex > -1)
            {
                tenantsList.Items.RemoveAt(tenantsList.SelectedIndex);
                EnableSave(true);
                if (tenantsList.Items.Count == 0)
                {
                    btnRemoveTenant.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Same flag handling as tenant selection: values loaded into the controls fire handlers
        /// that set the modified flag, and the flag is restored afterwards if it was clear.
        /// </summary>
        private void populationList_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool modified = _modified;

            _newUserPop = null;

            if (populationList.SelectedItem != null)
            {
                btnRemovePop.Enabled = true;
                LoadSelectedUserPopulation(populationList.SelectedItem as IdpUserPopulation);
            }
            else
            {
                ClearUserPopulationEditFields();
                DisableUserPopulationEditFields();
            }

            if (!modified) EnableSave(false);
        }

        /// <summary>
        /// Uses the same ordering as adding a tenant: ClearSelected may fire
        /// populationList_SelectedIndexChanged, which nulls _newUserPop, so the new object is
        /// created after it. The population is not added to the list or the tenant here. The fields
        /// are enabled for OnBase Authentication with no splash screen, then reset to defaults, and
        /// each changed default is copied into the new object by its handler.
        /// </summary>
        private void btnAddUserPopulation_Click(object sender, EventArgs e)
        {
            populationList.ClearSelected();
            _newUserPop = new IdpUserPopulation();
            EnableUserPopulationEditFields(false, IdpUserPopulation.ProviderMethodType.Normal);
            ClearUserPopulationEditFields();
            userPopTabControl.SelectedTab = popTabBasic;
            txtPopName.Focus();
        }

        private void btnRemoveUserPopulation_Click(object sender, EventArgs e)
        {
            if (populationList.SelectedIndex > -1)
            {
                populationList.Items.RemoveAt(populationList.SelectedIndex);
                EnableSave(true);
                
                // The list box and tenant.Populations are separate collections holding the same
                // objects. After a removal the tenant's collection is rebuilt from the list in
                // list order; otherwise the removed population would still be saved with the
                // tenant.
                IdpTenant tenant = tenantsList.SelectedItem as IdpTenant ?? _newTenant;
                if (tenant != null)
                {
                    tenant.Populations.Clear();
                    foreach (IdpUserPopulation item in populationList.Items)
                    {
                        tenant.Populations.Add(item);
                    }
                }

                if (populationList.Items.Count == 0)
                {
                    btnRemovePop.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Enables Remove on any selection change, including a change to no selection. The Remove
        /// handler checks SelectedIndex itself.
        /// </summary>
        private void urlList_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemoveUrl.Enabled = true;
        }

        /// <summary>
        /// The prompt is disposed when the block ends. A confirmed URL is added both to the
        /// population and to urlList with no duplicate check, so the same URL can appear twice and
        /// is then written twice.
        /// </summary>
        private void btnAddUrl_Click(object sender, EventArgs e)
        {
            using (CallbackURLPrompt urlPrompt =  new CallbackURLPrompt())
            {
                DialogResult result = urlPrompt.ShowDialog();
                if (result == DialogResult.OK)
                {
                    IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
                    if (pop != null)
                    {
                        pop.CallbackURLs.Add(urlPrompt.URL);
                    }
                    urlList.Items.Add(urlPrompt.URL);
                    EnableSave(true);
                }
            }
        }

        private void btnRemoveUrl_Click(object sender, EventArgs e)
        {
            if (urlList.SelectedIndex > -1)
            {
                // The URL is removed from both the population and the list box, so the two stay
                // in step.
                IdpUserPopulation pop = populationList.SelectedItem as IdpUserPopulation ?? _newUserPop;
                if (pop != null)
                {
                    pop.CallbackURLs.Remove((string)urlList.SelectedItem);
                }
                urlList.Items.RemoveAt(urlList.SelectedIndex);
                EnableSave(true);
                if (urlList.Items.Count == 0)
                {
                    btnRemoveUrl.Enabled = false;
                }
            }
        }

        //------------------------------------------------------------
        // READ CONFIG FILE
        //------------------------------------------------------------
        void PopulateTenantsList()
        {
            // Rebuilds tenantsList from the file, one IdpTenant for each tenant element under the
            // idp tenants path, each with its userPopulation children in document order. A file
            // without that section yields an empty list rather than an error, because SelectNodes
            // returns an empty node list.
            tenantsList.Items.Clear();

            XmlDocument doc = new XmlDocument();
            try
            {
                //read config file
                using (XmlReader reader = XmlReader.Create(_webConfigPath))
                {
                    doc.Load(reader);
                }

                XmlNodeList nodeList = doc.SelectNodes("/configuration/Meldanix.Authentication/idp/tenants/tenant");
                foreach (XmlNode tenantNode in nodeList)
                {
                    //load tenant settings
                    IdpTenant tenant = new IdpTenant();
                    tenant.LoadFromXML(tenantNode);

                    //load user population settings
                    XmlNodeList popNodeList = tenantNode.SelectNodes("userPopulations/userPopulation");
                    foreach (XmlNode popNode in popNodeList)
                    {
                        IdpUserPopulation pop = new IdpUserPopulation();
                        pop.LoadFromXML(popNode);
                        tenant.Populations.Add(pop);
                    }

                    // Tenants are added in document order. Refresh depends on that order to
                    // restore a selection by index after a save.
                    tenantsList.Items.Add(tenant);
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening, parsing or loading ends the loop. Tenants added
                // before the failure stay in the list.
                MessageBox.Show(ex.Message, Localize.GetString("STR_RC_ERROR_READING_FROM_WEBCONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// EnableTenantEditFields runs first and clears and disables the population area. The text
        /// assignments fire the tenant handlers, which write the same values back into the tenant.
        /// The list is then filled with the tenant's own population objects, as references.
        /// </summary>
        private void LoadSelectedTenant(IdpTenant t)
        {
            EnableTenantEditFields();

            txtName.Text = t.Name;
            txtRoot.Text = t.Root;

            populationList.Items.Clear();
            foreach (IdpUserPopulation p in t.Populations)
            {
                populationList.Items.Add(p);
            }
        }

        /// <summary>
        /// The fields are enabled for the stored provider before any values are assigned. Each
        /// assignment that changes a control fires its handler, which writes the same value back
        /// into pop; populationList_SelectedIndexChanged undoes the resulting modified flag.
        /// </summary>
        private void LoadSelectedUserPopulation(IdpUserPopulation pop)
        {
            EnableUserPopulationEditFields(pop.SplashScreen, pop.Provider);

            txtPopName.Text = pop.Name;
            txtAppServer.Text = pop.AppServer;
            txtDatasource.Text = pop.DataSource;
            txtProviderName.Text = pop.ProviderName;
            chkStripDomain.Checked = pop.StripDomain;

            txtCASURL.Text = pop.CASServerURL;

            txtMetadata.Text = pop.MetadataURL;
            txtNameClaimType.Text = pop.UserNameClaimType;
            txtRealNameClaimType.Text = pop.RealNameClaimType;
            txtRoleClaimType.Text = pop.RoleClaimType;
            txtEmailClaimType.Text = pop.EmailClaimType;

            // SelectComboBoxItem receives each stored enum value's name, as produced by ToString.
            ComboBoxOptionBase.SelectComboBoxItem(cbUserGroupSync, pop.UserGroupSyncMethod.ToString());
            ComboBoxOptionBase.SelectComboBoxItem(cbDirectoryService, pop.DirectoryService.ToString());
            ComboBoxOptionBase.SelectComboBoxItem(cbValidation, pop.ValidationMode.ToString());
            ComboBoxOptionBase.SelectComboBoxItem(cbRevocation, pop.RevocationMode.ToString());

            ComboBoxOptionBase.SelectComboBoxItem(cbStoreLocSign, pop.SigningCertificate.StoreLocation.ToString());
            ComboBoxOptionBase.SelectComboBoxItem(cbStoreNameSign, pop.SigningCertificate.StoreName.ToString());
            txtThumbprintSign.Text = pop.SigningCertificate.FindValue;

            ComboBoxOptionBase.SelectComboBoxItem(cbStoreLocEncrypt, pop.EncryptionCertificate.StoreLocation.ToString());
            ComboBoxOptionBase.SelectComboBoxItem(cbStoreNameEncrypt, pop.EncryptionCertificate.StoreName.ToString());
            txtThumbprintEncrypt.Text = pop.EncryptionCertificate.FindValue;

            // If this changes the selection, cbCallbackFilterMode_SelectedIndexChanged runs and
            // sets the Add URL button for the stored mode. EnableUserPopulationEditFields had set
            // that button from the previously selected mode.
            ComboBoxOptionBase.SelectComboBoxItem(cbCallbackFilterMode, pop.CallbackMode.ToString());
            urlList.Items.Clear();
            foreach (string url in pop.CallbackURLs)
            {
                urlList.Items.Add(url);
            }

            chkDisplaySplash.Checked = pop.SplashScreen;
            txtLocation.Text = pop.SplashScreenPage;
            chkCache.Checked = pop.SplashScreenCached;
            // Throws if the stored time is outside numExpire's range of 0 to int.MaxValue.
            numExpire.Value = pop.SplashExpireTime;


            // The radio is checked last, so its handler sets the provider-specific enabling after
            // every value is in place. That handler runs only if the check actually changes. When
            // the previous population used the same provider, no event fires and the enabling done
            // by EnableUserPopulationEditFields stands.
            switch (pop.Provider)
            {
                case IdpUserPopulation.ProviderMethodType.Normal:
                    radioOnBase.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.DirectoryService:
                    radioAutoLogin.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.CommonAccessCard:
                    radioCAC.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.PersonalIdentityVerification:
                    radioPIV.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.Cas:
                    radioCAS.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.Saml:
                    radioSAML.Checked = true;
                    break;

                case IdpUserPopulation.ProviderMethodType.WsFederation:
                    radioWSFed.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Enables the tenant controls and both Add User Population commands, but leaves population
        /// Remove off until a population is selected. The population area is reset to its cleared,
        /// disabled state.
        /// </summary>
        private void EnableTenantEditFields()
        {
            txtName.Enabled = true;
            txtRoot.Enabled = true;
            populationList.Enabled = true;
            btnAddPop.Enabled = true;
            addUserPopulationToolStripMenuItem.Enabled = true;
            btnRemovePop.Enabled = false;

            ClearUserPopulationEditFields();
            DisableUserPopulationEditFields();
        }

        private void DisableTenantEditFields()
        {
            txtName.Enabled = false;
            txtRoot.Enabled = false;
            populationList.Enabled = false;
            btnAddPop.Enabled = false;
            addUserPopulationToolStripMenuItem.Enabled = false;
            btnRemovePop.Enabled = false;

            ClearUserPopulationEditFields();
            DisableUserPopulationEditFields();
        }

        private void ClearTenantEditFields()
        {
            txtName.Text = String.Empty;
            txtRoot.Text = String.Empty;
            populationList.Items.Clear();
        }

        /// <summary>
        /// Enables the common population controls, then calls DisableProviderSpecificSettings and
        /// enables only the group for providerType; CAC and PIV share a group. The strip-domain box
        /// is switched on for any provider except OnBase Authentication, and for that provider it
        /// is left as it was. displaySplash sets the three dependent splash controls.
        /// </summary>
        private void EnableUserPopulationEditFields(bool displaySplash, IdpUserPopulation.ProviderMethodType providerType)
        {
            txtPopName.Enabled = true;
            txtAppServer.Enabled = true;
            txtDatasource.Enabled = true;
            txtProviderName.Enabled = true;
            chkDisplaySplash.Enabled = true;

            if (providerType != IdpUserPopulation.ProviderMethodType.Normal)
            {
                chkStripDomain.Enabled = true;
            }

            radioOnBase.Enabled = true;
            radioAutoLogin.Enabled = true;
            radioCAC.Enabled = true;
            radioPIV.Enabled = true;
            radioCAS.Enabled = true;
            radioSAML.Enabled = true;
            radioWSFed.Enabled = true;

            DisableProviderSpecificSettings();
            //enable the proper provider options
            if (providerType == IdpUserPopulation.ProviderMethodType.CommonAccessCard ||
                providerType == IdpUserPopulation.ProviderMethodType.PersonalIdentityVerification)
            {
                EnableCACSettings(true);
            }
            else if (providerType == IdpUserPopulation.ProviderMethodType.Cas)
            {
                EnableCASSettings(true);
            }
            else if (providerType == IdpUserPopulation.ProviderMethodType.Saml)
            {
                EnableSAMLSettings(true);
            }
            else if (providerType == IdpUserPopulation.ProviderMethodType.WsFederation)
            {
                EnableWSFedSettings(true);
            }


            cbCallbackFilterMode.Enabled = true;
            // Reads the callback combo's current selection, so the combo must already hold one;
            // otherwise the cast yields null and reading Value throws.
            // ClearUserPopulationEditFields, reached through EnableTenantEditFields before any
            // population can be added or loaded, selects the first option.
            if (((CallbackFilterModeComboBoxOption)cbCallbackFilterMode.SelectedItem).Value == IdpUserPopulation.CallbackFilterMode.Whitelist)
            {
                btnAddUrl.Enabled = true;
            }
            else
            {
                btnAddUrl.Enabled = false;
            }

            txtLocation.Enabled = displaySplash;
            chkCache.Enabled = displaySplash;
            numExpire.Enabled = displaySplash;
        }

        /// <summary>
        /// Values are left in place. Callers that need them cleared call
        /// ClearUserPopulationEditFields separately.
        /// </summary>
        private void DisableUserPopulationEditFields()
        {
            txtPopName.Enabled = false;
            txtAppServer.Enabled = false;
            txtDatasource.Enabled = false;
            txtProviderName.Enabled = false;
            chkStripDomain.Enabled = false;
            cbCallbackFilterMode.Enabled = false;

            radioOnBase.Enabled = false;
            radioAutoLogin.Enabled = false;
            radioCAC.Enabled = false;
            radioPIV.Enabled = false;
            radioCAS.Enabled = false;
            radioSAML.Enabled = false;
            radioWSFed.Enabled = false;

            DisableProviderSpecificSettings();

            chkDisplaySplash.Enabled = false;
            txtLocation.Enabled = false;
            chkCache.Enabled = false;
            numExpire.Enabled = false;
        }

        /// <summary>
        /// Resets the population controls to defaults: empty text, OnBase Authentication, the first
        /// option of every combo, the default claim types, no splash screen and
        /// DEFAULT_EXPIRE_TIME. Each control whose value changes fires its handler, so these
        /// defaults are also written into whichever population is the current target, and the form
        /// becomes modified.
        /// </summary>
        private void ClearUserPopulationEditFields()
        {
            txtPopName.Text = String.Empty;
            txtAppServer.Text = String.Empty;
            txtDatasource.Text = String.Empty;
            txtProviderName.Text = String.Empty;
            radioOnBase.Checked = true;
            chkStripDomain.Checked = false;

            cbUserGroupSync.SelectedIndex = 0;
            cbDirectoryService.SelectedIndex = 0;
            txtCASURL.Text = String.Empty;

            txtNameClaimType.Text = DEFAULT_USERNAME_CLAIM_TYPE;
            txtRealNameClaimType.Text = DEFAULT_REALNAME_CLAIM_TYPE;
            txtRoleClaimType.Text = DEFAULT_ROLE_CLAIM_TYPE;
            txtEmailClaimType.Text = DEFAULT_EMAIL_CLAIM_TYPE;
            txtMetadata.Text = String.Empty;

            cbValidation.SelectedIndex = 0;
            cbRevocation.SelectedIndex = 0;
            cbStoreLocSign.SelectedIndex = 0;
            cbStoreNameSign.SelectedIndex = 0;
            txtThumbprintSign.Text = String.Empty;
            cbStoreLocEncrypt.SelectedIndex = 0;
            cbStoreNameEncrypt.SelectedIndex = 0;
            txtThumbprintEncrypt.Text = String.Empty;

            cbCallbackFilterMode.SelectedIndex = 0;

            chkDisplaySplash.Checked = false;
            txtLocation.Text = String.Empty;
            chkCache.Checked = false;
            numExpire.Value = DEFAULT_EXPIRE_TIME;            
        }

        /// <summary>
        /// Checks run in order: empty, then containing a slash or backslash, then already present
        /// in existingNames. Only a passing name is appended to existingNames, and that side effect
        /// is what lets later calls in the same run find duplicates. The comparison is exact and
        /// case-sensitive, so "Sales" and "sales" both pass. Each failure shows its own message
        /// before returning false.
        /// </summary>
        private bool ValidateTenantName(string name, List<string> existingNames)
        {
            if (name.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_TENANT_NAME_CANNOT_BE_BLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (name.Contains("/") || name.Contains("\\"))
            {
                MessageBox.Show(Localize.GetString("STR_RC_TENANT_NAME_CANNOT_CONTAIN_SLASHES"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (existingNames.Contains(name))
            {
                MessageBox.Show(Localize.GetString("STR_RC_TENANT_NAMES_MUST_BE_UNIQUE"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                existingNames.Add(name);
                return true;
            }
        }

        /// <summary>
        /// Runs the same checks as ValidateTenantName, but ValidateConfiguration gives each tenant
        /// a fresh list. Two tenants may therefore each have a population with the same name.
        /// </summary>
        private bool ValidateUserPopulationName(string name, List<string> existingNames)
        {
            if (name.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_USERPOP_NAME_CANNOT_BE_BLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (name.Contains("/") || name.Contains("\\"))
            {
                MessageBox.Show(Localize.GetString("STR_RC_USERPOP_NAME_CANNOT_CONTAIN_SLASHES"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (existingNames.Contains(name))
            {
                MessageBox.Show(Localize.GetString("STR_RC_USERPOP_NAMES_MUST_BE_UNIQUE"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                existingNames.Add(name);
                return true;
            }
        }

        /// <summary>
        /// Only emptiness is tested; any non-empty text passes.
        /// </summary>
        private bool ValidateAppServer(string appserver)
        {
            if (appserver.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_APPSERVER_CANNOT_BE_BLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                return true;
            }
        }

        private bool ValidateDataSource(string dsn)
        {
            if (dsn.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_DATASOURCE_CANNOT_BE_BLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The provider name gets the same blank and slash checks as tenant names, but no
        /// uniqueness check. The metadata address is checked only for WS-Federation, and only when
        /// it is filled in; a SAML population's metadata text is not checked here.
        /// </summary>
        private bool ValidateProviderSettings(IdpUserPopulation pop)
        {
            if (pop.ProviderName.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_PROVIDER_NAME_CANNOT_BE_BLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (pop.ProviderName.Contains("/") || pop.ProviderName.Contains("\\"))
            {
                MessageBox.Show(Localize.GetString("STR_RC_PROVIDER_NAME_CANNOT_CONTAIN_SLASHES"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                if (pop.Provider == IdpUserPopulation.ProviderMethodType.WsFederation &&
                    pop.MetadataURL.Length > 0)
                {
                    // A relative or malformed address is reported as an invalid metadata URL.
                    Uri url;
                    if (!Uri.TryCreate(pop.MetadataURL, UriKind.Absolute, out url) || url.IsUnc || url.IsFile)
                    {
                        MessageBox.Show(Localize.GetString("STR_RC_INVALID_METADATA_URL"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// A location is required only when the splash screen is on. With it off, leftover location
        /// text is accepted and is not saved, because SaveUserPopulationNode writes splash settings
        /// only when the screen is on.
        /// </summary>
        private bool ValidateSplashScreenSettings(IdpUserPopulation pop)
        {
            if (pop.SplashScreen && pop.SplashScreenPage.Length == 0)
            {
                MessageBox.Show(Localize.GetString("STR_RC_SPLASHSCREENLOCATIONBLANK"), Localize.GetString("STR_RC_VALIDATIONERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Walks the tenants in save order and stops at the first failure, so each save attempt
        /// shows at most one message. For each population the checks run in the order written, and
        /// the || chain skips the rest once one fails. Validation happens before the file is
        /// opened, so a failure leaves the file untouched and the form still modified.
        /// </summary>
        private bool ValidateConfiguration(List<IdpTenant> tenantsToSave)
        {
            List<string> tenantNames = new List<string>();
            foreach (IdpTenant t in tenantsToSave)
            {
                if (ValidateTenantName(t.Name, tenantNames))
                {
                    List<string> popNames = new List<string>();
                    foreach (IdpUserPopulation p in t.Populations)
                    {
                        if (!ValidateUserPopulationName(p.Name, popNames) ||
                            !ValidateAppServer(p.AppServer) ||
                            !ValidateDataSource(p.DataSource) ||
                            !ValidateProviderSettings(p) ||
                            !ValidateSplashScreenSettings(p))
                        {
                            return false;
                        }
                    }                    
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a list of tenants that need to be saved in the config file. The tenants and populations currently in the list
        /// are all retrieved, along with a new tenant (if applicable), new user population (if applicable), and new user population that
        /// is associated with a tenant that was created on the same save.
        /// </summary>
        /// <returns>The list of tenants to save.</returns>
        private List<IdpTenant> GetTenantsToSave()
        {
            //init the list
            List<IdpTenant> tenantsToSave = new List<IdpTenant>();
            
            //add all of the existing tenants
            foreach(IdpTenant tenant in tenantsList.Items)
            {
                // These are the same objects shown in the list, so edits made in the controls are
                // already in them.
                tenantsToSave.Add(tenant);
            }

            //add the new tenant (if applicable)
            if (_newTenant != null)
            {
                tenantsToSave.Add(_newTenant);
            }

            //add the new user population (if applicable)
            if (_newUserPop != null)
            {
                // The pending population is added to the tenant's collection here, before
                // validation; if validation then fails, it stays attached, and a second save
                // attempt does not add it again.
                IdpTenant tenant = tenantsList.SelectedItem as IdpTenant ?? _newTenant;
                // The target is the selected tenant, or the pending new tenant when none is
                // selected. With neither, the new population is left out of this save.
                if (tenant != null && !tenant.Populations.Contains(_newUserPop))
                {
                    tenant.Populations.Add(_newUserPop);
                }
            }

            //return results
            return tenantsToSave;
        }

        /// <summary>
        /// The steps are: optional confirmation, gather and validate, then reload the file from
        /// disk, rebuild only the tenants element, and write the file back. Parts of the file
        /// outside that element are kept as read. The lists are reloaded and the modified flag
        /// cleared only after the write succeeds, so a declined confirmation, a validation failure
        /// or a write error leaves the edits and the flag in place.
        /// </summary>
        private void SaveConfiguration()
        {
            // The confirmation dialog is given just the file name, not the full path.
            bool proceed = _showConfirm ? Utility.ConfirmSave(this, Path.GetFileName(_webConfigPath)) : true;
            if (proceed)
            {
                List<IdpTenant> tenantsToSave = GetTenantsToSave(); //combines all the new and modified records into one list

                if (ValidateConfiguration(tenantsToSave))
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        //read config file
                        using (XmlReader reader = XmlReader.Create(_webConfigPath))
                        {
                            doc.Load(reader);
                        }

                        XmlNode tenantsNode = doc.SelectSingleNode("/configuration/Meldanix.Authentication/idp/tenants");
                        // XmlNode.RemoveAll drops the element's attributes as well as its
                        // children, so any attribute on the tenants element is lost on save. If
                        // the section is missing, SelectSingleNode returns null and this call
                        // throws, and the catch below reports it as a save error.
                        tenantsNode.RemoveAll(); //remove all the old children

                        //save to config file
                        foreach (IdpTenant t in tenantsToSave)
                        {
                            // Every tenant element gets a userPopulations child, and it is written
                            // empty when the tenant has no populations.
                            XmlNode tenantNode = SaveTenantNode(t, tenantsNode, doc);

                            //create user population element section
                            XmlElement popsNode = doc.CreateElement("userPopulations");
                            tenantNode.AppendChild(popsNode);

                            //add the child nodes
                            foreach (IdpUserPopulation p in t.Populations)
                            {
                                SaveUserPopulationNode(p, t, popsNode, tenantNode, doc);
                            }
                        }
                        
                        // Writes the whole document back to the path it was read from.
                        doc.Save(_webConfigPath);

            
                        // Called after the write so the lists are rebuilt from what was saved.
                        // EnableSave(false) follows because reloading fires change handlers that
                        // mark the form modified.
                        Refresh();

                        EnableSave(false);
                    }
                    catch (Exception ex)
                    {
                        //fail quietly and display a messagebox
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);

                        // Any exception skips the Refresh and EnableSave calls, so the in-memory
                        // edits and the modified flag stay for another attempt.
                        MessageBox.Show(Localize.GetString("STR_RC_CONFIG_SAVE_ERROR"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }



        /// <summary>
        /// Reloads the list to show the new changes
        /// </summary>
        void Refresh()
        {
            //Note the current selections
            int idxTenant = tenantsList.SelectedIndex;
            int idxPop = populationList.SelectedIndex;
            // A new tenant counts only when no listed tenant was selected, which is the state Add
            // Tenant leaves; the same holds for a new population.
            bool refreshNewTenant = (idxTenant == -1) && (_newTenant != null);
            bool refreshNewUserPop = (idxPop == -1) && (_newUserPop != null);

            //Clear the fields
            ClearTenantEditFields();
            DisableTenantEditFields();

            //Reload the list
            PopulateTenantsList();

            //Restore the selections
            if (idxTenant > -1)
            {
                // Selections are restored by position. Saving writes the listed tenants first and
                // the new tenant last, and reading keeps document order. With three listed tenants
                // plus a new one, for example, the new tenant reloads at index 3, which is Count -
                // 1. Setting SelectedIndex fires the selection handler, which loads that tenant
                // and its populations.
                tenantsList.SelectedIndex = idxTenant;
                if (idxPop > -1)
                {
                    populationList.SelectedIndex = idxPop;
                }
                else if (refreshNewUserPop)
                {
                    // GetTenantsToSave attaches a new population at the end of its tenant's
                    // collection, so after the reload it is the last item.
                    populationList.SelectedIndex = populationList.Items.Count - 1;
                }
            }
            else if (refreshNewTenant)
            {
                // The reloaded new tenant is selected. A new population saved together with it is
                // not selected.
                tenantsList.SelectedIndex = tenantsList.Items.Count - 1;
            }

            //Clear the new tenant/pop
            _newTenant = null;
            // The selection handlers already clear these when a selection is set. Clearing them
            // here covers the case where nothing was re-selected, and their data now lives in the
            // reloaded objects.
            _newUserPop = null;

        }





        /// <summary>
        /// Writes a tenant element with a name attribute under tenantsRoot, and adds a root
        /// attribute only when the tenant's root is non-empty. For an empty root, SaveProviderNode
        /// falls back to _idpRoot when it builds the realm.
        /// </summary>
        private XmlNode SaveTenantNode(IdpTenant tenant, XmlNode tenantsRoot, XmlDocument doc)
        {
            XmlElement tenantElement = doc.CreateElement("tenant");
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = tenant.Name;
            tenantElement.Attributes.Append(name);
            tenantsRoot.AppendChild(tenantElement);

            if (tenant.Root.Length > 0)
            {
                XmlAttribute root = doc.CreateAttribute("root");
                root.Value = tenant.Root;
                tenantElement.Attributes.Append(root);
            }

            return tenantElement;
        }

        /// <summary>
        /// Writes a userPopulation element with name, appServer and dsn attributes, then its
        /// children in a fixed order: usageTerms only when the splash screen is on, then
        /// callbackFilter, then providers. The tenant is passed through so the provider can build
        /// its realm from the tenant's root and name.
        /// </summary>
        private void SaveUserPopulationNode(IdpUserPopulation pop, IdpTenant tenant, XmlNode populationRoot, XmlNode tenantNode, XmlDocument doc)
        {
            XmlElement popElement = doc.CreateElement("userPopulation");
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = pop.Name;
            popElement.Attributes.Append(name);
            populationRoot.AppendChild(popElement);

            XmlAttribute appServer = doc.CreateAttribute("appServer");
            popElement.Attributes.Append(appServer);
            appServer.Value = pop.AppServer;

            XmlAttribute dsn = doc.CreateAttribute("dsn");
            popElement.Attributes.Append(dsn);
            dsn.Value = pop.DataSource;

            if (pop.SplashScreen)
            {
                SaveSplashScreenSettings(pop, popElement, doc);
            }

            SaveCallbackFilterNode(pop, popElement, doc);
            SaveProviderNode(pop, tenant, popElement, doc);
        }

        /// <summary>
        /// Always written, with the mode as its enum name and one add element per URL in list
        /// order, whatever the mode.
        /// </summary>
        private void SaveCallbackFilterNode(IdpUserPopulation pop, XmlNode popNode, XmlDocument doc)
        {
            XmlElement callbackNode = doc.CreateElement("callbackFilter");
            popNode.AppendChild(callbackNode);

            XmlAttribute mode = doc.CreateAttribute("mode");
            callbackNode.Attributes.Append(mode);
            mode.Value = pop.CallbackMode.ToString();

            foreach (string url in pop.CallbackURLs)
            {
                XmlElement addNode = doc.CreateElement("add");
                callbackNode.AppendChild(addNode);

                XmlAttribute urlAttribute = doc.CreateAttribute("url");
                addNode.Attributes.Append(urlAttribute);
                urlAttribute.Value = url;
            }
        }

        /// <summary>
        /// Only called when the splash screen is on, so required is always the text "True", since
        /// bool.ToString capitalises. cache is likewise "True" or "False", and expireTime is the
        /// whole-number text of SplashExpireTime.
        /// </summary>
        private void SaveSplashScreenSettings(IdpUserPopulation pop, XmlNode popNode, XmlDocument doc)
        {
            XmlElement usageNode = doc.CreateElement("usageTerms");
            popNode.AppendChild(usageNode);

            XmlAttribute required = doc.CreateAttribute("required");
            usageNode.Attributes.Append(required);
            required.Value = pop.SplashScreen.ToString();

            XmlAttribute location = doc.CreateAttribute("location");
            usageNode.Attributes.Append(location);
            location.Value = pop.SplashScreenPage;

            XmlAttribute cache = doc.CreateAttribute("cache");
            usageNode.Attributes.Append(cache);
            cache.Value = pop.SplashScreenCached.ToString();

            XmlAttribute expireTime = doc.CreateAttribute("expireTime");
            usageNode.Attributes.Append(expireTime);
            expireTime.Value = pop.SplashExpireTime.ToString();
        }

        /// <summary>
        /// Builds the single provider element for a population. The realm is
        /// root/tenant/population: with an empty tenant root and an _idpRoot of R, tenant T1 and
        /// population P1 give R/T1/P1. That one string becomes the SAML audience URI and entity ID,
        /// or the WS-Federation realm URL. method holds the enum name, and typeKey holds a fixed
        /// key per provider.
        /// </summary>
        private void SaveProviderNode(IdpUserPopulation pop, IdpTenant tenant, XmlNode popNode, XmlDocument doc)
        {
            string root = String.IsNullOrEmpty(tenant.Root) ? _idpRoot : tenant.Root;
            string realm = String.Format("{0}/{1}/{2}", root, tenant.Name, pop.Name);


            XmlElement providersNode = doc.CreateElement("providers");
            popNode.AppendChild(providersNode);

            XmlElement providerElement = doc.CreateElement("provider");
            providersNode.AppendChild(providerElement);

            XmlElement settingsNode = null;
            // Only OnBase Authentication gets no settings child; every other provider gets one,
            // with stripDomainFromUsername as its first entry. The Normal case below does not use
            // settingsNode, so its null value is never dereferenced.
            if (pop.Provider != IdpUserPopulation.ProviderMethodType.Normal)
            {
                settingsNode = doc.CreateElement("settings");
                providerElement.AppendChild(settingsNode);
                AddSettingAttribute(settingsNode, doc, "stripDomainFromUsername", pop.StripDomain.ToString());
            }

            XmlAttribute name = doc.CreateAttribute("name");
            providerElement.Attributes.Append(name);
            name.Value = pop.ProviderName;

            XmlAttribute method = doc.CreateAttribute("method");
            providerElement.Attributes.Append(method);
            method.Value = pop.Provider.ToString();

            XmlAttribute type = doc.CreateAttribute("typeKey");
            providerElement.Attributes.Append(type);


            // Each provider puts its extra data in a different place. CAC and PIV add entries to
            // settings, and CAS adds an attribute on the provider element. SAML and WS-Federation
            // add claim entries to settings plus their own child elements on the provider.
            switch (pop.Provider)
            {
                case IdpUserPopulation.ProviderMethodType.Normal:
                    type.Value = "builtin:onbase";
                    break;

                case IdpUserPopulation.ProviderMethodType.DirectoryService:
                    type.Value = "builtin:autologin";
                    break;

                case IdpUserPopulation.ProviderMethodType.CommonAccessCard:
                    type.Value = "builtin:cac";
                    SaveCommonAccessCardSettings(pop, settingsNode, doc);
                    break;

                case IdpUserPopulation.ProviderMethodType.PersonalIdentityVerification:
                    type.Value = "builtin:piv";
                    SaveCommonAccessCardSettings(pop, settingsNode, doc);
                    break;

                case IdpUserPopulation.ProviderMethodType.Cas:
                    type.Value = "builtin:cas";
                    SaveCASSettings(pop, providerElement, doc);
                    break;

                case IdpUserPopulation.ProviderMethodType.Saml:
                    type.Value = "builtin:saml2";
                    SaveClaimTypeSettings(pop, settingsNode, doc);
                    SaveSAMLSettings(pop, realm, providerElement, settingsNode, doc);
                    SaveCertificateSettings(pop, realm, providerElement, settingsNode, doc);
                    break;

                case IdpUserPopulation.ProviderMethodType.WsFederation:
                    type.Value = "builtin:wsfed";
                    SaveClaimTypeSettings(pop, settingsNode, doc);
                    SaveWSFederationSettings(pop, realm, providerElement, doc);
                    break;
            }
        }

        /// <summary>
        /// Appends an add element with name and value attributes. Every entry inside a settings
        /// element is written this way.
        /// </summary>
        private void AddSettingAttribute(XmlNode settingsNode, XmlDocument doc, string name, string value)
        {
            XmlElement element = doc.CreateElement("add");
            settingsNode.AppendChild(element);

            XmlAttribute xmlName = doc.CreateAttribute("name");
            element.Attributes.Append(xmlName);
            xmlName.Value = name;

            XmlAttribute xmlValue = doc.CreateAttribute("value");
            element.Attributes.Append(xmlValue);
            xmlValue.Value = value;
        }

        /// <summary>
        /// Used for both CAC and PIV, with the stored enum names as values.
        /// </summary>
        private void SaveCommonAccessCardSettings(IdpUserPopulation pop, XmlNode settingsNode, XmlDocument doc)
        {
            AddSettingAttribute(settingsNode, doc, "usergroupSyncMethod", pop.UserGroupSyncMethod.ToString());
            AddSettingAttribute(settingsNode, doc, "directoryServiceAttribute", pop.DirectoryService.ToString());
        }

        /// <summary>
        /// Stored as an attribute on the provider element itself, with the text exactly as entered.
        /// </summary>
        private void SaveCASSettings(IdpUserPopulation pop, XmlNode providerNode, XmlDocument doc)
        {
            XmlAttribute xmlName = doc.CreateAttribute("casBaseUrl");
            providerNode.Attributes.Append(xmlName);
            xmlName.Value = pop.CASServerURL;
        }

        private void SaveClaimTypeSettings(IdpUserPopulation pop, XmlNode settingsNode, XmlDocument doc)
        {
            AddSettingAttribute(settingsNode, doc, "usernameClaimType", pop.UserNameClaimType);
            AddSettingAttribute(settingsNode, doc, "realnameClaimType", pop.RealNameClaimType);
            AddSettingAttribute(settingsNode, doc, "roleClaimType", pop.RoleClaimType);
            AddSettingAttribute(settingsNode, doc, "emailClaimType", pop.EmailClaimType);
        }

        /// <summary>
        /// The metadata and realm elements sit directly under the provider element, whereas SAML
        /// nests its metadata inside identityProvider. address is the realm built in
        /// SaveProviderNode.
        /// </summary>
        private void SaveWSFederationSettings(IdpUserPopulation pop, string address, XmlNode providerNode, XmlDocument doc)
        {
            XmlElement metadataElement = doc.CreateElement("metadata");
            providerNode.AppendChild(metadataElement);

            XmlAttribute urlAttribute = doc.CreateAttribute("url");
            metadataElement.Attributes.Append(urlAttribute);
            urlAttribute.Value = pop.MetadataURL;

            XmlElement realmElement = doc.CreateElement("realm");
            providerNode.AppendChild(realmElement);

            XmlAttribute addressAttribute = doc.CreateAttribute("url");
            realmElement.Attributes.Append(addressAttribute);
            addressAttribute.Value = address;
        }

        /// <summary>
        /// The clock skew, time-limit flag and audience mode are the same fixed values for every
        /// SAML population. Only the audience URI, which is the realm, and the metadata URL come
        /// from the population.
        /// </summary>
        private void SaveSAMLSettings(IdpUserPopulation pop, string address, XmlNode providerNode, XmlNode settingsNode, XmlDocument doc)
        {
            XmlElement conditionElement = doc.CreateElement("conditionValidation");
            providerNode.AppendChild(conditionElement);

            XmlAttribute skewAttribute = doc.CreateAttribute("clockSkew");
            conditionElement.Attributes.Append(skewAttribute);
            skewAttribute.Value = "5";

            XmlAttribute timeAttribute = doc.CreateAttribute("validateTimeLimit");
            conditionElement.Attributes.Append(timeAttribute);
            timeAttribute.Value = "true";

            XmlElement urisElement = doc.CreateElement("audienceUris");
            conditionElement.AppendChild(urisElement);

            XmlAttribute modeAttribute = doc.CreateAttribute("mode");
            urisElement.Attributes.Append(modeAttribute);
            modeAttribute.Value = "Always";

            XmlElement addElement = doc.CreateElement("add");
            urisElement.AppendChild(addElement);

            XmlAttribute valueAttribute = doc.CreateAttribute("value");
            addElement.Attributes.Append(valueAttribute);
            valueAttribute.Value = address;

            XmlElement idpElement = doc.CreateElement("identityProvider");
            providerNode.AppendChild(idpElement);

            XmlElement metadataElement = doc.CreateElement("metadata");
            idpElement.AppendChild(metadataElement);

            XmlAttribute urlAttribute = doc.CreateAttribute("url");
            metadataElement.Attributes.Append(urlAttribute);
            urlAttribute.Value = pop.MetadataURL;
        }

        /// <summary>
        /// Writes the validation and revocation modes by enum name, and a serviceProvider element
        /// whose entityId is the same realm used as the audience URI. Both certificate elements are
        /// written for every SAML population, even when a thumbprint is empty.
        /// </summary>
        private void SaveCertificateSettings(IdpUserPopulation pop, string address, XmlNode providerNode, XmlNode settingsNode, XmlDocument doc)
        {
            XmlElement certificateElement = doc.CreateElement("certificateValidation");
            providerNode.AppendChild(certificateElement);

            XmlAttribute validationAttribute = doc.CreateAttribute("validationMode");
            certificateElement.Attributes.Append(validationAttribute);
            validationAttribute.Value = pop.ValidationMode.ToString();

            XmlAttribute revocationAttribute = doc.CreateAttribute("revocationMode");
            certificateElement.Attributes.Append(revocationAttribute);
            revocationAttribute.Value = pop.RevocationMode.ToString();

            XmlElement providerElement = doc.CreateElement("serviceProvider");
            providerNode.AppendChild(providerElement);

            XmlAttribute addressAttribute = doc.CreateAttribute("entityId");
            providerElement.Attributes.Append(addressAttribute);
            addressAttribute.Value = address;

            AddCertificateNode(providerElement, doc, "signingCertificate", pop.SigningCertificate);
            AddCertificateNode(providerElement, doc, "encryptionCertificate", pop.EncryptionCertificate);
        }

        /// <summary>
        /// Writes storeLocation and storeName as enum names and the thumbprint text as findValue.
        /// Used for both the signing and the encryption element.
        /// </summary>
        private void AddCertificateNode(XmlNode serviceProvider, XmlDocument doc, string elementName, Certificate cert)
        {
            XmlElement signingCertElement = doc.CreateElement(elementName);
            serviceProvider.AppendChild(signingCertElement);

            XmlAttribute locationAttribute = doc.CreateAttribute("storeLocation");
            signingCertElement.Attributes.Append(locationAttribute);
            locationAttribute.Value = cert.StoreLocation.ToString();

            XmlAttribute nameAttribute = doc.CreateAttribute("storeName");
            signingCertElement.Attributes.Append(nameAttribute);
            nameAttribute.Value = cert.StoreName.ToString();

            XmlAttribute valueAttribute = doc.CreateAttribute("findValue");
            signingCertElement.Attributes.Append(valueAttribute);
            valueAttribute.Value = cert.FindValue.ToString();
        }

        /// <summary>
        /// Runs once the form has closed and disposes each tooltip created in TranslateStrings.
        /// Each field is set to null after disposal, so a repeated call skips it.
        /// </summary>
        private void ConfigureTentants_Unload(object sender, FormClosedEventArgs e)
        {
            if (nameTooltip != null)
            {
                nameTooltip.Dispose();
                nameTooltip = null;
            }
            if (rootTooltip != null)
            {
                rootTooltip.Dispose();
                rootTooltip = null;
            }
            if (popNameTooltip != null)
            {
                popNameTooltip.Dispose();
                popNameTooltip = null;
            }
            if (appServerTooltip != null)
            {
                appServerTooltip.Dispose();
                appServerTooltip = null;
            }
            if (datasourceLabelTooltip != null)
            {
                datasourceLabelTooltip.Dispose();
                datasourceLabelTooltip = null;
            }
            if (providerNameTooltip != null)
            {
                providerNameTooltip.Dispose();
                providerNameTooltip = null;
            }
            if (onbaseAuthTooltip != null)
            {
                onbaseAuthTooltip.Dispose();
                onbaseAuthTooltip = null;
            }
            if (autoLoginTooltip != null)
            {
                autoLoginTooltip.Dispose();
                autoLoginTooltip = null;
            }
            if (cacTooltip != null)
            {
                cacTooltip.Dispose();
                cacTooltip = null;
            }
            if (pivTooltip != null)
            {
                pivTooltip.Dispose();
                pivTooltip = null;
            }
            if (casTooltip != null)
            {
                casTooltip.Dispose();
                casTooltip = null;
            }
            if (samlTooltip != null)
            {
                samlTooltip.Dispose();
                samlTooltip = null;
            }
            if (wsfedTooltip != null)
            {
                wsfedTooltip.Dispose();
                wsfedTooltip = null;
            }
            if (casURLTooltip != null)
            {
                casURLTooltip.Dispose();
                casURLTooltip = null;
            }
            if (nameClaimTooltip != null)
            {
                nameClaimTooltip.Dispose();
                nameClaimTooltip = null;
            }
            if (realNameClaimTooltip != null)
            {
                realNameClaimTooltip.Dispose();
                realNameClaimTooltip = null;
            }
            if (roleClaimTooltip != null)
            {
                roleClaimTooltip.Dispose();
                roleClaimTooltip = null;
            }
            if (emailClaimTooltip != null)
            {
                emailClaimTooltip.Dispose();
                emailClaimTooltip = null;
            }
            if (metadataTooltip != null)
            {
                metadataTooltip.Dispose();
                metadataTooltip = null;
            }
            if (displaySplashTooltip != null)
            {
                displaySplashTooltip.Dispose();
                displaySplashTooltip = null;
            }
            if (locationTooltip != null)
            {
                locationTooltip.Dispose();
                locationTooltip = null;
            }
            if (cacheTooltip != null)
            {
                cacheTooltip.Dispose();
                cacheTooltip = null;
            }
            if (expireLabelTooltip != null)
            {
                expireLabelTooltip.Dispose();
                expireLabelTooltip = null;
            }
            if (numExpireTooltip != null)
            {
                numExpireTooltip.Dispose();
                numExpireTooltip = null;
            }
        }
    }
}
