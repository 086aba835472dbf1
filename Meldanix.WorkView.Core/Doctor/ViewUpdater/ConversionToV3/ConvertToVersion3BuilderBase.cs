/*
 * Shared base for turning one legacy screen element whose editor is V2 into V3 component records,
 * run as a ViewUpdater doctor check. Run stores the mode and log item, then branches on the editor
 * version. V1 logs an error, and V3 or any other version reports nothing to do. V2 calls the
 * overridable ProcessV2ElementIntoComponent, then either logs that conversion is needed or stores
 * the components and logs success. Any exception is logged as a localized error with the item
 * name, id and message and written to the error viewer. Subclasses read the fields set by the
 * constructors and by Run, and call GetNameAndEnsureItIsUnique while building components.
 */
using Meldanix.Common.Core.WorkView;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    internal class ConvertToVersion3BuilderBase
    {
        protected WVResultsLogItem _logItem;
        /// <summary>
        /// Keeps the caller's dictionary instance, so every builder given the same dictionary sees
        /// the same entries.
        /// </summary>
        protected ConcurrentDictionary<long, ViewTemplateUUID> _viewPointers;
        /// <summary>
        /// Names already handed out by GetNameAndEnsureItIsUnique for this builder instance; the
        /// default string HashSet compares them case-sensitively.
        /// </summary>
        protected HashSet<string> _componentNames = new HashSet<string>();
        protected EditorVersion _editorVersion;
        protected ICoreObjectList<IClientScript> _clientScripts;
        protected IViewUpdaterDataAccess _dataAccess;
        protected WorkViewDoctorMode _doctorMode;
        protected string _itemName;
        protected long _itemId;

        /// <summary>
        /// Localization keys passed to _strings.GetString; the cannot-convert and failed-conversion
        /// keys are formatted with item name, item id and exception message.
        /// </summary>
        protected string CANNOT_CONVERT_V1_ELEMENT = "STR_WV_VU_CANNOT_CONVERT_EDITOR_SCREENS";
        protected string ELEMENT_NEEDS_CONVERTED_TO_V3 = "STR_WV_VU_SCREEN_NEEDS_V3_CONVERSION";
        protected string ELEMENT_CONVERTED_TO_V3_SUCCESS = "STR_WV_VU_SCREEN_V3_CONVERSION_SUCCESS";
        protected string ELEMENT_FAILED_CONVERSION_TO_V3 = "STR_WV_VU_SCREEN_FAILED_CONVERSION";
        protected string ELEMENT_CANNOT_CONVERT_TO_V3 = "STR_RC_WV_VU_SCREEN_CANNOT_CONVERT";

        private readonly ICoreAbsStrings _strings;
        private readonly Meldanix.WorkView.Data.IMetadataListDataAccess _metadataListDataAccess;
        private readonly Meldanix.WorkView.Data.IDBCommandDataAccess _dbdataAccess;
        private readonly string _dataSourceName;

        /// <summary>
        /// The two constructors differ only in the extra data access they keep: this one keeps the
        /// metadata list access.
        /// </summary>
        public ConvertToVersion3BuilderBase(string dataSourceName, IViewUpdaterDataAccess dataAccess, string itemName, long itemId, EditorVersion editorVersion, ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys, ICoreAbsStrings strings,
                                            Meldanix.WorkView.Data.IMetadataListDataAccess metadataListDataAccess)
        {
            _editorVersion = editorVersion;
            _viewPointers = viewToTemplateKeys;
            _dataAccess = dataAccess;
            this._itemName = itemName;
            this._itemId = itemId;
            _strings = strings;
            _metadataListDataAccess = metadataListDataAccess;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Keeps the DB command access that Run hands to StoreComponentsInDatabase in SaveChanges
        /// mode.
        /// </summary>
        public ConvertToVersion3BuilderBase(string dataSourceName, IViewUpdaterDataAccess dataAccess, string itemName, long itemId, EditorVersion editorVersion, ConcurrentDictionary<long, ViewTemplateUUID> viewToTemplateKeys, ICoreAbsStrings strings, 
                                            IDBCommandDataAccess dbdataAccess)
        {
            _editorVersion = editorVersion;
            _viewPointers = viewToTemplateKeys;
            _dataAccess = dataAccess;
            this._itemName = itemName;
            this._itemId = itemId;
            _strings = strings;
            _dbdataAccess = dbdataAccess;
            _dataSourceName = dataSourceName;
        }

        protected string DataSourceName
        {
            get { return _dataSourceName; }
        }

        /// <summary>
        /// Runs the HTML Validation checks
        /// </summary>
        /// <returns>a boolean if an update is required. Less expesive to return rather than call the async function.</returns>
        public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
        {
            // Task.Run moves the synchronous conversion onto the thread pool, and awaiting it
            // yields the bool the lambda returns.
            return await Task.Run(() =>
            {
                bool temp = false;

                try
                {
                    // Stored on fields before conversion so subclass code reached through
                    // ProcessV2ElementIntoComponent can read the mode and add to the same log
                    // item.
                    _doctorMode = mode;
                    _logItem = logItem;

                    if (_editorVersion == EditorVersion.V1)
                    {
                        //Checking for this here since a View list be v2 so it should do v2's in the list
                        //   even if it has a v1 editor on it.
                        _logItem.Children.Add(new WVResultsLogItem(_strings.GetString(CANNOT_CONVERT_V1_ELEMENT), WVLogIconType.Error));
                        temp = false;
                    }
                    else if (_editorVersion == EditorVersion.V3)
                    {
                        temp = false;
                    }
                    else if (_editorVersion == EditorVersion.V2)
                    {
                        // Set before conversion, so a V2 element reports that an update is needed
                        // even when conversion then throws and the catch block runs.
                        temp = true;

                        // Components are built in both modes; in CheckOnly they are discarded, and
                        // building them only shows whether conversion would throw.
                        List<StructComp> components = ProcessV2ElementIntoComponent();

                        switch (mode)
                        {
                            case WorkViewDoctorMode.CheckOnly:
                                _logItem.Children.Add(new WVResultsLogItem(_strings.GetString(ELEMENT_NEEDS_CONVERTED_TO_V3), WVLogIconType.Information));
                                break;
                            case WorkViewDoctorMode.SaveChanges:
                                ViewUpdaterUtilities.StoreComponentsInDatabase(_dataSourceName, _dbdataAccess, components);
                                _logItem.Children.Add(new WVResultsLogItem(_strings.GetString(ELEMENT_CONVERTED_TO_V3_SUCCESS), WVLogIconType.Information));
                                break;
                            // Any mode besides CheckOnly and SaveChanges ends up in the catch
                            // below and is logged with the failed-conversion message.
                            default:
                                throw new NotImplementedException("Unknown WorkView Doctor mode.");
                        }
                    }
                    else
                    {
                        temp = false;
                    }
                }
                catch (Exception e)
                {
                    // CheckOnly failures are reported as "cannot convert", all other modes as
                    // "failed conversion".
                    if (mode == WorkViewDoctorMode.CheckOnly)
                    {
                        _logItem.Children.Add(new WVResultsLogItem(_strings.GetString(ELEMENT_CANNOT_CONVERT_TO_V3, _itemName, _itemId, e.Message), WVLogIconType.Error));
                    }
                    else
                    {
                        _logItem.Children.Add(new WVResultsLogItem(_strings.GetString(ELEMENT_FAILED_CONVERSION_TO_V3, _itemName, _itemId, e.Message), WVLogIconType.Error));
                    }
                    ErrorViewerWriter.Write(e);
                }

                return temp;
            });
        }

        /// <summary>
        /// The base version throws, so a subclass must override it; otherwise every V2 element is
        /// logged as an error by Run's catch.
        /// </summary>
        public virtual List<StructComp> ProcessV2ElementIntoComponent()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Trims the name, then adds a counter suffix on collision: three calls with "Panel" return
        /// "Panel", "Panel1", "Panel2", and " Panel " collides with "Panel". The length limit is
        /// checked only for suffixed names.
        /// </summary>
        public string GetNameAndEnsureItIsUnique(string name)
        {
            string result = name.Trim();

            if (!_componentNames.Contains(result))
            {
                _componentNames.Add(result);
            }
            else
            {
                string result2 = result;
                long counter = 0;
                do
                {
                    // The counter starts at 1 and skips any taken candidate: if "Panel1" was
                    // already registered, a second "Panel" becomes "Panel2".
                    counter++;
                    result2 = result + counter.ToString();
                } while (_componentNames.Contains(result2));

                // The throw happens before the name is added, so an over-long candidate is never
                // reserved.
                if(result2.Length > Meldanix.Core.WorkView.Solutions.Component.MaxNameLength)
                {
                    throw new Exception($"Component Names cannot exceed {Meldanix.Core.WorkView.Solutions.Component.MaxNameLength}");
                }

                result = result2;
                _componentNames.Add(result);
            }

            return result;
        }

        /// <summary>
        /// What it needs to check is that each part of a script is rooted to the screen, i.e the id, view id, field id. In which case it is not orphaned in those dimentions.
        /// 
        /// if any are -1, it's not rooted fully and can't be either system or migrated due to specificity.
        /// </summary>
        /// <param name="script"></param>
        /// <returns></returns>
        protected static bool IsScriptClearOfNegativeOnes(IClientScript script)
        {
            return script.ScreenID != -1 && script.ViewID != -1 && script.FieldID != -1;
        }
    }
}
