/*
 * Shared base for license meters that report usage on a timer. The constructor records the data
 * source, customer number, install type and entry type, and looks up the workstation. On live
 * installs it reads the phone-home interval in minutes from app settings and starts a timer. Each
 * callback stops the timer, runs the subclass's phoneHome, and restarts it after success or, after
 * a failure, only while the stored shutoff time is still ahead; otherwise the timer stays stopped.
 * Dispose releases the timer.
 */
using System;

using System.Web;
using System.Configuration;
using System.Threading;

using Meldanix.Core.Data;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.License
{
    public abstract class LicenseMeterBase : IDisposable
    {
        #region Local Variables and Properties

        private const string GCS_PHONEHOME_INTERVAL_SETTING = "GCSPhoneHomeIntervalInMinutes";
        private static readonly int MILLISECONDS_PER_MINUTE = 60 * 1000;
        /// <summary>
        /// 30 * 24 * 60 = 43,200 minutes; a larger configured interval throws.
        /// </summary>
        private static readonly double MAX_ALLOWED_PHONEHOME_INTERVAL = 30 * 24 * 60; // in minutes for 30 days
        /// <summary>
        /// 5,000 ms before the first callback.
        /// </summary>
        private static readonly int INITIAL_DELAY_FOR_PHONEHOME = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;
        /// <summary>
        /// Stays 0 unless a positive setting is read, and 0 means no timer is created.
        /// </summary>
        private int _timerInterval;

        /// <summary>
        /// Timer used for periodically sending tick data.
        /// </summary>
        private Timer _phoneHomeTimer;
        private bool _isDisposed = false;

        public bool IsTicking { get; protected set; }

        public string DataSourceName { get; private set; }

        protected SystemType Installtype { get; private set; }
        string _customerNumber = string.Empty;
        string _installId = string.Empty;
        protected string CustomerID
        {
            get { return _customerNumber; }
        }

        protected string InstallID
        {
            get { return _installId; }
        }

        protected long WorkStationID { get; private set; }

        /// <summary>
        /// Starts Approved; subclasses set it to Denied when a report is refused.
        /// </summary>
        protected ApprovalStatus _currentStatus = ApprovalStatus.Approved;

        protected LicenseEntryType LicenseEntry { get; private set; }

        #endregion

        #region Local Methods

        /// <summary>
        /// The timer starts here, before the derived constructor body runs, and its first callback
        /// comes five seconds later.
        /// </summary>
        internal LicenseMeterBase(string datasourceName, string customerNumber, SystemType installtype, LicenseEntryType licType)
            : base()
        {
            _customerNumber = customerNumber;

            DataSourceName = datasourceName;
            Installtype = installtype;
            LicenseEntry = licType;
            // This virtual call runs before the derived constructor body, so an override must not
            // depend on state that body sets.
            WorkStationID = getWorkStationId();

            if (isPhoneHomeRequired())
            {
                // initialize Phone Home concept (enables phone home)
                initializePhoneHome();
            }
        }

        protected abstract void phoneHome();
        
        /// <summary>
        /// This method just returns the Web Workstation Num. But can be overridden in the child
        /// classes for addition functionality.
        /// </summary>
        /// <returns></returns>
        protected virtual long getWorkStationId()
        {
            IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);
            return da.GetWorkstationIDWithHttpContext(Environment.MachineName);
        }

        private void initializePhoneHome()
        {
            // With the setting missing or empty, _timerInterval stays 0 and no timer is started.
            if (!String.IsNullOrEmpty(ConfigurationManager.AppSettings[GCS_PHONEHOME_INTERVAL_SETTING]))
            {
                try
                {
                    // A setting of 15 becomes 15 * 60,000 = 900,000 ms.
                    int interval = Convert.ToInt32(ConfigurationManager.AppSettings[GCS_PHONEHOME_INTERVAL_SETTING]);
                    // The ApplicationException is not caught by the FormatException handler, so it
                    // escapes the constructor.
                    if (interval > MAX_ALLOWED_PHONEHOME_INTERVAL) throw new ApplicationException("The phone home time interval is higher than the maximum allowed limit.");

                    // Zero or negative values only write a trace; no timer is started.
                    if (interval > 0)
                    {
                        _timerInterval = interval*MILLISECONDS_PER_MINUTE;
                    }
                    else
                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Unable to start phone home timer service due to invalid timer interval");

                }
                catch (FormatException)
                {
                    // Non-numeric text is reported to the error viewer and rethrown, so meter
                    // construction fails.
                    ErrorViewerWriter.Write(0,
                        "Please enter a valid phone home interval.", LogLevel.Error);
                    throw;
                }
            }
            
            if (_timerInterval > 0) 
            { 
                // Starts as periodic, but each callback reschedules it as a single shot, so the
                // next run is scheduled only after the current one ends.
                _phoneHomeTimer = new Timer(phoneHomeUsage, null, INITIAL_DELAY_FOR_PHONEHOME, _timerInterval);
                Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Starting phone home timer service.");
            }
        }

        /// <summary>
        /// Only Live installs phone home; subclasses can override this rule.
        /// </summary>
        protected virtual bool isPhoneHomeRequired()
        {
            bool toReturn = false;

            if (Installtype == SystemType.Live)
            {
                toReturn = true;
            }

            return toReturn;
        }
        
        private void phoneHomeUsage(object sender)
        {
            stopTimer();
            bool shouldStartTimer = false;

            try
            {
                phoneHome();
                shouldStartTimer = true;
            }
            catch (Exception ex)
            {
                // Every exception from phoneHome lands here, including GCS failures and invalid
                // responses.
                System.Diagnostics.Trace.WriteLine("Appserver failed to connect to GCS server. " + ex.Message);

                IEISGatewayDataAccess da = EISGatewayDataAccessRegistry.Instance.GetService().Create(DataSourceName);
                var shutoffTime = da.GetShutoffTimeInfo(LicenseEntry);

                // After a failure the timer restarts only while the stored shutoff time is later
                // than the data source's current time; once that time has passed, nothing here
                // restarts it.
                if (shutoffTime.shutofftime > DataSource.GetDataSourceTime(DataSourceName))
                {
                    shouldStartTimer = true;
                }
            }
            finally
            {
                if (shouldStartTimer)
                {
                    startTimer();
                }
            }
        }

        private void startTimer()
        {
            // Fires once after _timerInterval ms; that callback schedules the next one.
            _phoneHomeTimer.Change(_timerInterval, Timeout.Infinite);
        }

        private void stopTimer()
        {
            _phoneHomeTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _isDisposed makes repeated calls do nothing, and the null check covers meters that never
        /// created a timer.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _phoneHomeTimer?.Dispose();
                }

                _isDisposed = true;
            }
        }

        #endregion
        
    }
}
