using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.ImageProcessing;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// A production step object to be used when StatusStepType = StatuStepType.ImageProcessing.
    /// The production step can be a wizard step, exlcuded or a normal production step. The purpose
    /// is to execute image processors when the document passes through the step. Also, this class provides
    /// access methods to select, move and add new image processors and options to set.
    /// </summary>
    public class ImageProcessingStatusStep : StatusStep
    {
        ImageProcessorConfiguration _selectedConfiguration;
        int _selectedProcessorConfigurationIndex;

        /// <summary>
        /// Default constructor to create a new image processing production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public ImageProcessingStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Registers this object as the specialized view of the base step.
            baseStep.SpecificStep = this;
            // Raises a change notice for the available list whenever the configured list changes,
            // so bound views query it again.
            Configurations.CollectionChanged += (sender, e) => OnPropertyChanged("AvailableConfigurations");
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether image processing should be done on the OnBase client.
        /// </summary>
        public bool UseOnBaseClient
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.UseOnBaseClientCapability); }

            set
            {
                SetDataObjectProperty(UseOnBaseClient, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.UseOnBaseClientCapability),
                    nameof(UseOnBaseClient));
            }
        }

        /// <summary>
        /// Gets the list of available configurations that can be set on this step.
        /// </summary>
        public IEnumerable<ImageProcessorConfiguration> AvailableConfigurations
        {
            get
            {
                // Batch splitters are excluded, so they cannot be added to this step.
                return ImageProcessorConfiguration.AvailableConfigurations.Where(conf => !(conf is BatchSplitterConfiguration));
            }
        }

        /// <summary>
        /// Gets or sets the image processor configurations.
        /// These settings are applied to the production step that contains this object.
        /// </summary>
        public ObservableCollection<ConfigurationBase> Configurations
        {
            get { return Settings.Configurations; }
        }

        /// <summary>
        /// Gets the configurations listed out as a grouping of Page Processors and Document Processors.
        /// </summary>
        public ICollectionView ConfigurationsView
        {
            get
            {
                // A new view is built on every read, so grouping and selection state are not
                // shared between reads.
                var view = new ListCollectionView(Configurations)
                {
                    GroupDescriptions =
                    {
                        // we'll be using the ProcessorConfiguration.IsDocumentLevelProcessor property to group by,
                        // so pass that in and let's build out some page groups.
                        new ImageProcessorConfigurationGroupDescription()
                    }
                };

                return view;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected image processor configuration.
        /// </summary>
        public ImageProcessorConfiguration SelectedConfiguration
        {
            get { return _selectedConfiguration; }
            set
            {
                SetDataObjectProperty(SelectedConfiguration, value, v => _selectedConfiguration = v,
                    nameof(SelectedConfiguration));
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected image processor configuration.
        /// </summary>
        public int SelectedConfigurationIndex
        {
            get { return _selectedProcessorConfigurationIndex; }
            set
            {
                SetDataObjectProperty(SelectedConfigurationIndex, value, v => _selectedProcessorConfigurationIndex = v, nameof(SelectedConfigurationIndex));
            }
        }

        /// <summary>
        /// Gets the command that will add the currently selected configuration.
        /// </summary>
        public ICommand AddConfigurationCommand
        {
            get
            {
                // Only an image processor configuration can be added; other parameter types
                // disable the command.
                return new RelayCommand(param => (param is ImageProcessorConfiguration),
                    param =>
                    {
                        var newConfiguration = param as ImageProcessorConfiguration;
                        if (newConfiguration != null)
                        {
                            // figure out the new configuration's processor name by appending "(2)" then "(3)", etc
                            // until its name is unique.
                            newConfiguration.ProcessorName = newConfiguration.LocalizedProcessorTypeName;
                            // Numbering starts at 2, so with "Deskew" and "Deskew (2)" already
                            // present, the new name becomes "Deskew (3)". The comparison ignores
                            // case.
                            int counter = 2;
                            while (Configurations.OfType<ImageProcessorConfiguration>().Any(c =>
                                c.ProcessorName.Equals(newConfiguration.ProcessorName, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                newConfiguration.ProcessorName = string.Format("{0} ({1})",
                                    newConfiguration.LocalizedProcessorTypeName, counter);
                                counter++;
                            }

                            // Inserting document level processors at the top of the list and page level processors at the bottom.
                            if (newConfiguration.IsDocumentLevelProcessor)
                            {
                                // insert the new document processor AFTER all existing ones.
                                var lastDocProcessor = Configurations.OfType<ImageProcessorConfiguration>()
                                    .LastOrDefault(c => c.IsDocumentLevelProcessor);
                                // Document processors stay together at the top in insertion order,
                                // and page processors are appended at the end.
                                if (lastDocProcessor == null)
                                {
                                    // there are no existing document processors, so insert it at the top of the list
                                    Configurations.Insert(0, newConfiguration);
                                }
                                else
                                {
                                    // Placed directly after the last document processor, so it
                                    // stays ahead of every page processor.
                                    Configurations.Insert(Configurations.IndexOf(lastDocProcessor) + 1, newConfiguration);
                                }
                            }
                            else
                            {
                                Configurations.Add(newConfiguration);
                            }

                            // select the newly added configuration.
                            SelectedConfiguration = newConfiguration;
                        }
                    });
            }
        }

        /// <summary>
        /// Gets the command that will move the currently selected configuration up.
        /// </summary>
        public ICommand MoveConfigurationUpCommand
        {
            get
            {
                // The move uses the stored index, which the view is expected to keep in step with
                // the selected configuration.
                return new RelayCommand(param => SelectedConfiguration != null && SelectedConfigurationIndex > 0,
                param => Configurations.Move(SelectedConfigurationIndex, SelectedConfigurationIndex - 1));
            }
        }

        /// <summary>
        /// Gets the command that will move the currently selected configuration down.
        /// </summary>
        public ICommand MoveConfigurationDownCommand
        {
            get
            {
                // Count - 1 is the last valid index, so the last item cannot move down.
                return new RelayCommand(param => SelectedConfiguration != null && SelectedConfigurationIndex < Configurations.Count - 1,
                param => Configurations.Move(SelectedConfigurationIndex, SelectedConfigurationIndex + 1));
            }
        }

        /// <summary>
        /// Gets the command that will delete the currently selected configuration.
        /// </summary>
        public ICommand DeleteConfigurationCommand
        {
            get
            {
                // Removes by the stored index, not by the selected object, so the index must match
                // the selection.
                return new RelayCommand(param => (SelectedConfiguration != null),
                    param => Configurations.RemoveAt(SelectedConfigurationIndex));
            }
        }
        #endregion

        #region ImageProcessorConfigurationGroupDescription Private Class
        /// <summary>
        /// Groups rows in the view by processor level under localized headings; other item types
        /// get a null group.
        /// </summary>
        private sealed class ImageProcessorConfigurationGroupDescription : GroupDescription
        {
            public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture)
            {
                var procConfig = item as ImageProcessorConfiguration;
                if (procConfig != null)
                {
                    return procConfig.IsDocumentLevelProcessor ? Strings.GetString("STR_IMPROC_DOCUMENT_PROCESSORS") : Strings.GetString("STR_IMPROC_PAGE_PROCESSORS");
                }

                return null;
            }
        }
        #endregion
    }
}
