/*
 * Holds the logging settings edited in the console as observable properties. Each setter stores
 * the value only when it differs from the current one, then calls NotifyPropertyChanged. That
 * method raises PropertyChanged for data binding and then runs the SaveButtonEnabled callback.
 * Assigning an equal value therefore raises nothing. The owner sets SaveButtonEnabled to react to
 * any edit, and it may be left null.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class LoggingProperties : INotifyPropertyChanged
    {
        private string _eventSource;
        public string EventSource
        {
            get { return _eventSource; }
            set 
            {
                // Ordinal string comparison, so going from null to an empty string counts as a
                // change.
                if (_eventSource != value)
                {
                    _eventSource = value;
                    NotifyPropertyChanged("EventSource");
                }
            }
        }

        private bool _selfDebug;
        public bool SelfDebug
        {
            get { return _selfDebug; }
            set
            {
                if (_selfDebug != value)
                {
                    _selfDebug = value;
                    NotifyPropertyChanged("SelfDebug");
                }
            }
        }

        private int _truncateLogValues;
        public int TruncateLogValues
        {
            get { return _truncateLogValues; }
            set
            {
                if (_truncateLogValues != value)
                {
                    _truncateLogValues = value;
                    NotifyPropertyChanged("TruncateLogValues");
                }
            }
        }

        private bool _writeFile;
        public bool WriteFile
        {
            get { return _writeFile; }
            set 
            {
                if (_writeFile !=  value)
                {
                    _writeFile = value;
                    NotifyPropertyChanged("WriteFile");
                }
            }
        }

        private string _eventLogLocation;
        public string EventLogLocation
        {
            get { return _eventLogLocation; }
            set 
            {
                if (_eventLogLocation != value)
                {
                    _eventLogLocation = value;
                    NotifyPropertyChanged("EventLogLocation");
                }
            }
        }

        private int _maxFileSize;
        /// <summary>
        /// The name passed to NotifyPropertyChanged matches this property's name rather than its
        /// field's, since binding listeners look properties up by that string.
        /// </summary>
        public int MaxFilesSize
        {
            get { return _maxFileSize; }
            set
            {
                if (_maxFileSize != value)
                {
                    _maxFileSize = value;
                    NotifyPropertyChanged("MaxFilesSize");
                }
            }
        }

        private int _maxFiles;
        public int MaxFile
        {
            get { return _maxFiles; }
            set
            {
                if (_maxFiles != value)
                {
                    _maxFiles = value;
                    NotifyPropertyChanged("MaxFile");
                }
            }
        }

        private int _minimumChecks;
        public int MinimumChecks
        {
            get { return _minimumChecks; }
            set 
            {
                if (_minimumChecks != value)
                {
                    _minimumChecks = value;
                    NotifyPropertyChanged("MinimumChecks");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise a change for any name and trigger SaveButtonEnabled
        /// without changing a value; the binding event fires before the callback.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            SaveButtonEnabled?.Invoke();
        }

        /// <summary>
        /// Runs after every property change; it and PropertyChanged are both null-checked, so
        /// neither needs a handler.
        /// </summary>
        public Action SaveButtonEnabled { get; set; }
    }
}
