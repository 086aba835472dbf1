/*
 * Holds SAP destinations in a list, with lookups by name and sender ID that ignore case and an
 * exact lookup by ID. It passes inserts, updates and deletes of single destinations on to
 * DataAccess. LoadType and its wrappers ignore the list's own contents: they fetch every
 * destination from the database through a DataAccess created with the instance, and return those
 * of one type in a new list. Dispose only clears the list, and Dirty is a plain flag that nothing
 * in this class reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class SAPDestinationList : IDisposable
    {
        /// <summary>
        /// Read once, when the type is first used, so a later change to the dmsDataSource setting
        /// does not reach it.
        /// </summary>
        private static readonly string _dataSourceName = ConfigurationManager.AppSettings["dmsDataSource"];
        /// <summary>
        /// GetSAPDestinationList and _sapDestinationList return this same list, so edits made
        /// through any of them are shared.
        /// </summary>
        public List<SAPDestination> sapDestinationList;
        private bool _disposed = false;
        private bool _dirty = true;
        private readonly DataAccess _dataAccess = new DataAccess(_dataSourceName);

        public SAPDestinationList()
        {
            sapDestinationList = new List<SAPDestination>();
        }

        public List<SAPDestination> GetSAPDestinationList()
        {
            return sapDestinationList;
        }

        public void Add(SAPDestination item)
        {
            sapDestinationList.Add(item);
        }

        public int Count
        {
            get
            {
                return sapDestinationList.Count;
            }
        }

        public void Clear()
        {
            sapDestinationList.Clear();
        }

        public SAPDestination Find(string key)
        {
            foreach (SAPDestination item in sapDestinationList)
            {
                if (item.Name.ToUpper().Equals(key.ToUpper()))
                {
                    return item;
                }
            }

            return null;
        }

        public SAPDestination Find(long key)
        {
            foreach (SAPDestination item in sapDestinationList)
            {
                if (item.ID == key)
                {
                    return item;
                }
            }

            return null;
        }

        // Find SAPDestination based on Sender ID
        // Error handling if name provided doesn't exist
        public SAPDestination FindBySenderID(string name)
        {
            SAPDestination retItem = null;

            foreach (SAPDestination item in this.GetSAPDestinationList())
            {
                // Unlike Find, a missing sender ID throws instead of returning null. The
                // comparison ignores case.
                if (item.SenderID.ToUpper().CompareTo(name.ToUpper()) == 0)
                {
                    retItem = item;
                    break;
                }
            }

            if (retItem == null)
            {
                throw new Exception("SendID does not exist. Please check your configuration to verify that sender ID '" + name + "' exists within your system.");
            }

            return retItem;
        }

        public bool Dirty
        {
            get
            {
                return _dirty;
            }
            set
            {
                _dirty = value;
            }
        }

        public List<SAPDestination> _sapDestinationList
        {
            get
            {
                return sapDestinationList;
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears the list, and only on the first call with disposing true; the destinations
        /// in the list are not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.Clear();
                }
                this._disposed = true;
            }
        }
        #endregion

        public void Insert(SAPDestination dest)
        {
            // Insert, Update and Delete each open a new DataAccess instead of using the one the
            // instance holds.
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            da.StoreDestination(dest);
        }

        public void Update(SAPDestination dest)
        {
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            // NOTE: We're cheating here.  If the ID is 0 it indicates that we're using an override which
            // is really a barcode config.
            if (dest.ID == 0 )
            {
                // RepositoryInfo.Destination builds its fallback destination from the barcode
                // configuration with ID 0. Saving such a destination therefore writes back to the
                // barcode settings.
                BarCodeConfigInfo barCode = new BarCodeConfigInfo(dest);
                da.UpdateBarCodeInfo(barCode);
            }
            else
            {
                dest.DataObject.IsNew = false;
                da.UpdateDestination(dest);
            }
        }

        public bool Delete(SAPDestination dest)
        {
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            return da.DeleteDestination(dest);
        }

		/// <summary>
		/// Loads all SAP destinations which are direct RFC connections.
		/// </summary>
		public ICollection LoadAll()
		{
			// Filtering is by enum value, so Direct also covers destinations stored as
			// RFCApplication_Server, since both are 0.
			return this.LoadType(SAPDestination.DestinationType.Direct);
		}

		/// <summary>
		/// Loads all SAP destinations which are connections via HTTP\SOAP
		/// (Web Connector)
		/// </summary>
		public ICollection LoadAllHTTP()
		{
			return this.LoadType(SAPDestination.DestinationType.HTTP);
		}

		/// <summary>
		/// Loads all SAP destinations which are Load Balanced RFC connections.
		/// </summary>
		public ICollection LoadAllLoadBalanceDestination()
		{
			// Load_Balanced is 1, so it also matches LoadBalanced and RFCMessage_Server, but not
			// LoadBalance, which is 4.
			return this.LoadType(SAPDestination.DestinationType.Load_Balanced);
		}

		/// <summary>
		/// Loads all SAP destinations of the specified type.
		/// </summary>
		/// <param name="type"> <see cref="SAPDestination.DestinationType"/></param>
		public List<SAPDestination> LoadType(SAPDestination.DestinationType type)
		{
			SAPDestinationList result = null;
			SAPDestinationList temp = null;


			try
			{
				temp = new SAPDestinationList();

                // Every call reads all destinations from the database again and keeps only those
                // whose Type equals the requested value.
                foreach (SAPDestination dest in _dataAccess.GetDestinations().GetSAPDestinationList())
				{
					if (dest.Type == type)
					{
						temp.Add(dest);
					}
				}

                result = temp;
 				// Setting temp to null after handing it to result stops the finally block from
 				// disposing the list being returned. If the loop throws, temp is still set, so it
 				// is cleared before the exception propagates.
 				temp = null;
			}
			finally
			{
				if (temp != null) temp.Dispose();
			}

			return result.GetSAPDestinationList();
		}

    }
}
