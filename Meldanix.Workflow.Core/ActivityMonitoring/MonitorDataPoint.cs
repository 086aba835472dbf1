using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.ActivityMonitoring
{
    /// <summary>
    /// Class that defines a common activity monitor data point.
    /// </summary>
    public class MonitorDataPoint
    {
        private string _label;
        private decimal _value;
        private string _formattedvalue;

        /// <summary>
        /// Default constructor for MonitorDataPoint class.
        /// </summary>
        public MonitorDataPoint() { }


        /// <summary>
        /// Constructor for MonitorDataPoint class.
        /// </summary>
        /// <param name="label">The data point label</param>
        /// <param name="value">The data point value</param>
        public MonitorDataPoint(string label, decimal value)
        {
            // Both arguments are accepted as given; a null label is allowed.
            Guard.DoNotVerify(label);
            Guard.DoNotVerify(value);

            // FormattedValue is not set here and stays null until assigned.
            _label = label;
            _value = value;
        }

        /// <summary>
        /// Gets or sets the Label for the data point.
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the data point.
        /// </summary>
        public decimal Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets the formatted value for the data point.
        /// </summary>
        public string FormattedValue
        {
            get
            {
                return _formattedvalue;
            }
            set
            {
                _formattedvalue = value;
            }
        }
    }
}
