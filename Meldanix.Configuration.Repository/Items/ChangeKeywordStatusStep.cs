namespace Meldanix.Configuration.Repository.Items
{
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;

    using Meldanix.Common;

    /// <summary>
    /// Represents a Change Keyword status step from a configuration file. 
    /// </summary>
    public class ChangeKeywordStatusStep : StatusStep
    {
        /// <summary>
        /// Represents a keyword change step whose rules live in a single
        /// KeywordProcessorConfiguration in the settings.
        /// </summary>
        private KeywordProcess _selectedKeywordProcess;
        private bool _isDirty;

        /// <summary>
        /// Instantiate a Change Keyword status step.
        /// </summary>
        /// <param name="baseStep">A status step containing the Change Keyword configuration.</param>
        public ChangeKeywordStatusStep(StatusStep baseStep) : base(baseStep)
        {
            // Automate follows whether the base step's action is manual, and the checkbox is
            // hidden.
            IsAutomateSet = !baseStep.IsActionManual();
            IsAutomateVisible = false;
        }
        /// <summary>
        /// The getter has a side effect: if no keyword processor configuration exists, reading it
        /// adds an empty one to the settings.
        /// </summary>
        public KeywordProcessorConfiguration KeywordProcessorConfig
        {
            [DebuggerStepThrough]
            get
            {
                KeywordProcessorConfiguration returnValue = Settings.Configurations.FirstOrDefault(match => match is KeywordProcessorConfiguration) as KeywordProcessorConfiguration;
                if (returnValue == null)
                {
                    returnValue = new KeywordProcessorConfiguration();
                    Settings.Configurations.Add(returnValue);
                }

                return returnValue;
            }
        }
        public ObservableCollection<KeywordProcess> KeywordProcesses
        {
            [DebuggerStepThrough]
            get { return KeywordProcessorConfig?.KeywordProcesses; }
            [DebuggerStepThrough]
            set
            {
                // Assigning null is ignored, which keeps the configuration's list in place.
                if (value != null)
                {
                    KeywordProcessorConfig.KeywordProcesses = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the selected keyword process.
        /// </summary>
        public KeywordProcess SelectedKeywordProcess
        {
            get
            {
                return _selectedKeywordProcess;
            }
            set
            {
                _selectedKeywordProcess = value;
                // Changing the selection raises a property change but does not mark the step
                // dirty.
                OnPropertyChanged("SelectedKeywordProcess");
            }
        }

        /// <summary>
        /// Determines whether any of the settings have been changed.
        /// </summary>
        public bool IsDirty
        {
            [DebuggerStepThrough]
            get
            {
                return _isDirty;
            }
            [DebuggerStepThrough]
            set
            {
                // Setting the same value again is passed on to SetDataObjectProperty, which
                // handles the comparison and notification.
                SetDataObjectProperty<bool>(IsDirty, value, v => _isDirty = v, nameof(IsDirty));
            }
        }
    }
}
