/*
 * Wraps one timerwindow data object for editing. It reads the columns as typed values, writes back
 * only when a value actually changes, and then raises PropertyChanged with the property name. It
 * has no repository command or save logic; WVTimer collects these wrappers and adds each one's
 * data object to its own item data at serialize time. Clone copies the data object so a window
 * list can be taken over without sharing rows with the caller.
 */
using System;
using System.ComponentModel;

using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>Represents a timer window in a client repository.</summary>
    public class WVTimerWindow : INotifyPropertyChanged
    {
        #region public

        /// <summary>
        /// Clone passes this same repository to the copy.
        /// </summary>
        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        #endregion public

        #region protected & private

        #region database fields

        public WVTimerDaysOfWeek DaysOfWeek
        {
            get
            {
                return (WVTimerDaysOfWeek)dataObject.dayofweek;
            }
            set
            {
                // The enum is cast to int for the comparison, so assigning the current value
                // raises no event.
                if (dataObject.dayofweek != (int)value)
                {
                    dataObject.dayofweek = (long)value;
                    OnPropertyChanged(nameof(DaysOfWeek));
                }
            }
        }

        /// <summary>
        /// Uses the same hours*100+minutes packing as WVTimer.CertainTime: 8:30 is stored as 830,
        /// and seconds are dropped on write.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                int startHours = (int)(dataObject.startminutes / 100);
                int startMinutes = (int)(dataObject.startminutes % 100);
                return new DateTime(1, 1, 1, startHours, startMinutes, 0);
            }
            set
            {
                long time = value.Hour * 100;
                time += value.Minute;
                // The comparison is on the packed value, so setting 8:30:45 when 830 is stored
                // changes nothing and raises no event.
                if (dataObject.startminutes != time)
                {
                    dataObject.startminutes = time;
                    OnPropertyChanged(nameof(StartTime));
                }
            }
        }

        /// <summary>
        /// Same packing over endminutes. Nothing here checks that the end comes after the start.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                int endHours = (int)(dataObject.endminutes / 100);
                int endMinutes = (int)(dataObject.endminutes % 100);
                return new DateTime(1, 1, 1, endHours, endMinutes, 0);
            }
            set
            {
                long time = value.Hour * 100;
                time += value.Minute;
                if (dataObject.endminutes != time)
                {
                    dataObject.endminutes = time;
                    OnPropertyChanged(nameof(EndTime));
                }
            }
        }

        public long CertainTimeDay
        {
            get { return dataObject.timerday; }
            set
            {
                if (dataObject.timerday != value)
                {
                    dataObject.timerday = value;
                    OnPropertyChanged(nameof(CertainTimeDay));
                }
            }
        }

        public WVTimerMonth CertainTimeMonth
        {
            get { return (WVTimerMonth)dataObject.timermonth; }
            set
            {
                if (dataObject.timermonth != (int)value)
                {
                    dataObject.timermonth = (long)value;
                    OnPropertyChanged(nameof(CertainTimeMonth));
                }
            }
        }

        public long CertainTimeYear
        {
            get { return dataObject.timeryear; }
            set
            {
                if (dataObject.timeryear != value)
                {
                    dataObject.timeryear = value;
                    OnPropertyChanged(nameof(CertainTimeYear));
                }
            }
        }

        public WVTimerAdjustmentType AdjustmentType
        {
            get { return (WVTimerAdjustmentType)dataObject.timeradjustment; }
            set
            {
                if (dataObject.timeradjustment != (int)value)
                {
                    dataObject.timeradjustment = (long)value;
                    OnPropertyChanged(nameof(AdjustmentType));
                }
            }
        }

        #endregion database fields

        #region methods

        /// <summary>
        /// The copy gets the data object's Clone result in a fresh wrapper with no event
        /// subscribers.
        /// </summary>
        public WVTimerWindow Clone()
        {
            timerwindow dbObject = (timerwindow)_dataObject.Clone();
            return new WVTimerWindow(_repository, dbObject);
        }

        #endregion methods

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Implementation

        #region private

        #region constructors

        /// <summary>
        /// Keeps the given data object by reference; the property setters write straight into it.
        /// </summary>
        public WVTimerWindow(Repository repository, timerwindow dbObject)
        {
            _repository = repository;
            _dataObject = dbObject;
        }

        #endregion constructors

        #region fields

        /// <summary>
        /// Internal so WVTimer can add this exact object to its item data during serialization.
        /// </summary>
        internal timerwindow dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        #endregion fields

        #region vars

        private Repository _repository;
        private timerwindow _dataObject;

        #endregion vars

        #endregion private

        #endregion protected & private
    }
}
