/*
 * Holds the switches that decide what a configuration report contains, plus a callback that
 * supplies images for custom placeholders. Every switch starts on except
 * IncludeDisabledItemsConfiguration. Each setter goes through SetValue, which raises
 * PropertyChanged with the property's name only when the stored value really changes, so bound
 * views refresh once per change. The callback property is plain and raises no notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport {
    public class ConfigReportOptions : INotifyPropertyChanged {

        private bool _includeUserGroupAssignments;
        private bool _includeOverviewItemDocumentation;
        private bool _includeDetailsItemDocumentation;
        private bool _includeDisabledItems;
        private bool _includeDisabledItemsConfiguration;
        private bool _includeLifeCycleGraphicalLayout;

        private bool _includeItemsIcons;
        private bool _includeChildren;
        private bool _includeHeader;
        private bool _includeChildHeaders;

        /// <summary>
        /// Defaults are everything on except the configuration of disabled items. Callers such as
        /// the settings comparer switch off what they don't need after construction.
        /// </summary>
        public ConfigReportOptions() {
            _includeUserGroupAssignments = true;
            _includeOverviewItemDocumentation = true;
            _includeDetailsItemDocumentation = true;
            _includeDisabledItems = true;
            _includeDisabledItemsConfiguration = false;
            _includeLifeCycleGraphicalLayout = true;
            _includeItemsIcons = true;
            _includeChildren = true;
            _includeHeader = true;
            _includeChildHeaders = true;
        }

        public bool IncludeUserGroupAssignments {
            get { return _includeUserGroupAssignments; }
            set { SetValue("IncludeUserGroupAssignments", ref _includeUserGroupAssignments, value); }
        }

        public bool IncludeOverviewItemDocumentation {
            get { return _includeOverviewItemDocumentation; }
            set { SetValue("IncludeOverviewItemDocumentation", ref _includeOverviewItemDocumentation, value); }
        }

        public bool IncludeDetailsItemDocumentation {
            get { return _includeDetailsItemDocumentation; }
            set { SetValue("IncludeDetailsItemDocumentation", ref _includeDetailsItemDocumentation, value); }
        }

        public bool IncludeDisabledItems {
            get { return _includeDisabledItems; }
            set { SetValue("IncludeDisabledItems", ref _includeDisabledItems, value); }
        }

        public bool IncludeDisabledItemsConfiguration {
            get { return _includeDisabledItemsConfiguration; }
            set { SetValue("IncludeDisabledItemsConfiguration", ref _includeDisabledItemsConfiguration, value); }
        }

        public bool IncludeLifeCycleGraphicalLayout {
            get { return _includeLifeCycleGraphicalLayout; }
            set { SetValue("IncludeLifeCycleGraphicalLayout", ref _includeLifeCycleGraphicalLayout, value); }
        }

        public bool IncludeItemsIcons {
            get { return _includeItemsIcons; }
            set { SetValue("IncludeItemsIcons", ref _includeItemsIcons, value); }
        }

        public bool IncludeChildren {
            get { return _includeChildren; }
            set { SetValue("IncludeChildren", ref _includeChildren, value); }
        }

        public bool IncludeHeader {
            get { return _includeHeader; }
            set { SetValue("IncludeHeader", ref _includeHeader, value); }
        }

        public bool IncludeChildHeaders {
            get { return _includeChildHeaders; }
            set { SetValue("IncludeChildHeaders", ref _includeChildHeaders, value); }
        }

        /// <summary>
        /// Maps a report item and one of its custom placeholder settings to the images to insert
        /// for that placeholder.
        /// </summary>
        public Func<IConfigReportItem, ConfigReportSettingCustomPlaceholder, IEnumerable<ImageSource>> CustomPlaceholderCallback { get; set; }

        /// <summary>
        /// Stores set into the backing field and notifies under propertyName, so the name string
        /// must match the property exactly or bindings listening for it won't update. Returns true
        /// only when the value changed: setting IncludeHeader to true on a fresh instance returns
        /// false and raises nothing.
        /// </summary>
        private bool SetValue(string propertyName, ref bool option, bool set) {
            if(option != set) {
                option = set;
                OnPropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, with this instance as sender and the
        /// given name as the changed property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) {
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
