using System;
using System.Globalization;
using System.Text;

using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// The system-wide properties of a data source, read from its system tables (systemtable,
    /// systemtableex and licensetable) once and cached per data source.
    /// </summary>
    public class SystemProperties : ISystemProperties
    {
        // Cache of 'load' results, per data source:
        private static DatasourceLoader<SystemProperties> _loader = new DatasourceLoader<SystemProperties>(load);

        /// <summary>
        /// Gets the system properties of the data source, from the data source cache when they
        /// have been read before.
        /// </summary>
        public static SystemProperties GetSystemProperties(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection(dataSourceName, _loader, CacheKey.SystemProperties);
        }

        /// <summary>
        /// The culture the process ran under before a request first set the thread's culture
        /// from the client's locale; null until then.
        /// </summary>
        public static CultureInfo InitialCulture { get; set; }

        private static SystemProperties load(string dataSourceName)
        {
            ISystemDataAccess dataAccess = SystemDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            systemtable sysTable = null;
            systemtableex sysexTable = null;
            licensetable licTable = null;
            dataAccess.GetSystemTables(ref sysTable, ref sysexTable, ref licTable);
            return new SystemProperties(sysTable, sysexTable, licTable, dataSourceName);
        }

        private SystemProperties(systemtable sysTable, systemtableex sysexTable, licensetable licTable, string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            long flags = sysTable.flags;
            DiskIdName = sysTable.diskidname;
            BadLoginThreshold = sysTable.maxbadlogins;
            PivotYear = sysTable.centurypivotyear;
            PasswordHash = sysTable.passwordhash;
            UncommittedBatchLimit = sysTable.maxqitems;
            InstitutionLevel = (Meldanix.InstitutionLevel)sysTable.definstitution;
            QueryTimeSecurityKeywords = isSet(flags, (long)SystemFlags.QueryTimeSecurityKeys);
            AllowMarkupsWithoutRevisionStamp = isSet(flags, (long)SystemFlags.MarkupsWithoutRevisionStamp);
            UserSpecifiedCommittedBatchRange = isSet(flags, (long)SystemFlags.UserSpecifiedCommittedBatchRange);
            UseRealName = isSet(flags, (long)SystemFlags.UseRealName);
            RestrictiveDocTypeOverrides = isSet(flags, (long)SystemFlags.RestrictiveOverrides);
            RestrictiveFolderTypeOverrides = isSet(flags, (long)SystemFlags.RestrictiveFolderOverrides);
            ChallengeLogon = isSet(flags, (long)SystemFlags.ChallengeLogonCore);
            PromptUserForUnsignedEULA = isSet(flags, (long)SystemFlags.EulaViewed);
            // Domain auto-login makes the directory service the data source's login; its other two
            // bits pick Active Directory's enhanced mode or LDAP over the basic mode.
            AuthenticationMethod = !isSet(flags, (long)SystemFlags.DomainAutoLogin) ? Meldanix.Authentication.AuthenticationMethod.Normal
                : isSet(flags, (long)SystemFlags.DirectoryServiceLdap) ? Meldanix.Authentication.AuthenticationMethod.DirectoryService_LDAP
                : isSet(flags, (long)SystemFlags.DirectoryServiceEnhanced) ? Meldanix.Authentication.AuthenticationMethod.DirectoryService_AD_Enhanced
                : Meldanix.Authentication.AuthenticationMethod.DirectoryService_AD_Basic;
            LockMethodType = isSet(flags, (long)SystemFlags.LockWithUniqueIndexes) ? LockMethodType.UniqueIndex : LockMethodType.OnBaseMutex;

            flags = sysexTable.flags;
            UseDistributionService = isSet(flags, (long)SystemExFlags.UseDistributionServiceForEmails);
            LongItemName = isSet(flags, (long)SystemExFlags.LongItemNameColumn);
            OverrideAttachmentSecurity = isSet(flags, (long)SystemExFlags.DisregardMailAttachSecurity);
            DisableEnvelopeSharing = isSet(flags, (long)SystemExFlags.DisableEnvelopeSharing);
            UseAutonameForMailAttachment = isSet(flags, (long)SystemExFlags.AutonameAttachmentFileName);
            ForceInitiateWorkflowOnImport = isSet(flags, (long)SystemExFlags.ForceInitiateWorkflowOnImport);
            PlatMgmtLogDeletes = isSet(flags, (long)SystemExFlags.PlatMgmtLogDeletes);
            // A SnapLock volume commits a file once it is made read-only, so the platter's ID file is.
            PlatMgmtReadOnlyIdFile = isSet(flags, (long)SystemExFlags.PlatMgmtSnapLockCompatible);
            WorkflowConfigurationRights = isSet(flags, (long)SystemExFlags.WorkflowConfigurationRights);

            flags = sysexTable.flags2;
            IgnoreOracleQueryHint = isSet(flags, (long)SystemExFlags2.IgnoreOracleQueryHint);
            // The flag is stored inverted: set means workflow is not initiated on re-index.
            ForceInitiateWorkflowOnReindex = !isSet(flags, (long)SystemExFlags2.DoNotForceInitiateWorkflowOnReindex);
            StoreAutoFillKeySetOnImport = isSet(flags, (long)SystemExFlags2.StoreAutoFillKeySetOnImport);
            LogLicenseUsage = isSet(flags, (long)SystemExFlags2.LogLicenseUsage);
            OrderCrossReferenceByID = isSet(flags, (long)SystemExFlags2.OrderXRefByID);
            DontPromoteBlackAndWhiteImagesToColorWhenSavingMarkups = isSet(flags, (long)SystemExFlags2.NoBlackAndWhiteMarkupPromotion);
            UsePrintTitleForMailAttachment = isSet(flags, (long)SystemExFlags2.PrintTitleAttachmentFileName);
            UseDistinctForDocumentAndFolderQuery = isSet(flags, (long)SystemExFlags2.UseDistinctForDocumentAndFolderQuery);
            PreventLeadingWildcardsInKeywordQueries = isSet(flags, (long)SystemExFlags2.PreventLeadingWildCardSearch);
            PreventTrailingWildcardsInKeywordQueries = isSet(flags, (long)SystemExFlags2.PreventTrailingWildCardSearch);
            UseMACAddressForWorkstationID = isSet(flags, (long)SystemExFlags2.UseMACAddressForWorkstationID);
            ApplyPrintFormatUserGroupSecurity = isSet(flags, (long)SystemExFlags2.ApplyPrintFormatUserGroupSecurity);
            NoReverseAutofillFilter = isSet(flags, (long)SystemExFlags2.NoReverseAutofillFilter);
            ApplyMasksToImageDocuments = isSet(flags, (long)SystemExFlags2.ImageMaskingEnabled);
            if (isSet(flags, (long)SystemExFlags2.RenditionSortTextRenditionLast))
            {
                RenditionSort = RenditionSort.TextRenditionLast;
            }
            else if (isSet(flags, (long)SystemExFlags2.RenditionSortNewestRenditionFirst))
            {
                RenditionSort = RenditionSort.NewestRenditionFirst;
            }
            else
            {
                RenditionSort = RenditionSort.LowestFileTypeFirst;
            }

            flags = sysexTable.flags3;
            Use64BitNumbers = isSet(flags, (long)SystemExFlags3.Use64BitNumbers);
            UseMostRestrictiveClientTimeout = isSet(flags, (long)SystemExFlags3.MostRestrictiveClientTimeout);
            UseUnicode = isSet(flags, (long)SystemExFlags3.UseUnicode);
            UseLocalTimeForMailKeywords = isSet(flags, (long)SystemExFlags3.UseLocalTimeForMailKeywords);
            RequireReauthenticationForUserAndUserGroupChanges = isSet(flags, (long)SystemExFlags3.RequireReauthorizationOnUserAndUserGroupSecChanges);
            SuppressPromptForAutofillInWFReIndex = isSet(flags, (long)SystemExFlags3.SuppressPromptForAutofillInWFReIndex);
            AddPlusZeroToWFStatusQueries = isSet(flags, (long)SystemExFlags3.AddPlusZeroToWFStatusQueries);
            EnableEncryptedAutofills = isSet(flags, (long)SystemExFlags3.EnableEncryptedAutofills);

            flags = sysexTable.flags4;
            WFUseLegacySecurity = isSet(flags, (long)SystemExFlags4.WFUseLegacySecurity);
            DisableCSVSanitization = isSet(flags, (long)SystemExFlags4.DisableCSVSanitization);
            EnableExternalSqlStringAFKSAndDataSets = isSet(flags, (long)SystemExFlags4.EnableExternalSqlStringAFKSAndDataSets);
            EnableExternalVBScriptAFKSAndDataSets = isSet(flags, (long)SystemExFlags4.EnableExternalVBScriptAFKSAndDataSets);
            EnableRestrictedKeywordsDocTypeChangeOverride = isSet(flags, (long)SystemExFlags4.EnableRestrictedKeywordsDocTypeChangeOverride);

            ActiveDirectoryUserNameAttribute = sysexTable.adusernameattr;
            CaptchaSiteKey = sysexTable.captchasitekey;
            CaptchaSecret = sysexTable.captchasecret;
            KeywordEncryptionKey = sysexTable.keypart;
            PasswordPolicyID = sysexTable.pswdpolicynum;
            TemplateUserID = sysexTable.defusertmplnum;
            AuthenticationFlags = (AuthenticationFlags)sysexTable.autoauthflags;
            RegisterWorkstationLicense = isSet(sysexTable.autoauthflags, (long)AuthenticationFlags.RegisterAsWorkstationLicense);
            RegisterWorkflowLicense = isSet(sysexTable.autoauthflags, (long)AuthenticationFlags.RegisterAsWorkflowLicense);
            AutoCorrectWorkstationRegistration = isSet(sysexTable.autoauthflags, (long)AuthenticationFlags.AutoCorrectWorkstationRegistration);
            UseRealNameForInternalMail = isSet(sysexTable.autoauthflags, (long)AuthenticationFlags.UseRealNamesForInternalMail);
            AllowFailoverToInteractiveMode = isSet(sysexTable.autoauthflags, (long)AuthenticationFlags.AllowFailoverToInteractiveMode);
            // A locale or code page of 0 is not set: the log uses the server's culture, and callers
            // fall back to their own text encoding.
            TraceCutoff = (Meldanix.Core.Audit.AuditTraceLevel)sysexTable.severityflag;
            ServerLogLocale = sysexTable.loglocale > 0 ? CultureInfo.GetCultureInfo((int)sysexTable.loglocale) : CultureInfo.CurrentCulture;
            DefaultTextEncoding = sysexTable.deftextencoding > 0 ? Encoding.GetEncoding((int)sysexTable.deftextencoding) : null;
            IDFileEncoding = sysexTable.idfileencoding > 0 ? Encoding.GetEncoding((int)sysexTable.idfileencoding) : null;

            InstallId = licTable.installid;
            long customerNumber;
            CustomerNumber = long.TryParse(licTable.customernumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out customerNumber) ? customerNumber : 0L;
            DBVersion = licTable.dbversion;
            MinPasswordLength = licTable.minpasswordlen;
            MaxPasswordLength = licTable.maxpasswordlen;
            MinimumRefreshRate = licTable.minrefresh;

            CoreVersion = typeof(SystemProperties).Assembly.GetName().Version.ToString();
        }

        private static bool isSet(long flags, long flag)
        {
            return (flags & flag) == flag;
        }

        /// <summary>
        /// The kind of system the licence makes this one. No table column or setting here gives it,
        /// so it reads as Production, which keeps the licence meter and production-only checks in force.
        /// </summary>
        public SystemType SystemType { get; private set; } = SystemType.Production;

        #region systemtable

        public string DiskIdName { get; private set; }

        public long BadLoginThreshold { get; private set; }

        /// <summary>
        /// The year below which two-digit years are taken to be in the next century.
        /// </summary>
        public long PivotYear { get; private set; }

        public string PasswordHash { get; private set; }

        /// <summary>
        /// The most uncommitted batches a scan queue may hold when the queue sets no limit.
        /// </summary>
        public long UncommittedBatchLimit { get; private set; }

        public Meldanix.InstitutionLevel InstitutionLevel { get; private set; }

        public bool QueryTimeSecurityKeywords { get; private set; }

        public bool AllowMarkupsWithoutRevisionStamp { get; private set; }

        public bool UserSpecifiedCommittedBatchRange { get; private set; }

        /// <summary>
        /// When set, users are shown by real name instead of login name.
        /// </summary>
        public bool UseRealName { get; private set; }

        public bool RestrictiveDocTypeOverrides { get; private set; }

        public bool RestrictiveFolderTypeOverrides { get; private set; }

        public bool ChallengeLogon { get; private set; }

        /// <summary>Whether users are asked to accept the EULA they have not signed yet.</summary>
        public bool PromptUserForUnsignedEULA { get; private set; }

        /// <summary>
        /// How the data source's users log in: normally, or through the directory service it is set up for.
        /// </summary>
        public Meldanix.Authentication.AuthenticationMethod AuthenticationMethod { get; private set; }

        /// <summary>
        /// The system's key-encryption key for encrypted keywords (Base64): each keyword type's
        /// stored key is decrypted with it.
        /// </summary>
        public string KeywordEncryptionKey { get; private set; }

        public LockMethodType LockMethodType { get; private set; }

        #endregion

        #region systemtableex

        public bool UseDistributionService { get; private set; }

        public bool LongItemName { get; private set; }

        public bool OverrideAttachmentSecurity { get; private set; }

        public bool DisableEnvelopeSharing { get; private set; }

        public bool UseAutonameForMailAttachment { get; private set; }

        /// <summary>
        /// Set by the workflow options editor after it saves the option, so the cached value
        /// follows the database.
        /// </summary>
        public bool ForceInitiateWorkflowOnImport { get; set; }

        public bool PlatMgmtLogDeletes { get; private set; }

        public bool PlatMgmtReadOnlyIdFile { get; private set; }

        /// <summary>
        /// Whether forms show currency keywords without their symbols. No flag or column holds it,
        /// so it reads false (as in the disconnected form contexts): currency shows with its symbol.
        /// </summary>
        public bool StripCurrencySymbols
        {
            get { return false; }
        }

        /// <summary>
        /// The encryption suite of the data source's crypto configuration.
        /// </summary>
        public Meldanix.Common.Core.EncryptionSuite CryptoConfigEncryptionSuite
        {
            get { return Meldanix.Core.Security.CryptoFactory.CryptoEnvironment.GetEnvironment((Meldanix.Core.Data.CryptoDataAccessProvider)_dataSourceName).CryptoConfig.EncryptionSuite; }
        }

        public bool WorkflowConfigurationRights { get; set; }

        public bool IgnoreOracleQueryHint { get; private set; }

        public bool ForceInitiateWorkflowOnReindex { get; set; }

        public bool StoreAutoFillKeySetOnImport { get; private set; }

        public bool LogLicenseUsage { get; private set; }

        public bool OrderCrossReferenceByID { get; private set; }

        public bool DontPromoteBlackAndWhiteImagesToColorWhenSavingMarkups { get; private set; }

        public bool UsePrintTitleForMailAttachment { get; private set; }

        public bool UseDistinctForDocumentAndFolderQuery { get; private set; }

        public bool PreventLeadingWildcardsInKeywordQueries { get; private set; }

        public bool PreventTrailingWildcardsInKeywordQueries { get; private set; }

        public bool UseMACAddressForWorkstationID { get; private set; }

        public bool ApplyPrintFormatUserGroupSecurity { get; private set; }

        public bool NoReverseAutofillFilter { get; private set; }

        public bool ApplyMasksToImageDocuments { get; private set; }

        public RenditionSort RenditionSort { get; private set; }

        public bool Use64BitNumbers { get; private set; }

        public bool UseMostRestrictiveClientTimeout { get; private set; }

        public bool UseUnicode { get; private set; }

        public bool UseLocalTimeForMailKeywords { get; private set; }

        public bool RequireReauthenticationForUserAndUserGroupChanges { get; private set; }

        public bool SuppressPromptForAutofillInWFReIndex { get; set; }

        public bool AddPlusZeroToWFStatusQueries { get; private set; }

        public bool EnableEncryptedAutofills { get; private set; }

        public bool WFUseLegacySecurity { get; private set; }

        public bool DisableCSVSanitization { get; private set; }

        public bool EnableExternalSqlStringAFKSAndDataSets { get; private set; }

        public bool EnableExternalVBScriptAFKSAndDataSets { get; private set; }

        public bool EnableRestrictedKeywordsDocTypeChangeOverride { get; private set; }

        public string ActiveDirectoryUserNameAttribute { get; private set; }

        /// <summary>
        /// The domains searched when only specified domains are checked: the data source's trusted
        /// LDAP domains.
        /// </summary>
        public System.Collections.Generic.List<string> SpecifiedDomains
        {
            get
            {
                var domains = new System.Collections.Generic.List<string>();
                foreach (ldapdomains domain in Meldanix.Core.Authentication.Ldap.LdapTrustedDomainList.GetLdapTrustedDomains(_dataSourceName))
                {
                    domains.Add(domain.validdomain.Trim());
                }
                return domains;
            }
        }

        public string CaptchaSiteKey { get; private set; }

        public string CaptchaSecret { get; private set; }

        public long PasswordPolicyID { get; private set; }

        public long TemplateUserID { get; private set; }

        public AuthenticationFlags AuthenticationFlags { get; private set; }

        /// <summary>
        /// Whether clients register a workstation licence (the RegisterAsWorkstationLicense
        /// authentication flag). The licence itself is still asked of the licence manager.
        /// </summary>
        public bool RegisterWorkstationLicense { get; private set; }

        /// <summary>
        /// Whether workstations also register a workflow licence (the RegisterAsWorkflowLicense
        /// authentication flag). The licence itself is still asked of the licence manager.
        /// </summary>
        public bool RegisterWorkflowLicense { get; private set; }

        /// <summary>
        /// Whether a stored workstation whose name, MAC address or machine ID changed is
        /// corrected instead of registered again.
        /// </summary>
        public bool AutoCorrectWorkstationRegistration { get; private set; }

        /// <summary>
        /// Whether internal mail shows users by real name (the UseRealNamesForInternalMail
        /// authentication flag).
        /// </summary>
        public bool UseRealNameForInternalMail { get; private set; }

        /// <summary>
        /// Whether automated authentication falls back to interactive mode when automated registration fails.
        /// </summary>
        public bool AllowFailoverToInteractiveMode { get; private set; }

        /// <summary>
        /// The most detailed trace level whose audit entries are written in full (systemtableex's
        /// severityflag).
        /// </summary>
        public Meldanix.Core.Audit.AuditTraceLevel TraceCutoff { get; private set; }

        public CultureInfo ServerLogLocale { get; private set; }

        /// <summary>
        /// The text encoding of the data source, or null when none is set.
        /// </summary>
        public Encoding DefaultTextEncoding { get; private set; }

        /// <summary>
        /// The encoding of platter ID files, or null when none is set.
        /// </summary>
        public Encoding IDFileEncoding { get; private set; }

        #endregion

        #region licensetable

        public string InstallId { get; private set; }

        public long CustomerNumber { get; private set; }

        public string DBVersion { get; private set; }

        public long MinPasswordLength { get; private set; }

        public long MaxPasswordLength { get; private set; }

        public long MinimumRefreshRate { get; private set; }

        #endregion

        private readonly string _dataSourceName;

        /// <summary>
        /// Whether the data source is licensed for COLD only: it holds the COLD-only product
        /// licence, asked of the data source's licence manager each time.
        /// </summary>
        public bool IsCOLDOnly
        {
            get { return Meldanix.Core.License.LicenseManager.GetLicenseManager(_dataSourceName).IsProductLicensed(ServerProductCode.ColdOnly); }
        }

        /// <summary>
        /// Whether the data source is licensed for imaging only: it holds the imaging-only product
        /// licence.
        /// </summary>
        public bool IsImagingOnly
        {
            get { return Meldanix.Core.License.LicenseManager.GetLicenseManager(_dataSourceName).IsProductLicensed(ServerProductCode.ImagingOnly); }
        }

        /// <summary>
        /// Whether the data source is licensed for PS880 compliance: it holds the PS880 compliance
        /// product licence.
        /// </summary>
        public bool IsPS880Compliance
        {
            get { return Meldanix.Core.License.LicenseManager.GetLicenseManager(_dataSourceName).IsProductLicensed(ServerProductCode.PS880Compliance); }
        }

        /// <summary>
        /// The version of the core services reading the data source.
        /// </summary>
        public string CoreVersion { get; private set; }

        /// <summary>
        /// The longest relative file path a page can hold: the width of itemdatapage's filepath
        /// column in its table definition.
        /// </summary>
        public long LongRelativeFilePathLength
        {
            get { return Meldanix.Data.TableDefinitionManager.GetTableDefinition<itemdatapage>().GetColumnDefinition(itemdatapage.ColumnNames.FILEPATH).ColumnLength; }
        }
    }
}
