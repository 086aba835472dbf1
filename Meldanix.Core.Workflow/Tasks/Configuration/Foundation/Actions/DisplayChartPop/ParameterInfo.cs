/*
 * Describes one chart-pop parameter: a fixed name, plus a mapping type and a value that change
 * only together through Update. Edits are announced through the Changed event, which Config turns
 * into its own "Parameters" notification.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    public class ParameterInfo : INotifyPropertyChanged
    {
        public ParameterInfo(String name, MappingType mappingType, String value)
        {
            this._name = name;
            this._mappingType = mappingType;
            this._value = value;
        }

        public String Name
        {
            get { return this._name; }
        }
        private String _name;

        public MappingType MappingType
        {
            get { return this._mappingType; }
        }
        private MappingType _mappingType;

        public String Value
        {
            get { return this._value; }
        }
        private String _value;

        /// <summary>
        /// Raises Changed once, and only when either field differs; re-applying the same type and
        /// value is silent. PropertyChanged is not raised here.
        /// </summary>
        public void Update(MappingType mappingType, String value)
        {
            if (this._mappingType != mappingType || this._value != value)
            {
                this._mappingType = mappingType;
                this._value = value;

                this.OnChanged();
            }
        }

        #region Events
        public event EventHandler Changed;
        protected void OnChanged()
        {
            if (this.Changed != null)
                this.Changed(this, EventArgs.Empty);
        }

        // Basic implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
