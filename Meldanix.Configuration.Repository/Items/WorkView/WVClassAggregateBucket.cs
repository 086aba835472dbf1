/*
 * Wraps one rmclasstrigbucket data row, keeping a reference to it rather than a copy, and exposes
 * its sequence, test value, target address and test operator as properties. Each setter writes
 * straight through to the row and raises PropertyChanged only when the new value differs from the
 * stored one, so a bound view sees real changes only.
 */
using System;
using System.ComponentModel;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView
{
    public class WVClassAggregateBucket : INotifyPropertyChanged
    {
        private rmclasstrigbucket _dataObject;
        private Repository _repository;

        public WVClassAggregateBucket(Repository repository, rmclasstrigbucket dataObject)
        {
            Guard.VerifyArgumentNotNull(repository, "repository");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");

            _dataObject = dataObject;
            _repository = repository;
        }

        public long SequenceID
        {
            get { return _dataObject.sequenceid; }
            set
            {
                if (_dataObject.sequenceid != value)
                {
                    _dataObject.sequenceid = value;
                    OnPropertyChanged("SequenceID");
                }
            }
        }

        public string TestValue
        {
            get { return _dataObject.testvalue; }
            set
            {
                // The check uses current-culture comparison, so a value that compares equal under
                // the current culture leaves the row untouched and raises no event. TargetAddress
                // follows the same rule.
                if (!string.Equals(_dataObject.testvalue, value, StringComparison.CurrentCulture))
                {
                    _dataObject.testvalue = value;
                    OnPropertyChanged("TestValue");
                }
            }
        }

        public string TargetAddress
        {
            get { return _dataObject.targetaddress; }
            set
            {
                if (!string.Equals(_dataObject.targetaddress, value, StringComparison.CurrentCulture))
                {
                    _dataObject.targetaddress = value;
                    OnPropertyChanged("TargetAddress");
                }
            }
        }

        public wvOperator TestOperator
        {
            // The row keeps the operator as a long, which is cast to wvOperator here. A stored
            // number with no named member still comes back as that numeric enum value.
            get { return (wvOperator)_dataObject.testoperator; }
            set
            {
                // Both sides are cast to int for the comparison, and the enum is widened back to
                // long when it is written to the row.
                if ((int)_dataObject.testoperator != (int)value)
                {
                    _dataObject.testoperator = (long)value;
                    OnPropertyChanged("TestOperator");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Nothing is raised when no handler is attached. The sender is this wrapper, not the
        /// underlying data row.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
