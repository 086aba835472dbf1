/*
 * Edits the settings of one status step that links scanned batches to Brainware. Those settings
 * are a list of ImportXMLConfiguration mappings and one SendToFileConfiguration, both kept in the
 * shared Settings.Configurations collection. Most properties read or write those objects directly
 * and then call TriggerPropertyAndDirty, which raises a change notification and marks the step
 * dirty. SelectedMapping is the mapping that the polling and rendition flags act on, and with none
 * selected those setters do nothing. A file name part is built by choosing SelectedPart,
 * optionally typing FileNamePartStaticValue, and calling AddCurrentFileNamePart, after which
 * FileNamePreview is refreshed.
 */
namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Input;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Scanning;
    using Meldanix.Localization;

    /// <summary>
    /// Represents a Brainware Integration Status step from a configuration file.
    /// </summary>
    public class BrainwareIntegrationStatusStep : StatusStep
    {
        /// <summary>
        /// Mapping that the ImportPolling and AddXMLRendition flags below read and write; null
        /// means no selection.
        /// </summary>
        private Meldanix.Common.ImportXMLConfiguration _selectedMapping;

        private ObservableCollection<ImportXMLConfiguration> _mappings = new ObservableCollection<ImportXMLConfiguration>();

        public ObservableCollection<ImportXMLConfiguration> Mappings
        {
            [DebuggerStepThrough]
            get
            {
                // Built fresh from Configurations on each read, so adding to or removing from the
                // returned collection does not change the settings; use AddMapping or
                // RemoveSelectedMapping instead.
                var brainwareMappings = Configurations.Where(match => match is ImportXMLConfiguration).Cast<ImportXMLConfiguration>();
                return brainwareMappings?.ToObservableCollection() ?? new ObservableCollection<ImportXMLConfiguration>();
            }
            set
            {
                // Replaces every ImportXMLConfiguration in the settings with the given ones, while
                // other configuration types, such as the SendToFileConfiguration, stay in place.
                BatchDocumentStepSettings thisSettings = Settings;
                thisSettings?.Configurations?.Where(match => match is ImportXMLConfiguration).ToList()
                    .ForEach(match => thisSettings.Configurations.Remove(match));
                Settings.Configurations.AddRange(value);
                TriggerPropertyAndDirty(nameof(Mappings));
            }
        }

        /// <summary>
        /// Setting this raises change notifications for itself and the dependent flags below.
        /// </summary>
        public ImportXMLConfiguration SelectedMapping
        {
            get => _selectedMapping;
            set
            {
                _selectedMapping = value;
                OnPropertyChanged(nameof(SelectedMapping));
                OnPropertyChanged(nameof(UpdateDocumentInOnBaseRepository));
                OnPropertyChanged(nameof(ImportDocumentFromBrainwareProcessing));
                OnPropertyChanged(nameof(IsAddXMLRenditionSet));
            }
        }
        /// <summary>
        /// This property and ImportDocumentFromBrainwareProcessing are two views of the selected
        /// mapping's ImportPolling: polling true reads as import-from-processing, and polling false
        /// reads as update-in-repository. With no selection, this one reads true and the other
        /// reads false.
        /// </summary>
        public bool UpdateDocumentInOnBaseRepository
        {
            [DebuggerStepThrough]
            get => SelectedMapping == null || SelectedMapping.ImportPolling == false;
            [DebuggerStepThrough]
            set
            {
                if (SelectedMapping != null)
                {
                    // Stores the inverse, so setting this to true turns polling off.
                    SelectedMapping.ImportPolling = !value;
                    TriggerPropertyAndDirty(nameof(UpdateDocumentInOnBaseRepository));
                }
            }
        }
        public bool ImportDocumentFromBrainwareProcessing
        {
            [DebuggerStepThrough]
            get => SelectedMapping != null && SelectedMapping.ImportPolling == true;
            [DebuggerStepThrough]
            set
            {
                if (SelectedMapping != null)
                {
                    SelectedMapping.ImportPolling = value;
                    TriggerPropertyAndDirty(nameof(ImportDocumentFromBrainwareProcessing));
                }
            }
        }
        public bool IsAddXMLRenditionSet
        {
            [DebuggerStepThrough]
            get => SelectedMapping != null && SelectedMapping.AddXMLRendition;
            [DebuggerStepThrough]
            set
            {
                if (SelectedMapping != null)
                {
                    SelectedMapping.AddXMLRendition = value;
                    TriggerPropertyAndDirty(nameof(IsAddXMLRenditionSet));
                }
            }
        }

        public bool IsAddFileWithSameNameSet
        {
            get;
            set;
        }

        public bool IsAddFileFromNodeValueSet
        {
            get;
            set;
        }

        /// <summary>
        /// Each read builds a new command bound to this step.
        /// </summary>
        public ICommand RemoveBrainwareIntegrationMappingCommand
        {
            [DebuggerStepThrough]
            get { return new RemoveBrainwareIntegrationMappingCommand(this); }
        }
        /// <summary>
        /// Maps each selectable part to its localized label; the map stays empty while ScanProcess
        /// is null, which leaves nothing to pick.
        /// </summary>
        public Dictionary<SendToFileNameParts, string> FileNameParts
        {
            [DebuggerStepThrough]
            get
            {
                var dictionary = new Dictionary<SendToFileNameParts, string>();
                if (ScanProcess != null)
                {
                    dictionary.Add(SendToFileNameParts.BatchID, Strings.GetString("STR_OS_BATCH_ID"));
                    dictionary.Add(SendToFileNameParts.DocumentID, Strings.GetString("STR_OS_DOCUMENT_ID"));
                    dictionary.Add(SendToFileNameParts.PageID, Strings.GetString("STR_OS_PAGE_ID"));
                    dictionary.Add(SendToFileNameParts.Static, Strings.GetString("STR_OS_STATIC"));
                }
                return dictionary;
            }
        }
        public ObservableCollection<FileNamePartConfiguration> SelectedFileNameParts
        {
            [DebuggerStepThrough]
            get {
                // Creates the part list on first read, so the Add and Remove calls in this class
                // have a list to work on.
                if (SendToFileConfig.FileNameParts == null)
                {
                    SendToFileConfig.FileNameParts = new List<FileNamePartConfiguration>();
                }

                // The ObservableCollection constructor copies the list, so the view gets a
                // snapshot; after each change the step raises SelectedFileNameParts again to hand
                // out a new copy.
                return new ObservableCollection<FileNamePartConfiguration>(SendToFileConfig.FileNameParts); }

        }

        private System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase> Configurations
        {
            [DebuggerStepThrough]
            get
            {
                return Settings.Configurations;
            }
        }
        public SendToFileConfiguration SendToFileConfig
        {
            [DebuggerStepThrough]
            get {
                // Reading this property can change the settings: if no SendToFileConfiguration
                // exists yet, a new empty one is appended to Configurations and returned, so later
                // reads find that same instance. When several exist, the first one wins.
                ConfigurationBase outputFileConfiguration = Configurations
                    .FirstOrDefault(match => match is SendToFileConfiguration);

                if (outputFileConfiguration != null)
                {
                    return (SendToFileConfiguration)outputFileConfiguration;
                }

                var returnValue = new SendToFileConfiguration();
                Configurations.Add(returnValue);
                return returnValue;
            }
        }

        public string Delimiter
        {
            [DebuggerStepThrough]
            get { return SendToFileConfig.Delimiter; }
            [DebuggerStepThrough]
            set
            {
                SendToFileConfig.Delimiter = value;
                // The preview depends on the delimiter, so it is refreshed along with the value.
                TriggerPropertyAndDirty("Delimiter");
                OnPropertyChanged("FileNamePreview");
            }
        }

        public string FileNamePreview
        {
            get { return SendToFileConfig.GetFileNamePreview(); }
        }

        public ICommand AddFileNamePartCommand
        {
            [DebuggerStepThrough]
            get { return new AddFileNamePartCommand(this); }
        }

        public ICommand RemoveFileNamePartCommand
        {
            [DebuggerStepThrough]
            get { return new RemoveFileNamePartCommand(this); }
        }

        private KeyValuePair<SendToFileNameParts, string> _selectedPart;
        public KeyValuePair<SendToFileNameParts, string> SelectedPart
        {
            [DebuggerStepThrough]
            get { return _selectedPart; }
            [DebuggerStepThrough]
            set { _selectedPart = value; }
        }

        public bool IsStaticValueEnabled
        {
            get
            {
                return true;
            }
        }
        public bool IsAddButtonEnabled
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Text used only when a Static part is added; AddFileNamePartCommand clears it after each
        /// add.
        /// </summary>
        private string _staticValue = string.Empty;

        public string FileNamePartStaticValue
        {
            [DebuggerStepThrough]
            get { return _staticValue; }
            [DebuggerStepThrough]
            set
            {
                _staticValue = value;
                TriggerPropertyAndDirty(nameof(FileNamePartStaticValue));
            }
        }

        public string FilePath
        {
            [DebuggerStepThrough]
            get { return SendToFileConfig.FilePath; }
            [DebuggerStepThrough]
            set
            {
                SendToFileConfig.FilePath = value;
                TriggerPropertyAndDirty(nameof(FilePath));
            }
        }

        public ICommand BrowseFilePathCommand
        {
            [DebuggerStepThrough]
            get { return new BrowseFilePathCommand(this); }
        }

        /// <summary>
        /// Links the base step back to this specific step, forces automation on and hides its
        /// toggle.
        /// </summary>
        public BrainwareIntegrationStatusStep(StatusStep baseStep) : base(baseStep)
        {
            baseStep.SpecificStep = this;
            IsAutomateSet = true;
            IsAutomateVisible = false;
        }

        /// <summary>
        /// Adds or replaces a mapping keyed by UniqueMappingID, and ignores a null config. An empty
        /// ID marks a new mapping, which gets a fresh GUID. A non-empty ID is matched against the
        /// existing mappings, and the first match is removed before the new object is appended. For
        /// example, re-saving an edited mapping that carries the ID of the second of three mappings
        /// removes it and adds the edited one at the end, so it becomes the third.
        /// </summary>
        public void AddMapping(ImportXMLConfiguration newConfig)
        {
            if (newConfig == null)
            {
                return;
            }

            if (newConfig.UniqueMappingID == Guid.Empty)
            {
                newConfig.UniqueMappingID = Guid.NewGuid();
            }
            else
            {
                var existingConfig = Settings.Configurations.FirstOrDefault(match => match is ImportXMLConfiguration &&
                        ((Meldanix.Common.ImportXMLConfiguration)match).UniqueMappingID == newConfig.UniqueMappingID);

                if (existingConfig != null)
                {
                    Settings.Configurations.Remove(existingConfig);
                }
            }

            Settings.Configurations.Add(newConfig);
            TriggerPropertyAndDirty(nameof(Mappings));
        }

        public void RemoveSelectedMapping()
        {
            // SelectedMapping is not cleared here, so it keeps pointing at the removed object
            // until it is set again.
            Settings.Configurations.Remove(SelectedMapping);
            TriggerPropertyAndDirty(nameof(Mappings));
        }

        public void AddCurrentFileNamePart()
        {
            var selectedPart = SelectedPart;
            if (selectedPart.Key != SendToFileNameParts.None)
            {
                // The part kind is stored as its numeric enum value, and the static text is kept
                // only for Static parts; for example, adding DocumentID while
                // FileNamePartStaticValue holds "abc" stores an empty StaticValue.
                SendToFileConfig.FileNameParts.Add(new FileNamePartConfiguration()
                {
                    FileNamePart = (long)SelectedPart.Key,
                    StaticValue = SelectedPart.Key == SendToFileNameParts.Static ? FileNamePartStaticValue : string.Empty,
                    UniqueID = Guid.NewGuid()
                });
                TriggerPropertyAndDirty(nameof(SelectedFileNameParts));
                OnPropertyChanged("FileNamePreview");
            }
        }

        public void RemoveCurrentFileNamePart(FileNamePartConfiguration fileNamePartConfig)
        {
            SendToFileConfig.FileNameParts.Remove(fileNamePartConfig);
            TriggerPropertyAndDirty(nameof(SelectedFileNameParts));
            OnPropertyChanged("FileNamePreview");
        }

        private void TriggerPropertyAndDirty(string propertyName)
        {
            // force refresh
            OnPropertyChanged(propertyName);
            // The IsDirty setter hands SetDataObjectProperty both the current and the new value.
            // Going through false first makes the final assignment a change from false to true
            // even when the step was already dirty, so each edit is reported again.
            IsDirty = false;
            IsDirty = true;
        }

        private bool _isDirty;

        public bool IsDirty
        {
            [DebuggerStepThrough]
            get { return _isDirty; }
            [DebuggerStepThrough]
            set
            {
                this.SetDataObjectProperty(this.IsDirty, value, (v => _isDirty = v), "IsDirty");
            }
        }
    }
}
