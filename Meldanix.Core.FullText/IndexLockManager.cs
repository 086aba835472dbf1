using System;
using Meldanix.Common;
using Meldanix.Logging;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Since all processes could potentially be adding/updating/compressing indexes, this class
	/// helps handle the locking mechanism that all processes have to use before modifying the 
	/// full text indexes
	/// </summary>
	public class IndexLockManager : IDisposable
	{
		private string _path;
		private bool _useWaitDialog;
		private Form _parent;
		private FileStream _file;
		private bool _isDisposed;

		public IndexLockManager(string path, Form parent, bool useWaitDialog)
		{
			_parent = parent;
			_useWaitDialog = useWaitDialog;
			// Every process uses the same file name in the catalog directory, so they all contend
			// for one file.
			_path = path + "\\dranerel.lock";
		}

		/// <summary>
		/// Without a parent form the wait dialog is never shown.
		/// </summary>
		public IndexLockManager(string path)
		{
			_useWaitDialog = false;
			_path = path + "\\dranerel.lock";					
		}

		#region IDisposable Members

		/// <summary>
		/// Closing the file releases the lock, so the lock is held until Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					if (_file != null)
					{
						_file.Close();
						_file.Dispose();
					}
				}

				_isDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Unexpected Error, Error Message
		
		/// <summary>
		/// Set to true if an unexpected error has occurred when trying to acquire
		/// a lock.
		/// </summary>
		public bool UnexpectedError
		{
			get;
			set;
		}

		/// <summary>
		/// If UnexpectedError is set to true, then this property will have the
		/// reason for the error failure
		/// </summary>
		public string ErrorMessage
		{
			get;
			set;
		}

		#endregion

		#region Lock

		/// <summary>
		/// Attempts to acquire exclusive read/write access to the dranerel.lock file for the 
		/// particular index being modified.  If it returns false, then it could not acquire
		/// exclusive access to the index.  This method will either wait a specified number of 
		/// second before it checks or will repeatly check until the lock is acquired.
		/// 
		/// </summary>
		/// <param name="secondsTimeout">If this value is set to 0, then it will time out
		/// if access is denied to the index on the first attempt.  If this value is set to -1, then it
		/// will repeatly check until the lock is acquired or the wait is cancelled.
		/// It will also update the wait dialog form if the useWaitDialog parameter is set to true when
		/// the class was created.
		/// 
		/// If the value is set to any other value, then it will repeatly try to acquire a lock until that 
		/// number of seconds is exceeded.</param>
		/// <returns></returns>
		public bool Lock(long secondsTimeout)
		{
			// The retry count is only an upper bound. The elapsed-time check below ends the wait,
			// e.g. 10 seconds allows 50 tries but stops after about 10 seconds of half-second
			// sleeps. Negative values other than -1 make no attempt and return false.
			var retryCount = secondsTimeout * 5; //set it up so we check every half second
			WaitForLockForm lockForm = null;
			var waitSeconds = secondsTimeout;
			var prevSeconds = 0L;

			if (secondsTimeout == 0)
			{
				retryCount = 1;
			}
			else if (secondsTimeout == -1)
			{
				//wait indefinitely
				retryCount = Int64.MaxValue;
				// Both are set to the maximum so remaining time stays positive when elapsed
				// seconds are subtracted.
				waitSeconds = Int64.MaxValue;
				secondsTimeout = waitSeconds;
			}

			var startTime = DateTime.Now;

			var lockAcquired = false;

			while (!lockAcquired && retryCount > 0)
			{
				retryCount--;
				try
				{
					// Opening for write with the default FileShare.None is the lock. While another
					// process holds the file open, this throws IOException, which counts as busy
					// and is retried.
					_file = File.Open(_path, FileMode.OpenOrCreate, FileAccess.Write);

					lockAcquired = true;
				}
				catch (IOException)
				{
					if (retryCount > 0)
					{

						TimeSpan span = DateTime.Now - startTime;
						Int64 waitTime = (Int64)span.TotalSeconds;
						// Remaining whole seconds, e.g. a 30 second timeout with 12 seconds
						// elapsed gives 18.
						waitSeconds = secondsTimeout - waitTime;
						
						if (waitSeconds <= 0)
						{
							ErrorMessage = "Timeout while waiting to acquire lock";
							break;
						}

						if (_useWaitDialog && lockForm == null)
						{
							lockForm = new WaitForLockForm();
							lockForm.Show(_parent);
							MessagePump.PumpMessages();
						}

						if (lockForm != null)
						{
							// The dialog is redrawn only when the whole-second value changes.
							if (waitSeconds != prevSeconds)
							{
								prevSeconds = waitSeconds;
								lockForm.UpdateMessage(waitSeconds);
								MessagePump.PumpMessages();
							}

							// Cancelling ends the wait and returns false without setting
							// UnexpectedError.
							if (lockForm.CancelPressed)
							{
								break;
							}
						}

						//lets not keep accessing the network all the time, so sleep a bit
						Thread.Sleep(500);
					}
				}
				catch (Exception e)
				{
					// Any failure other than IOException, such as access being denied, returns at
					// once without retrying.
					UnexpectedError = true;
					ErrorMessage = e.Message;
					return false;
				}
			}

			if (lockForm != null)
			{
				lockForm.Close();
				lockForm.Dispose();
			}

			return lockAcquired;
		}



		#endregion

	}
}
