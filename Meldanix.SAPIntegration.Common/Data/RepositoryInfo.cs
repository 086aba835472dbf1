using System;
using System.Configuration;
using System.Security;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Wraps a saprepository row. Disposing it disposes only the cached destination.
    /// </summary>
    public class RepositoryInfo : IDisposable
    {
        /// <summary>
        /// This enumeration holds all of the various flags that a repository can have.  These flags determine
        /// specific behaviors about the repository.
        /// </summary>
        [Flags]
        public enum RepositoryFlags
        {
            /// <summary>
            /// This repository represents an back-end repository in SAP that is "online".  I.e., we may open a 
            /// document from here.
            /// </summary>
            Online = 0,
        }

        private saprepository dataObject;

        public RepositoryInfo()
        {
            this.dataObject = new saprepository();
        }

        public RepositoryInfo(saprepository dataObject)
        {
            this.dataObject = dataObject;
        }

        private SAPDestination _destination;
        /// <summary>
        /// Loaded on first use and cached; assigning null makes the next read load it again.
        /// </summary>
        public SAPDestination Destination
        {
            get
            {
                if (_destination != null)
                {
                    return _destination;
                }

                var da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                var sapDestinationList = da.GetDestinations();
                // When no stored destination has this ID, for example -1 for an unassigned one,
                // the barcode settings are used instead.
                _destination = sapDestinationList.Find(DestinationID);

                if (_destination == null) 
                {
                    var barCode = da.BarCodeConfigInfo;
                    _destination = new SAPDestination();
                    _destination.Name = barCode["destination"];
                    _destination.Client = barCode["client"];
                    _destination.User = barCode["user"];
                    // The barcode password is passed to this destination as plain text and
                    // encrypted through the DecryptedPassword setter.
                    _destination.DecryptedPassword = ALUtils.ConvertToSecureString(barCode["password"]);
                    _destination.Language = barCode["language"];
                    _destination.HostName = barCode["hostname"];
                    _destination.System = barCode["system"];
                    _destination.GatewayHost = barCode["gatewayHost"];
                    _destination.GatewayService = barCode["gatewayService"];
                    // ID 0 marks a destination built from barcode settings;
                    // SAPDestinationList.Update relies on this to save it back as barcode
                    // configuration.
                    _destination.ID = 0;
                }

                return _destination;
            }
            set
            {
                _destination = value;
            }
        }

        public long ID
        {
            get { return dataObject.repositorynum; }
            set { dataObject.repositorynum = value; }
        }

        public string Name
        {
            get { return dataObject.saprepositoryname; }
            set { dataObject.saprepositoryname = value; }
        }

        public string DocumentClass
        {
            get { return dataObject.docclass; }
            set { dataObject.docclass = value; }
        }

        public long DocumentTypeId
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets or sets the id of the destination used to communictate with SAP
        /// or "-1" if this repository does not have an assigned destination.
        /// </summary>
        public long DestinationID
        {
            get { return dataObject.destinationnum; }
            set { dataObject.destinationnum = value; }
        }

        /// <summary>
        /// Gets or sets the flags for this repository.
        /// </summary>
        public RepositoryFlags Flags
        {
            get { return (RepositoryFlags) dataObject.flags; }
            set { dataObject.flags = Convert.ToInt64(value); }
        }

        // This is a expansive description of the repository.
        public string Description
        {
            get { return dataObject.repositorydescr; }
            set { dataObject.repositorydescr = value; }
        }

        public saprepository DataObject
        {
            get { return dataObject; }
            set { this.dataObject = value; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the destination even if it was assigned from outside, so a destination shared
        /// with another object becomes unusable there.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_destination != null)
            {
                _destination.Dispose();
                _destination = null;
            }
        }

        #endregion
    }
}
