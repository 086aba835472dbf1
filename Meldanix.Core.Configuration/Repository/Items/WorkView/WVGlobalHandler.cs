/*
 * Saves WorkView global configuration into rmsystemproperties rows for three repository save
 * commands. ExecuteCommand picks one of three update routines by command. Each routine fetches the
 * WorkView data access from the SaveContext, reads named properties from the command data with
 * defaults, turns each into text and writes it. Most values go out as an UPDATE keyed on the row's
 * systempropertyname, run by UpdateWVConfigurationObjectLegacy either inline or through
 * updateProperty. Three path settings instead go through UpdateWVConfigurationObject as row
 * objects with fixed ids. The routines share no state, and each setting is written by its own call
 * in the order shown.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using FenteLor;
using System;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryCommand(RepositoryCommandType.SaveWVGlobal)]
    [RepositoryCommand(RepositoryCommandType.SaveWVGlobalOptions)]
    [RepositoryCommand(RepositoryCommandType.SaveWVGlobalPerceptive)]
    internal class WVGlobalHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Passes null as the item attribute; the handler is reached only through the command
        /// attributes above.
        /// </summary>
        public WVGlobalHandler() : base(null)
        {
        }

        /// <summary>
        /// Routes each supported command to its update routine and returns
        /// ExecuteCommandResults.None for all of them, so no client item is asked to refresh. A
        /// command outside the three cases falls past the switch and writes nothing. The
        /// cancellation token and progress reporter are not consulted here.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
                                                             RepositoryCommandType command, SaveContext context,
                                                             ServerRepositoryCommandData commandData,
                                                             CancellationToken cancellation,
                                                             IProgress<RepositoryProgressInfo> progress)
        {
            switch (command)
            {
                case RepositoryCommandType.SaveWVGlobal:
                    {
                        UpdateWVSystemPaths(context, commandData);
                        break;
                    }
                case RepositoryCommandType.SaveWVGlobalOptions:
                    {
                        UpdateWVOptions(context, commandData);
                        break;
                    }
                case RepositoryCommandType.SaveWVGlobalPerceptive:
                    {
                        UpdateWVPerceptiveSettings(context, commandData);
                        break;
                    }
            }
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Writes the four system path settings; a missing property becomes an empty string and so
        /// blanks the stored path. The first three are written as whole row objects with fixed ids
        /// and names, one call each, while mobileAppsPath is written by name only.
        /// </summary>
        private void UpdateWVSystemPaths(SaveContext context, RepositoryCommandData commandData)
        {
            var wdac = context.GetDataAccess<WVRepositoryDataAccess>();

            var newStyleSheetPath = commandData.GetProperty<string>("styleSheetPath", string.Empty);
            var newResourcePath = commandData.GetProperty<string>("resourcePath", string.Empty);
            var newResourceBackupPath = commandData.GetProperty<string>("resourceBackupPath", string.Empty);
            var newMobileAppsPath = commandData.GetProperty<string>("mobileAppsPath", string.Empty);

            // Id and name are set together on each of these three row objects; the numbers 101 to
            // 103 appear nowhere else in this class.
            var styleSheetPath = new rmsystemproperties()
            {
                systempropertyid = 101,
                systempropertyname = "styleSheetPath",
                systempropertyvalue = newStyleSheetPath,
            }; 
            wdac.UpdateWVConfigurationObject(styleSheetPath);

            var resourcePath = new rmsystemproperties()
            {
                systempropertyid = 102,
                systempropertyname = "resourcePath",
                systempropertyvalue = newResourcePath,
            };
            wdac.UpdateWVConfigurationObject(resourcePath);

            var resourceBackupPath = new rmsystemproperties()
            {
                systempropertyid = 103,
                systempropertyname = "resourceBackupPath",
                systempropertyvalue = newResourceBackupPath,
            };
            wdac.UpdateWVConfigurationObject(resourceBackupPath);

            // This object only carries the name and value into the query below; it is never saved
            // as a row, and no id is set on it.
            var mobileAppsPath = new rmsystemproperties()
            {
                systempropertyname = "mobileAppsPath",
                systempropertyvalue = Convert.ToString(newMobileAppsPath),
            };

            // Builds an UPDATE of systempropertyvalue for the row whose systempropertyname is
            // mobileAppsPath, run against the data access's own DataSourceName.
            var colSetter = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(mobileAppsPath.systempropertyvalue);
            var query = colSetter.Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME).Equals.ConstantValue(mobileAppsPath.systempropertyname)
                                 .EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);
        }

        /// <summary>
        /// Writes the WorkView option defaults, one update per setting, each keyed by row name.
        /// Absent properties fall back to the defaults read here, so a call without
        /// defaultFilterMaxResults stores "2000" and one without the booleans stores "False". Rows
        /// are written in the order of the blocks below, not the order the values are read.
        /// </summary>
        private void UpdateWVOptions(SaveContext context, RepositoryCommandData commandData)
        {
            var wdac = context.GetDataAccess<WVRepositoryDataAccess>();

            var defaultTrackChanges = commandData.GetProperty<bool>("defaultTrackChanges", false);
            var defaultTrackMemoChanges = commandData.GetProperty<bool>("defaultTrackMemoChanges", false);            
            var defaultDocumentType = commandData.GetProperty<long>("defaultDocumentType", 0);
            // Read from the property StaticFolderSort but written below under the row name
            // staticFolderSort.
            var defaultStaticFolderSort = commandData.GetProperty<long>("StaticFolderSort", 0);
            var defaultShowFilterCounts = commandData.GetProperty<bool>("ShowFilterCountsDefault", false);
            var defaultExpandRelatedAttrsInHistory = commandData.GetProperty<bool>("expandRelatedAttrsInHistory", false);
            var defaultShowViewAttrLabels = commandData.GetProperty<bool>("showViewAttributeLabelsByDefault", false);
            var defaultResponsiveAppsApi = commandData.GetProperty<string>("defaultResponsiveAppsApi", string.Empty);
            var defaultFilterMaxResults = commandData.GetProperty<long>("defaultFilterMaxResults", 2000);
            var defaultPcEnabled = commandData.GetProperty<bool>("pcEnabled", false);

            // Default Track Changes
            var defaultTrackChangesProp = new rmsystemproperties()
            {
                systempropertyname = "defaultTrackChanges",
                systempropertyvalue = Convert.ToString(defaultTrackChanges)
            };

            // Each inline block repeats this shape: SET systempropertyvalue WHERE
            // systempropertyname, then the legacy call on wdac.DataSourceName.
            var query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(defaultTrackChangesProp.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(defaultTrackChangesProp.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Default Track Memo Changes
            var defaultTrackMemoChangesProp = new rmsystemproperties()
            {
                systempropertyname = "defaultTrackMemoChanges",
                systempropertyvalue = Convert.ToString(defaultTrackMemoChanges)
            };
            
            query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(defaultTrackMemoChangesProp.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(defaultTrackMemoChangesProp.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Default Document Type
            var defaultDocTypeProp = new rmsystemproperties()
            {
                systempropertyname = "defaultDocumentType",
                systempropertyvalue = System.Convert.ToString(defaultDocumentType)
            };

            query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(defaultDocTypeProp.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(defaultDocTypeProp.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Default Folder Sort
            var defaultSortProp = new rmsystemproperties()
            {
                systempropertyname = "staticFolderSort",
                systempropertyvalue = System.Convert.ToString(defaultStaticFolderSort)
            };

            query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(defaultSortProp.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(defaultSortProp.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Show filter result counts
            var defaultShowCountsProp = new rmsystemproperties()
            {
                systempropertyname = "ShowFilterCountsDefault",
                systempropertyvalue = defaultShowFilterCounts ? "1" : "0"
            };

            query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(defaultShowCountsProp.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(defaultShowCountsProp.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Expand related attrs in history
            var expandRelatedAttrsInHistory = new rmsystemproperties()
            {
                systempropertyname = "expandRelatedAttrsInHistory",
                systempropertyvalue = Convert.ToString(defaultExpandRelatedAttrsInHistory)
            };

            query = Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals.ConstantValue(expandRelatedAttrsInHistory.systempropertyvalue).Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                .Equals.ConstantValue(expandRelatedAttrsInHistory.systempropertyname).EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);

            // Maximum number of results for WorkView filters
            this.updateProperty(wdac, "defaultFilterMaxResults", Convert.ToString(defaultFilterMaxResults));
            // pcEnabled goes through updateProperty like the filter limit above it and is stored
            // as "True" or "False"; the limit is decimal text, "2000" when absent.
            this.updateProperty(wdac, "pcEnabled", Convert.ToString(defaultPcEnabled));

            // Show view attribute labels by default
            var showViewAttributeLabelsByDefaultProp = new rmsystemproperties()
            {
                systempropertyname = "showViewAttributeLabelsByDefault",
                systempropertyvalue = Convert.ToString(defaultShowViewAttrLabels)
            };

            query =
                Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals
                        .ConstantValue(showViewAttributeLabelsByDefaultProp.systempropertyvalue).Where
                        .Column(
                            rmsystemproperties.Columns
                                .SYSTEMPROPERTYNAME).Equals
                        .ConstantValue(showViewAttributeLabelsByDefaultProp
                            .systempropertyname)
                        .EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);


            // Default Responsive Apps API
            var defaultResponsiveAppsApiProp = new rmsystemproperties()
            {
                systempropertyname = "defaultResponsiveAppsApi",
                systempropertyvalue = Convert.ToString(defaultResponsiveAppsApi)
            };

            // An absent API setting is written as an empty string, replacing any previous value.
            query =
                Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals
                        .ConstantValue(defaultResponsiveAppsApiProp.systempropertyvalue).Where
                        .Column(
                            rmsystemproperties.Columns
                                .SYSTEMPROPERTYNAME).Equals
                        .ConstantValue(defaultResponsiveAppsApiProp
                            .systempropertyname)
                        .EndQuery;

            wdac.UpdateWVConfigurationObjectLegacy(wdac.DataSourceName, query);
        }

        /// <summary>
        /// Saves the Perceptive connection settings. The password is encrypted on every call,
        /// whatever its value, and is stored as the encrypted value and the entropy joined by a
        /// hyphen.
        /// </summary>
        private void UpdateWVPerceptiveSettings(SaveContext context, RepositoryCommandData commandData)
        {
            var wdac = context.GetDataAccess<WVRepositoryDataAccess>();

            var pcapiUrl = commandData.GetProperty<string>("pcAPIUrl", string.Empty);
            var pcapiUser = commandData.GetProperty<string>("pcAPIUser", string.Empty);
            var pcapiPassword = commandData.GetProperty<string>("pcAPIPassword", string.Empty);
            var pcCurrentViewId = commandData.GetProperty<string>("pcDefaultViewId", string.Empty);
            var pcWebOpenUrl = commandData.GetProperty<string>("pcWebOpenUrl", string.Empty);
            var pcDefaultAutoNamePattern = commandData.GetProperty<string>("pcDefaultAutoNamePattern", string.Empty);

            // Encrypt the password (may have changed)
            var cryptoHelper =
                Core.Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(
                    context.Session.DataSourceName, CryptoContext.rmPCAPIPassword_value);
            var encryptedValues = cryptoHelper.Encrypt(pcapiPassword);
            // A missing AlgorithmID counts as failure: the message is logged and the save aborts
            // with an exception before any row is written, so none of the six settings change.
            if (!encryptedValues.AlgorithmID.HasValue)
            {
                Logging.ErrorViewerWriter.WriteMessage(
                    "null AlgorithmID received from CryptoHelper.Encrypt");
                throw new ApplicationException("Failed to encrypt password for recipient update");
            }
            // Stored form is EncryptedValue, a hyphen, then Entropy; a value "abc" with entropy
            // "xyz" gives "abc-xyz".
            var encryptedPassword = encryptedValues.EncryptedValue + "-" + encryptedValues.Entropy;
            pcapiPassword = encryptedPassword;

            // Each setting is updated by its own call through updateProperty, keyed by row name.
            updateProperty(wdac,"pcAPIUrl", pcapiUrl);
            updateProperty(wdac, "pcAPIUser", pcapiUser);
            updateProperty(wdac, "pcAPIPassword", pcapiPassword);
            updateProperty(wdac, "pcDefaultViewId", pcCurrentViewId);

            //Convert the URL to multiple records if needed.
            string pcWebOpenUrlEx = "";
            // The URL is split at 100 characters: a 130-character URL stores its first 100 in
            // pcWebOpenUrl and the last 30 in pcWebOpenUrlEx. The tail is not split again, so a
            // 250-character URL puts 150 characters in pcWebOpenUrlEx.
            if (pcWebOpenUrl.Length > 100)
            {
                pcWebOpenUrlEx = pcWebOpenUrl.Substring(100);
                pcWebOpenUrl = pcWebOpenUrl.Substring(0, 100);
            }
            updateProperty(wdac, "pcWebOpenUrl", pcWebOpenUrl);
            // For a URL of 100 characters or fewer the Ex row is still written, with an empty
            // string, which clears any earlier tail.
            updateProperty(wdac, "pcWebOpenUrlEx", pcWebOpenUrlEx);

            updateProperty(wdac, "pcDefaultAutoNamePattern", pcDefaultAutoNamePattern);
        }

        /// <summary>
        /// Sets systempropertyvalue to value on the rmsystemproperties row whose systempropertyname
        /// equals propertyName, running the query on the given data access's own DataSourceName.
        /// Only the value column changes; the query has no insert branch, so it acts only on rows
        /// whose name already matches.
        /// </summary>
        private void updateProperty(WVRepositoryDataAccess dataAccess, string propertyName, string value)
        {
            var query =
                Update<rmsystemproperties>.Set.Column(rmsystemproperties.Columns.SYSTEMPROPERTYVALUE).Equals
                        .ConstantValue(value).Where
                        .Column(
                            rmsystemproperties.Columns
                                .SYSTEMPROPERTYNAME).Equals
                        .ConstantValue(propertyName).EndQuery;

            dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, query);
        }
    }
}
