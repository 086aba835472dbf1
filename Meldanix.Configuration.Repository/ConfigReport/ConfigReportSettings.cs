/*
 * Defines the kinds of report setting values (check box, custom placeholder tag, enum shown as
 * display text, sorted string list), each able to say whether another setting holds the same
 * value. ConfigReportSettingListComparer decides whether two repository items have identical
 * report settings. It runs the report generator for each item into a private collector that
 * records settings in the order they are emitted, then compares both sequences position by
 * position on type, name and value. Headings, footers, nested items and section ends are not
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport {
    public class ConfigReportSettingCheckBox : Common.Core.Repository.ConfigReport.ConfigReportSetting {
        public ConfigReportSettingCheckBox(string name, bool isChecked) : base(SettingType.CheckBox, name) {
            IsChecked = isChecked;
        }
        public bool IsChecked { get; private set; }

        /// <summary>
        /// Only another check box with the same checked state matches; a setting of any other type
        /// gives false.
        /// </summary>
        public override bool IsSameValue(Common.Core.Repository.ConfigReport.ConfigReportSetting other) {
            ConfigReportSettingCheckBox checkBox = other as ConfigReportSettingCheckBox;
            return checkBox != null && IsChecked == checkBox.IsChecked;
        }
    }

    public class ConfigReportSettingCustomPlaceholder : Common.Core.Repository.ConfigReport.ConfigReportSetting {
        /// <summary>
        /// Placeholders carry no name; their identity is the tag alone, compared ordinally and
        /// case-sensitively, so "Logo" and "logo" differ.
        /// </summary>
        public ConfigReportSettingCustomPlaceholder(string tag) : base(SettingType.CustomPlaceholder, string.Empty) {
            Tag = tag;
        }
        public string Tag { get; private set; }

        public override bool IsSameValue(Common.Core.Repository.ConfigReport.ConfigReportSetting other) {
            ConfigReportSettingCustomPlaceholder customPlaceholder = other as ConfigReportSettingCustomPlaceholder;
            return customPlaceholder != null && string.Equals(Tag, customPlaceholder.Tag, StringComparison.Ordinal);
        }
    }

    public class ConfigReportSettingEnumNameValue<T> : ConfigReportSettingNameValuePair where T : struct {
        private string _valueDisplayString;

        /// <summary>
        /// Translates value to its display text through the given pairs, and an enum value with no
        /// pair yields an empty Value rather than an error. Using a non-enum struct such as int as
        /// T throws at construction.
        /// </summary>
        public ConfigReportSettingEnumNameValue(string name, T value, params KeyValuePair<T, string>[] enum2DisplayStringList) : base(name, null) {
            if(!typeof(T).IsEnum) {
                throw new InvalidOperationException("Type must be an enum");
            }
            var dic = new Dictionary<T, string>();
            dic.AddRange(enum2DisplayStringList);
            if(!dic.TryGetValue(value, out _valueDisplayString)) {
                _valueDisplayString = string.Empty;
            }
        }
        /// <summary>
        /// Replaces the base value, which was passed as null, with the looked-up display text.
        /// </summary>
        public override string Value {
            get { return _valueDisplayString; }
        }
    }

    public class ConfigReportSettingList : Common.Core.Repository.ConfigReport.ConfigReportSetting {
        public ConfigReportSettingList(string name, IEnumerable<string> items) : base(SettingType.List, name) {
            // Keeps the items sorted case-insensitively in the current culture. OrderBy is
            // deferred, so the source sequence is read again each time Items is enumerated.
            Items = items.OrderBy(i => i, StringComparer.CurrentCultureIgnoreCase);
        }

        public IEnumerable<string> Items { get; private set; }

        /// <summary>
        /// Compares as sets of distinct strings: entries of either list outside the intersection
        /// form the symmetric difference, and an empty one means equal. For example, ["a","a","b"]
        /// against ["b","a"] gives intersection {a,b} and nothing left over, so the result is true.
        /// ["a"] against ["a","c"] leaves "c", so the result is false.
        /// </summary>
        public override bool IsSameValue(Common.Core.Repository.ConfigReport.ConfigReportSetting other) {
            ConfigReportSettingList list = other as ConfigReportSettingList;
            if(list != null) {
                var intersection = Items.Intersect(list.Items);
                var symmetricDifference = Items.Concat(list.Items).Except(intersection);
                return symmetricDifference.ToArray().Length == 0;
            }
            return false;
        }
    }

    internal class ConfigReportSettingListComparer {
        /// <summary>
        /// Both setting sequences must have the same length and match at every index on type, name
        /// (current-culture comparison) and value, and the first mismatch returns false. Order
        /// matters, so the same settings emitted in another order count as different.
        /// </summary>
        public static async Task<bool> CompareAsync(RepositoryPath path1, RepositoryPath path2) {
            var settingList1 = (await GetReportSettingsForItemAsync(path1)).ToArray();
            var settingList2 = (await GetReportSettingsForItemAsync(path2)).ToArray();
            if(settingList1.Length != settingList2.Length) {
                return false;
            }

            for(int i = 0; i < settingList1.Length; i++) {
                var setting1 = settingList1[i];
                var setting2 = settingList2[i];
                if(setting1.Type != setting2.Type) {
                    return false;
                }
                if(!string.Equals(setting1.Name, setting2.Name, StringComparison.CurrentCulture)) {
                    return false;
                }
                if(!setting1.IsSameValue(setting2)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs a report for item with graphical layout, icons and children turned off and every
        /// other option at its default. The settings are captured in a fresh collector instead of
        /// producing output, with no cancellation.
        /// </summary>
        private static async Task<IEnumerable<Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetReportSettingsForItemAsync(RepositoryPath item) {
            var options = new ConfigReportOptions();
            options.IncludeLifeCycleGraphicalLayout = false;
            options.IncludeItemsIcons = false;
            options.IncludeChildren = false;

            var listGen = new ConfigSettingListGenerator();
            await Generator.CreateReportAsync(item, options, listGen, CancellationToken.None, null);
            return listGen.Settings;
        }

        /// <summary>
        /// An IGenerator that appends each setting callback to one flat list in call order and
        /// leaves the structural callbacks empty. A section contributes only its begin entry, so it
        /// still counts once in the comparison.
        /// </summary>
        private class ConfigSettingListGenerator : IGenerator {
            private List<Common.Core.Repository.ConfigReport.ConfigReportSetting> _settingList = new List<Common.Core.Repository.ConfigReport.ConfigReportSetting>();

            public IEnumerable<Common.Core.Repository.ConfigReport.ConfigReportSetting> Settings {
                get { return _settingList; }
            }

            public void Initialize(ConfigReportOptions options, IConfigReportItem rootItem) {
            }

            public void ReportFinished() {
            }

            public void ProcessItemHeading(ReportItemInfo itemInfo) {
            }

            public void ProcessItemFooter(ReportItemInfo itemInfo) {
            }

            public void ProcessNestedItem(ReportItemInfo nestedItemInfo) {
            }

            public void ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }

            public void ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }

            public void ProcessListSetting(ConfigReportSettingList setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }

            public void ProcessTableSetting(ConfigReportSettingTable setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }

            public void ProcessSectionSettingBegin(ConfigReportSettingSection setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }

            public void ProcessSectionSettingEnd(ConfigReportSettingSection setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
            }

            public void ProcessCustomPlaceholder(IConfigReportItem reportItem, ConfigReportSettingCustomPlaceholder setting, Common.Core.Repository.ConfigReport.ConfigReportSetting[] settingList) {
                _settingList.Add(setting);
            }
        }
    }
}
