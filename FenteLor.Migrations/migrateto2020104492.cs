/*
 * Database migrations, one class per step, each derived from OnBaseDatabaseMigration and
 * overriding the hooks it needs. UpdateSchemaVersion records the main and/or product schema
 * version, and is overridden empty where a step must not record one. Migration adds tables,
 * columns and indexes through IOnBaseMigrationBuilder. PostMigration works on data through the
 * post-migration builder's DatabaseContext, DataBuilder and AddMaxNumkey. Data steps run static
 * query objects whose Value placeholders are filled from the Execute arguments, in order. One
 * class seeds rows built by CreateClientOnlyResourceTypes in two other migration classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ADCU.Migration;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Migrations
{
    /// <summary>
    /// Class to migrate to 2020-10-4492.
    /// </summary>
    internal class migrateto2020104492 : OnBaseDatabaseMigration
    {
        /// <summary>Default row for the encryption type setting.</summary>
        internal static List<vendornarchiveparam> AddEncryptionTypeSetting() => new List<vendornarchiveparam>
        {
            new vendornarchiveparam
            {
                // The vendor archive number 7 here must match the 7 passed to the existence check
                // in PostMigration, or the check and the seeded row would refer to different
                // archives.
                vendornarchivenum    = 7,
                settingname          = _encryptionTypeSettingName,
                settingvalue         = "1",
                flags                = 0,
                vendornarchparamtype = 4
            }
        };

        /// <summary>Constructor for class</summary>
        public migrateto2020104492() : base("migrateto2020104492", "Fix FHIR enumerations for EP5 and add configuration setting to toggle AES 128/256 for MIV")
        { }

        /// <summary>Skips the default updating of the main schema version.</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
        }

        /// <summary>
        /// Deletes all previous fhirresourcetype records and inserts updated values
        /// </summary>
        /// <param name="builder"></param>
        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Empties the fhirresourcetype table before the defaults below are set, so rows left
            // by earlier migrations do not sit beside the updated values.
            builder.DatabaseContext.Execute(_deleteAllResourceTypes);
            // Concat is lazy, so the two lists are only enumerated when SetDefaultData consumes
            // them; any change to either helper changes what is seeded here.
            var resourceTypes = migrateto2020064461.CreateClientOnlyResourceTypes().Concat(migrateto2020104491.CreateClientOnlyResourceTypes());
            // Two fixed rows are set first: type 2 with flags 2 and type 1 with the
            // ClientAndServer flag value. The combined client-only lists follow.
            builder.DataBuilder
                   .SetDefaultData(new[]
                    {
                        new fhirresourcetype { fhirrestypenum = 2, flags = 2                              },
                        new fhirresourcetype { fhirrestypenum = 1, flags = (long)FHIRData.ClientAndServer }
                    })
                   .SetDefaultData(resourceTypes);

            // The arguments fill the query's two Value placeholders in order, setting name then
            // archive number. The row is seeded only when no match exists, so running this step
            // again adds no second "Encryption Type" row for archive 7.
            if (builder.DatabaseContext.Execute(_getEncryptionTypeRow, _encryptionTypeSettingName, 7).Count() == 0)
            {
                builder.DataBuilder.SetDefaultData(AddEncryptionTypeSetting());
            }
        }
        #region Private Functionality and Variables
        /// <summary>
        /// Shared by the seeded row and the lookup, so both always use the same name.
        /// </summary>
        private const string          _encryptionTypeSettingName = "Encryption Type";
        /// <summary>
        /// Has no Where clause, so it matches every fhirresourcetype row.
        /// </summary>
        private static IModifierQuery _deleteAllResourceTypes    = Delete<fhirresourcetype>.EndQuery;
        /// <summary>
        /// Both conditions use Value placeholders, so callers must pass the setting name and then
        /// the vendor archive number.
        /// </summary>
        private static readonly IQuery _getEncryptionTypeRow =
            Select.From<vendornarchiveparam>()
                  .Where.Column(vendornarchiveparam.Columns.SETTINGNAME).Equals.Value
                  .And.Column(vendornarchiveparam.Columns.VENDORNARCHIVENUM).Equals.Value
                  .EndQuery;
        #endregion Private Functionality and Variables
    }

    /// <summary>
    /// Class to migrate to 2021-01-4493.
    /// </summary>
    internal class migrateto2021014493 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class.</summary>
        public migrateto2021014493() : base("migrateto2021014493", "Upgrade OnBase database for WorkView and ShareBase.")
        { }

        /// <summary>Updates WorkView and ShareBase schema version.</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Only the WorkView and ShareBase section versions change here;
            // UpdateMainSchemaVersion is not called, so the main version stays as it was.
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.WorkView, "27");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.ShareBase, "5");
        }

        /// <summary>Add column to sharebaseprofile table.</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds two columns to sharebaseprofile. Their definitions come from
            // sharebaseprofile.Columns.
            builder.AddColumns<sharebaseprofile>(sharebaseprofile.Columns.INITVECTORDATA, sharebaseprofile.Columns.CRYPTOTYPE);
            // Also adds a clustered index, rmkey1, on rmkey.keyname in the PrimaryIndexes space,
            // beyond what the summary names.
            builder.AddIndexes<rmkey>(new IndexBuilder<rmkey>("rmkey1", DbSpace.PrimaryIndexes).Clustered().Column(rmkey.Columns.KEYNAME));
        }
    }

    /// <summary>
    /// Class to migrate EP to 2021-01-4494.
    /// </summary>
    internal class migrateto2021014494 : OnBaseDatabaseMigration
    {
        /// <summary>
        /// The two tables number the same kinds differently. In keywordset, VB script is 1 and SQL
        /// string is 2. In keyworddataset, VB script is 0 and SQL string is 1. Passing a constant
        /// to the wrong table's query would count the wrong rows.
        /// </summary>
        private const int AFKS_VB_SCRIPT  = 1;
        private const int AFKS_SQL_STRING = 2;
        private const int DS_VBSCRIPT     = 0;
        private const int DS_SQL_STRING   = 1;
        /// <summary>
        /// A VB-type data set counts only when its vbscriptnum is above zero; that bound is a
        /// constant in the query, and only the type is passed at run time.
        /// </summary>
        private static readonly IQuery GetVBBasedDataSets = Select.From<keyworddataset>()
                                                                  .Where.Column(keyworddataset.Columns.KEYWORDDATASETTYPE).Equals.Value
                                                                  .And.Column(keyworddataset.Columns.VBSCRIPTNUM).GreaterThan.ConstantValue(0)
                                                                  .EndQuery;

        /// <summary>
        /// SQL-type data sets are matched by type alone, with no further condition.
        /// </summary>
        private static readonly IQuery GetSqlBasedDataSets = Select.From<keyworddataset>()
                                                                   .Where.Column(keyworddataset.Columns.KEYWORDDATASETTYPE).Equals.Value
                                                                   .EndQuery;
        /// <summary>
        /// Serves both keyword set kinds; the type constant passed at execution picks VB script or
        /// SQL string.
        /// </summary>
        private static readonly IQuery GetVbSqlBasedAfks = Select.From<keywordset>()
                                                                 .Where.Column(keywordset.Columns.KEYWORDSETTYPE).Equals.Value
                                                                 .EndQuery;
        /// <summary>
        /// Reads only the flags4 column of systemtableex.
        /// </summary>
        private static readonly IQuery GetSystemExFlags4 = Select.Columns(systemtableex.Columns.FLAGS4)
                                                                  .From<systemtableex>()
                                                                  .EndQuery;
        /// <summary>
        /// Has no Where clause, so every systemtableex row gets the same flags4 word. Because the
        /// whole word is written, the current value must be read first to keep the other bits.
        /// </summary>
        private static readonly IModifierQuery UpdateEnableSqlVbScripts = Update<systemtableex>.Set.Column(systemtableex.Columns.FLAGS4).Equals.Value
                                                                                               .EndQuery;

        /// <summary>
        /// Flags4 for the systemtableex table.
        /// </summary>
        [Flags]
        internal enum SystemExFlags4 : long
        {
            /// <summary>
            /// Each member is a distinct power of two, so members combine with |. Only the last two
            /// bits are set by this class.
            /// </summary>
            VNAVN04DataMigrationComplete            = 1,
            SAPFipsComplete                         = 2,
            WFUseLegacySecurity                     = 4,
            DDSHasFIPSCompliantKey                  = 8,
            DisableCSVSanitization                  = 16,
            EnableExternalSqlStringAFKSAndDataSets  = 32,
            EnableExternalVBScriptAFKSAndDataSets   = 64,
        }

        /// <summary>Constructor for class.</summary>
        public migrateto2021014494() : base("migrateto2021014494", "Enable Data Set and Keyset sql queries when in use.")
        { }

        /// <summary>Skips the default updating of the main schema version.</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
        }

        /// <summary>Updates systemtableex.flags4 if sql or vbscript based AFK and DataSets are being used.</summary>
        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // All the work happens in the method below, on the post-migration database context.
            UpgradeVBScriptsSqlStringDataSetsKeysetsUsage(builder.DatabaseContext);
        }

        /// <summary>
        /// Counts VB-based and SQL-based keyword sets and data sets, reads flags4, ORs in the
        /// matching enable bits and writes the word back. Bits are only added, never cleared.
        /// Example: flags4 = 5 (1 | 4), 3 VB uses and no SQL uses gives 5 | 64 = 69.
        /// </summary>
        internal void UpgradeVBScriptsSqlStringDataSetsKeysetsUsage(DatabaseContext context)
        {
            // VB total = keyword sets of type 1 plus data sets of type 0 that have a script
            // number.
            long vbBasedCount = context.ExecuteCount(GetVbSqlBasedAfks, AFKS_VB_SCRIPT);
            vbBasedCount += context.ExecuteCount(GetVBBasedDataSets, DS_VBSCRIPT);

            // SQL total = keyword sets of type 2 plus data sets of type 1.
            long sqlBasedCount = context.ExecuteCount(GetVbSqlBasedAfks, AFKS_SQL_STRING);
            sqlBasedCount += context.ExecuteCount(GetSqlBasedDataSets, DS_SQL_STRING);

            // When nothing uses scripts or SQL, systemtableex is neither read nor written, so a
            // missing row raises no error in that case.
            if (vbBasedCount == 0 && sqlBasedCount == 0)
                return;

            // Only the first returned row is used. When the query returns no row, the
            // null-conditional yields null and the throw stops the step before any write.
            var currentFlags = (SystemExFlags4)(context.Execute(GetSystemExFlags4)
                                                       .Select(x => x.GetDataObject<systemtableex>())
                                                       .FirstOrDefault()?.flags4 ?? throw new InvalidOperationException("Could not retrieve current flag4 from dranerel.systemtableex."));
            // The VB and SQL checks are independent, so both bits can be set in one run. Example:
            // counts 2 and 4 on flags4 = 0 give 96.
            if (vbBasedCount > 0)
            {
                currentFlags |= SystemExFlags4.EnableExternalVBScriptAFKSAndDataSets;
            }
            if (sqlBasedCount > 0)
            {
                currentFlags |= SystemExFlags4.EnableExternalSqlStringAFKSAndDataSets;
            }

            // Execute returns the number of changed rows; zero means no systemtableex row was
            // updated, and this is reported as an error.
            if (context.Execute(UpdateEnableSqlVbScripts, (long)currentFlags) == 0)
                throw new InvalidOperationException("Unable to update dranerel.systemtableex.");
        }
    }

    /// <summary>
    /// Class to migrate Agenda to 2021-02-4495.
    /// </summary>
    internal class migrateto2021024495 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class.</summary>
        public migrateto2021024495() : base("migrateto2021024495", "Update to AM-36")
        { }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds two columns to ammtgxmpmedia. No data is changed in this step.
            builder.AddColumns<ammtgxmpmedia>(ammtgxmpmedia.Columns.LIVEINSTANCE, ammtgxmpmedia.Columns.VODINSTANCE);
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Only the Agenda and Minutes section version is set here; the main schema version is
            // untouched.
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.AgendaAndMinutes, "36");
        }
    }

    /// <summary>
    /// Class to migrate to 2021-04-4501.
    /// </summary>
    internal class migrateto2021044501 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021044501() : base("migrateto2021044501", "Upgrade to 3.5-450 and MR-168")
        { }

        /// <summary>Sets office version to 3.5-450.</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main version, then the Medical Records section version in the next call.
            UpdateMainSchemaVersion(context, "3.5-450");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.MedicalRecords, "168");
        }

        /// <summary>Adds new tables hl7procsettings, hl7policy, and hl7policycert and new indexes on hl7eventlog and loggeduser.</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds three new tables, one per call.
            builder.AddTable<hl7procsettings>();
            builder.AddTable<hl7policy>();
            builder.AddTable<hl7policycert>();
            // Adds a non-unique index on hl7eventlog's destination number in the Data space.
            builder.AddIndexes<hl7eventlog>(new IndexBuilder<hl7eventlog>("hl7eventlog5", DbSpace.Data).Column(hl7eventlog.Columns.HL7DESTNUM));
            // Adds a composite index. The column order (product type, heartbeat, check-in) makes
            // it most useful to lookups that filter on product type first.
            builder.AddIndexes<loggeduser>(new IndexBuilder<loggeduser>("loggeduser4", DbSpace.Data)
                                               .Column(loggeduser.Columns.PRODUCTTYPE)
                                               .Column(loggeduser.Columns.HEARTBEAT)
                                               .Column(loggeduser.Columns.CHECKIN)
                );
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Adds the max numkey for LegacyKeys.HL7PolicyNum through the builder; this happens
            // after the hl7policy table is added in Migration.
            builder.AddMaxNumkey(LegacyKeys.HL7PolicyNum);
        }
    }

    /// <summary>
    /// Class to migrate to 2021-05-4502.
    /// </summary>
    internal class migrateto2021054502 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class.</summary>
        public migrateto2021054502() : base("migrateto2021054502", "Upgrade to EP-28")
        { }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Only the EPlan section version is set; the main version stays as is.
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.EPlan, "28");
        }

        /// <summary>Adds new table eplanlog.</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds the new eplanlog table.
            builder.AddTable<eplanlog>();
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Adds the max numkey for LegacyKeys.EpLogNum.
            builder.AddMaxNumkey(LegacyKeys.EpLogNum);
        }
    }

    /// <summary>
    /// Class to migrate to 2021-06-4511.
    /// </summary>
    internal class migrateto2021064511 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021064511() : base("migrateto2021064511", "Upgrade to 3.5-451")
        { }

        /// <summary>Sets office version to 3.5-451.</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-451");
        }

        /// <summary>Replaces the wfpersistfilter index and adds private key columns to webintegrationsettings.</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Drops the unique three-column index wfpersistfilter1 (user, life cycle, state). Once
            // it is gone, rows that differ only in context no longer break uniqueness.
            builder.DropIndexes<wfpersistfilter>(new IndexBuilder<wfpersistfilter>("wfpersistfilter1", DbSpace.Data)
                                                     .Unique()
                                                     .Column(wfpersistfilter.Columns.USERNUM)
                                                     .Column(wfpersistfilter.Columns.LCNUM)
                                                     .Column(wfpersistfilter.Columns.STATENUM)
                );
            // Adds three private key columns to webintegrationsettings.
            builder.AddColumns<webintegrationsettings>(webintegrationsettings.Columns.PRIVATEKEY, webintegrationsettings.Columns.PRIVATEKEYCRYPTOTYPE, webintegrationsettings.Columns.PRIVATEKEYINITVECTORDATA);
            // The new unique index adds context as a fourth column. Uniqueness now holds per user,
            // life cycle, state and context together.
            builder.AddIndexes<wfpersistfilter>(new IndexBuilder<wfpersistfilter>("wfpersistfilter2", DbSpace.Data)
                                                    .Unique()
                                                    .Column(wfpersistfilter.Columns.USERNUM)
                                                    .Column(wfpersistfilter.Columns.LCNUM)
                                                    .Column(wfpersistfilter.Columns.STATENUM)
                                                    .Column(wfpersistfilter.Columns.CONTEXT)
                );
        }
    }

    /// <summary>
    /// Class to migrate to 2021-06-4521.
    /// </summary>
    internal class migrateto2021064521 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021064521() : base("migrateto2021064521", "Upgrade to 3.5-452.")
        { }

        /// <summary>Sets office version to 3.5-452</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-452");
        }

        /// <summary>Adds new table wfrepositoryproperty</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds the new wfrepositoryproperty table.
            builder.AddTable<wfrepositoryproperty>();
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Adds the max numkey for LegacyKeys.WfRepPropNum.
            builder.AddMaxNumkey(LegacyKeys.WfRepPropNum);
        }
    }

    /// <summary>
    /// Class to migrate to 2021-07-4531.
    /// </summary>
    internal class migrateto2021074531 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021074531() : base("migrateto2021074531", "Upgrade to 3.5-453")
        { }

        /// <summary>Sets office version 3.5-453</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-453");
        }

        /// <summary>New column on db webintegrationsettings</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds the private key text column to webintegrationsettings.
            builder.AddColumns<webintegrationsettings>(webintegrationsettings.Columns.PRIVATEKEYTEXT);
        }
    }

    /// <summary>
    /// Class to migrate to 2021-08-4532.
    /// </summary>
    internal class migrateto2021084532 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021084532() : base("migrateto2021084532", "Upgrade to WV-28, MR-169")
        { }

        /// <summary>Sets WorkView and Medical Records schema versions</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the WorkView and Medical Records section versions; the main version is
            // unchanged.
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.WorkView, "28");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.MedicalRecords, "169");
        }

        /// <summary>Adds new tables rmdisplayobjprops and rrjobfailedlog.</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds two new tables, one per call.
            builder.AddTable<rmdisplayobjprops>();
            builder.AddTable<rrjobfailedlog>();
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Hands the single rmkey row built below to the DataBuilder as default data.
            builder.DataBuilder.SetDefaultData(AddrmdisplayobjpropsKey());
        }

        /// <summary>
        /// Builds one rmkey row, keyed by the new table's name, with a keyvalue of 1000.
        /// </summary>
        internal static IEnumerable<rmkey> AddrmdisplayobjpropsKey() => new List<rmkey>
        {
            new rmkey { keyname = "rmdisplayobjprops", keyvalue = 1000 }
        };
    }

    /// <summary>
    /// Class to migrate to 2021-10-4541.
    /// </summary>
    internal class migrateto2021104541 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021104541() : base("migrateto2021104541", "Upgrade to main schema 3.5-454")
        { }

        /// <summary>Sets office version 3.5-454</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-454");
        }

        /// <summary>New columns on eisgwonrampoptions</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Adds the converter type column to eisgwonrampoptions.
            builder.AddColumns<eisgwonrampoptions>(eisgwonrampoptions.Columns.CONVERTERTYPE);
        }
    }

    /// <summary>
    /// Class to migrate to 2021-11-4551.
    /// </summary>
    internal class migrateto2021114551 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2021114551() : base("migrateto2021114551", "Upgrade to schema 3.5-455 and SI-15")
        { }

        /// <summary>Sets office version 3.5-455 and sv15</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main version, then the ArchiveLink section version.
            UpdateMainSchemaVersion(context, "3.5-455");
            UpdateProductizedSchemaVersion(context, DatabaseSchema.DBSection.ArchiveLink, "15");
        }

        /// <summary>New columns for ruleset, action, tasklist, and wfgen__config and increase column length for sapdoccomponent</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // The same sub-scope column is added to action, ruletable and tasklist.
            builder.AddColumns<action>(action.Columns.SUBSCOPE);
            builder.AddColumns<ruletable>(ruletable.Columns.SUBSCOPE);
            // tasklist also gets a second flags column and two task list number columns.
            builder.AddColumns<tasklist>(tasklist.Columns.SUBSCOPE, tasklist.Columns.FLAGS2,
                                         tasklist.Columns.ONFOUNDTASKLISTNUM, tasklist.Columns.ONNOTFOUNDTASKLISTNUM);
            // The generation key prefix length column is added to each of the three wfgen config
            // tables.
            builder.AddColumns<wfgendocxfieldconfig>(wfgendocxfieldconfig.Columns.GENKEYPREFIXLEN);
            builder.AddColumns<wfgendocxkeywordconfig>(wfgendocxkeywordconfig.Columns.GENKEYPREFIXLEN);
            builder.AddColumns<wfgenxwvobjattribconfig>(wfgenxwvobjattribconfig.Columns.GENKEYPREFIXLEN);
            // Increase sapdoccomponent.sapcompid column length to 255
            builder.IncreaseColumnLength<sapdoccomponent>(sapdoccomponent.Columns.SAPCOMPID, 255);
        }
    }

    /// <summary>
    /// Class to migrate to 2022-01-4561.
    /// </summary>
    internal class migrateto2022014561 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2022014561() : base("migrateto2022014561", "Upgrade to 3.5-456")
        {
        }

        /// <summary>Sets office version</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-456");
        }

        /// <summary>Update DbImportSetting table</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // Add column to support DataSetAutomatorBaseConfigData.KeyTypeNumToAssignPage.
            builder.AddColumns<dsimportersettings>(dsimportersettings.Columns.KEYTYPENUM);

            // Add region column to s3provider.
            builder.AddColumns<s3provider>(s3provider.Columns.S3REGION);
        }
    }

    /// <summary>
    /// Class to migrate to 2022-02-4571.
    /// </summary>
    internal class migrateto2022024571 : OnBaseDatabaseMigration
    {
        /// <summary>Constructor for class</summary>
        public migrateto2022024571() : base("migrateto2022024571", "Upgrade to 3.5-457")
        { }

        /// <summary>Sets office version</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Sets the main schema version only.
            UpdateMainSchemaVersion(context, "3.5-457");
        }

        /// <summary>
        /// Adds three API task tables, then encryption columns on externalconfigsql.
        /// </summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            builder.AddTable<usergwfapitask>();
            builder.AddTable<wfapitask>();
            builder.AddTable<wfapitaskmapping>();
            // Adds the IV data and crypto type columns to externalconfigsql.
            builder.AddColumns<externalconfigsql>(externalconfigsql.Columns.INITVECTORDATA, externalconfigsql.Columns.CRYPTOTYPE);
        }
        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // Adds the max numkey for LegacyKeys.APITaskNum.
            builder.AddMaxNumkey(LegacyKeys.APITaskNum);
        }
    }

    /// <summary>
    /// Class to migrate to 2022-02-4572.
    /// </summary>
    internal class migrateto2022024572 : OnBaseDatabaseMigration
    {
        // System settings used to store S3 provider region information.
        private const long SYSTEM_SETTINGS_PM_S3_PROVIDER_REGION_OVERRIDE = 264;

        // s3provider.flags bit field used to indicate where the region information should be obtained (s3provider or systemsettings table).
        // Value if the flag is set means region should be obtained from systemsettings table.
        // Value if the flag is not set means region should be obtained from s3region column on s3provider table.
        private const long S3PROVIDER_SYSTEM_SETTINGS_REGION_FLAG_VALUE = 0x2;

        // amagendasection.flags bit marking a closed session section.
        private const long AGENDASECTION_CLOSED_SESSIONS_IND = 1;

        // amagendaitem.closedsession value marking an item in a closed section.
        private const long AGENDAITEM_CLOSED_SECTION = 1;

        /// <summary>
        /// Loads every systemsettings row with setting number 264. Rows for all providers share
        /// this number and differ only by setting name.
        /// </summary>
        private static readonly IQuery _getSystemSettingsS3Regions = Select.From<systemsettings>()
                                                                           .Where.Column(systemsettings.Columns.SETTINGNUM).Equals.ConstantValue(SYSTEM_SETTINGS_PM_S3_PROVIDER_REGION_OVERRIDE)
                                                                           .EndQuery;
        /// <summary>
        /// Matches on number, name and value, so a row is deleted only if it still holds the value
        /// read earlier. Arguments are name then value.
        /// </summary>
        private static readonly IModifierQuery _deleteSystemSettingsS3Region = Delete<systemsettings>
                                                                              .Where.Column(systemsettings.Columns.SETTINGNUM).Equals.ConstantValue(SYSTEM_SETTINGS_PM_S3_PROVIDER_REGION_OVERRIDE)
                                                                              .And.Column(systemsettings.Columns.SETTINGNAME).Equals.Value
                                                                              .And.Column(systemsettings.Columns.SETTINGVALUE).Equals.Value
                                                                              .EndQuery;
        /// <summary>
        /// Selects providers whose flags have the 0x2 bit set, meaning the region is read from
        /// systemsettings.
        /// </summary>
        private static readonly IQuery _getS3ProvidersWithSystemSettingsRegionFlag = Select.From<s3provider>()
                                                                                           .Where.Column(s3provider.Columns.FLAGS).HasFlagSet.ConstantValue(S3PROVIDER_SYSTEM_SETTINGS_REGION_FLAG_VALUE)
                                                                                           .EndQuery;
        /// <summary>
        /// Three Value placeholders, in order: region, flags, then provider number for the Where.
        /// </summary>
        private static readonly IModifierQuery _updateS3ProviderRegionInfo = Update<s3provider>
                                                                            .Set.Column(s3provider.Columns.S3REGION).Equals.Value
                                                                                .Column(s3provider.Columns.FLAGS).Equals.Value
                                                                            .Where.Column(s3provider.Columns.S3PROVIDERNUM).Equals.Value
                                                                            .EndQuery;

        /// <summary>Constructor for class</summary>
        public migrateto2022024572() : base("migrateto2022024572", "Update Agenda Closed Session Flags and move S3 system setting regions to provider column")
        {
        }

        /// <summary>Skip Base Schema Version Update</summary>
        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
            // Don't update the base schema to the newest schema
        }

        /// <summary>Add new elements to legacy tables</summary>
        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
            // None needed
        }

        /// <summary>Run updates that need to be executed after migration</summary>
        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            // The two data updates touch different tables and do not depend on each other.
            UpdateClosedSessionFlags(builder.DatabaseContext);
            MoveSystemSettingsS3RegionsToS3ProviderColumn(builder.DatabaseContext);
        }

        /// <summary>
        /// First spreads the closed flag down the section tree, then marks agenda items in closed
        /// sections. The item update must follow the loop so that nested sections are included.
        /// </summary>
        internal void UpdateClosedSessionFlags(DatabaseContext context)
        {
            // Sets the closed bit on any section that lacks it and whose parent section has it.
            // Each run reaches one more level of nesting.
            IModifierQuery closedSectionsQuery = Update<amagendasection>.Set.Column(amagendasection.Columns.FLAGS).SetFlag.ConstantValue(AGENDASECTION_CLOSED_SESSIONS_IND)
                                                                        .Where
                                                                        .Column(amagendasection.Columns.FLAGS).FlagNotSet.ConstantValue(AGENDASECTION_CLOSED_SESSIONS_IND)
                                                                        .And.Column(amagendasection.Columns.PARENTSECNUM).InQuery(Select.Columns(amagendasection.Columns.AGENDASECTIONNUM).From<amagendasection>().Where.Column(amagendasection.Columns.FLAGS).HasFlagSet.ConstantValue(AGENDASECTION_CLOSED_SESSIONS_IND).EndQuery)
                                                                        .EndQuery;

            // Repeats until a pass changes nothing. Example: A is closed, B is a child of A, C is
            // a child of B. Pass 1 marks B, pass 2 marks C, pass 3 changes 0 rows and ends. The
            // FlagNotSet condition means each row changes at most once, so the loop ends.
            long sectionsAffected;
            do
            {
                sectionsAffected = context.Execute(closedSectionsQuery);
            } while (sectionsAffected > 0);

            // Sets closedsession on every agenda item linked through ammeetxagendaitem to a
            // section with the closed bit.
            IModifierQuery closedSectionsQuery2 = Update<amagendaitem>.Set.Column(amagendaitem.Columns.CLOSEDSESSION).Equals.ConstantValue(AGENDAITEM_CLOSED_SECTION)
                                                                      .Where
                                                                      .Column(amagendaitem.Columns.AGENDAITEMNUM).InQuery(Select.Columns(ammeetxagendaitem.Columns.AGENDAITEMNUM).From<ammeetxagendaitem>().InnerJoin<amagendasection>().On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM).Where.Column(amagendasection.Columns.FLAGS).HasFlagSet.ConstantValue(AGENDASECTION_CLOSED_SESSIONS_IND).EndQuery)
                                                                      .EndQuery;
            // Runs once; the affected row count is not checked.
            context.Execute(closedSectionsQuery2);
        }

        /// <summary>
        /// Copies each flagged provider's region from its systemsettings row into
        /// s3provider.s3region, deletes that setting row and clears the flag bit.
        /// </summary>
        internal void MoveSystemSettingsS3RegionsToS3ProviderColumn(DatabaseContext context)
        {
            // ToList loads all flagged providers before the loop starts updating s3provider.
            var s3Providers             = context.Execute(_getS3ProvidersWithSystemSettingsRegionFlag).Select(ado => ado.GetDataObject<s3provider>()).ToList();
            // ToDictionary throws if two settings share a name, so duplicate names would stop the
            // step before any provider is changed.
            var s3RegionSystemSettings  = context.Execute(_getSystemSettingsS3Regions).Select(ado => ado.GetDataObject<systemsettings>()).ToDictionary(setting => setting.settingname);

            foreach (var provider in s3Providers)
            {
                // Example: provider 12 looks up "PM_S3Provider_12_Region".
                var systemSettingsRegionName = $"PM_S3Provider_{provider.s3providernum}_Region";
                // If no setting matches, the provider keeps its current s3region value.
                if (s3RegionSystemSettings.TryGetValue(systemSettingsRegionName, out var systemSetting))
                {
                    provider.s3region = systemSetting.settingvalue;
                    context.Execute(_deleteSystemSettingsS3Region, systemSettingsRegionName, systemSetting.settingvalue);
                }

                // The bit is cleared whether or not a setting was found, so the provider then
                // reads its region from its own column. Example: flags 0x3 becomes 0x1.
                provider.flags &= ~S3PROVIDER_SYSTEM_SETTINGS_REGION_FLAG_VALUE;

                // A null region is written as an empty string.
                context.Execute(_updateS3ProviderRegionInfo, provider.s3region ?? string.Empty, provider.flags, provider.s3providernum);
            }
        }
    }
}
