using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Select = Meldanix.Data.StaticQuery.Select;
using Meldanix.SAPIntegration.Common;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Core.Security.CryptoFactory;
using System.Configuration;
using Meldanix.Data.DynamicQuery;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Provides a base class for data access.
	/// </summary>
	public class DataAccess
	{
		#region Private Members and Constructors

        private static SAPConfigInfo _configInfo = new SAPConfigInfo();
        private static BarCodeConfigInfo _barcodeconfigInfo = new BarCodeConfigInfo();

		private readonly string _dataSourceName;
		/// <summary>
		/// The database context.
		/// </summary>
		protected readonly DatabaseContext _dbContext;

        private static readonly RepositoryInfoList _repositories = new RepositoryInfoList();
        private static readonly SAPDestinationList _destinations = new SAPDestinationList();

        /// <summary>
        /// Initializes a new instance of the DataAccess class for the specified session.
        /// </summary>
        /// <param name="session">The current user session.</param>
        public DataAccess(Meldanix.Core.Session session)
        {
            _dataSourceName = session.DataSourceName;
            _dbContext = new DatabaseContext(_dataSourceName);
        }

        /// <summary>
        /// Initializes a new instance of the DataAccess class for the specified data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public DataAccess(String dataSourceName)
        {
            _dataSourceName = dataSourceName;
            _dbContext = new DatabaseContext(dataSourceName);
        }

		#endregion

		#region Configuration Info
        
        /// <summary>
        /// Returns the SAP configuration information.
        /// </summary>
		public static SAPConfigInfo ConfigInfo
		{
            get
            {
                // The count is checked without the lock and again inside it, so only the first
                // caller runs the load. LoadConfigurationInfo fills the static
                // _configInfo directly rather than returning a new list.
                if (_configInfo.Count < 1)
                {
                    lock (_configInfo)
                    {
                        if (_configInfo.Count < 1)
                        {
                            // The static getter has no session, so the data source name comes from the
                            // "dmsDataSource" app setting.
                            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                            da.LoadConfigurationInfo();
                        }
                    }
                }
                return _configInfo;
            }
		}

		/// <summary>
		/// Invalidates all database caches.
		/// </summary>
		public static void InvalidateCache()
		{
            // Setting these flags does not clear the cached data. The next access to each cache
            // reloads it. Clearing _configInfo makes its Count drop below 1, which triggers the
            // reload in ConfigInfo.
            _barcodeconfigInfo.Initialized = false; // (SAP) -The lock is not needed because Initialized is an atomic operation
			_repositories.Dirty = true;
			_destinations.Dirty = true;
            _configInfo.Clear();
		}

        public static void ClearCacheOnTerminalException(Exception ex)
        {
            // The exception type is matched by its full name as a string, so no reference to the
            // SAP connector assembly is needed. Only a communication failure at the root of the
            // exception chain clears the caches, so stale connection settings are reread on the
            // next attempt.
            if (string.Equals(ex.GetBaseException().GetType().FullName, "SAP.Middleware.Connector.RfcCommunicationException", StringComparison.InvariantCultureIgnoreCase))
                InvalidateCache();
        }

        /// <summary>
        /// Loads the configuration information from the database into the cache.
        /// </summary>
        private void LoadConfigurationInfo()
        {
            IQuery selectQuery = Select.From<sapconfig>().EndQuery;
			CryptoHelper cryptoHelper;
			CryptoProperties cpPassword;
			CryptoProperties cpPbaPassword;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
				{
					_configInfo.Add(new SAPConfigInfoItem(ado.GetDataObject<sapconfig>()));

				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in LoadConfigurationInfo Call: " + exc.Message);
				throw;
			}

			// Decryption runs after all rows are loaded because each password needs its entropy
			// and algorithm rows to be present. A missing crypto-type entry fails in
			// Convert.ToInt64.
			cryptoHelper = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.OnDemandProcessor);
			cpPassword = new CryptoProperties();
			// cpPassword carries the PBA fields and cpPbaPassword carries the PASSWORD fields.
			// Each decrypted value replaces its encrypted entry in the cache.
			cpPassword.EncryptedValue = _configInfo["PBAPASSWORD"];
			cpPassword.Entropy = _configInfo["PBAINITVECTORDATA"];
			cpPassword.AlgorithmID = Convert.ToInt64(_configInfo["PBACRYPTOTYPE"]);
			_configInfo["PBAPASSWORD"] = cryptoHelper.Decrypt(cpPassword);

			cpPbaPassword = new CryptoProperties();
			cpPbaPassword.EncryptedValue = _configInfo["PASSWORD"];
			cpPbaPassword.Entropy = _configInfo["PWINITVECTORDATA"];
			cpPbaPassword.AlgorithmID = Convert.ToInt64(_configInfo["PWCRYPTOTYPE"]);
			_configInfo["PASSWORD"] = cryptoHelper.Decrypt(cpPbaPassword);
			// DefaultProtection is cached in lower case. UpdateConfigurationInfo applies the same
			// lower-casing, so comparisons can rely on it.
			_configInfo["DefaultProtection"] = _configInfo["DefaultProtection"].ToLower();
		}
		#endregion

        #region BarCode Configuration
        /// <summary>
        /// Returns the BarCode configuration information.
        /// </summary>
        public BarCodeConfigInfo BarCodeConfigInfo
        {
            get
            {
                if (!_barcodeconfigInfo.Initialized)
                {
                    lock (_barcodeconfigInfo)
                    {
                        LoadBarCodeConfig();
                    }
                }
                return _barcodeconfigInfo;
            }
        }

        private void LoadBarCodeConfig()
        {
            // The flag is set before loading. Getters that arrive during the load skip the lock
            // and may see a partly filled list. If the load throws, the flag stays true and no
            // reload happens until InvalidateCache clears it.
            _barcodeconfigInfo = new BarCodeConfigInfo();
            _barcodeconfigInfo.Initialized = true;
            IQuery selectQuery = Select.From<sapbarcodeconfig>().EndQuery;
            try
            {
                foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
                {
                    _barcodeconfigInfo.Add(new BarCodeConfigInfoItem((DataObject)ado.GetDataObject<sapbarcodeconfig>()));
                }

	            CryptoHelper cryptoHelper;
				CryptoProperties cp;
	                cryptoHelper = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.OnDemandProcessor);
					cp = new CryptoProperties();
					cp.EncryptedValue = _barcodeconfigInfo["PASSWORD"];
					cp.Entropy = _barcodeconfigInfo["PWINITVECTORDATA"];
					cp.AlgorithmID = Convert.ToInt64(_barcodeconfigInfo["PWCRYPTOTYPE"]);
					// The cached PASSWORD entry is replaced with the decrypted text, so callers of
					// BarCodeConfigInfo read plain text, as GetDestinations expects.
					_barcodeconfigInfo["PASSWORD"] = cryptoHelper.Decrypt(cp);
				
            }
            catch (CryptoException exc)
            {
                // A CryptoException is only tolerated when the stored crypto type is 0. In that
                // case the configuration is written back through UpdateBarCodeInfo, which encrypts
                // the current Password value before storing it. Any other crypto type is logged
                // and rethrown.
                if (Convert.ToInt64(_barcodeconfigInfo["PWCRYPTOTYPE"]) == 0)
                    UpdateBarCodeInfo(_barcodeconfigInfo);
                else
                {
                    TraceLogWriter.Write(LogLevel.Information, "Exception Caught in LoadBarCodeConfig Call: " + exc.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the barcode config info.
        /// </summary>
        /// <param name="barCodeConfigInfo">The barcode configuration information.</param>
        public void UpdateBarCodeInfo(BarCodeConfigInfo barCodeConfigInfo)
        {
            lock (_barcodeconfigInfo)
            {
                // All three crypto rows use this single Encrypt result, so the stored value,
                // algorithm and entropy always belong together.
                BarCodeConfigInfoItem pwinfo = barCodeConfigInfo.Find("Password");
				CryptoProperties cpPbaPassword = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.OnDemandProcessor).Encrypt(pwinfo.Value);
                try
                {
                    foreach (BarCodeConfigInfoItem ei in barCodeConfigInfo.GetConfigInfoItemList())
                    {
                        Where.Column(sapbarcodeconfig.Columns.PROPERTY).Equals.Value.End.AddParameters(ei.Name);
                        if (ei.Name == "Password")
                        {
							BarCodeConfigInfoItem newEi = new BarCodeConfigInfoItem(ei.DataObject);
							string plainPassword = ei.Value;
							newEi.Value = cpPbaPassword.EncryptedValue;
                            _dbContext.Update<sapbarcodeconfig>(newEi.DataObject);
							ei.Value = plainPassword;
                        }
						else if (ei.Name == "PwCryptotype")
						{
							BarCodeConfigInfoItem newEi = new BarCodeConfigInfoItem(ei.DataObject);
							newEi.Value = cpPbaPassword.AlgorithmID.Value.ToString();
							_dbContext.Update<sapbarcodeconfig>(newEi.DataObject);
						}
						else if (ei.Name == "PwInitvectordata")
						{
							BarCodeConfigInfoItem newEi = new BarCodeConfigInfoItem(ei.DataObject);
							newEi.Value = cpPbaPassword.Entropy;
							_dbContext.Update<sapbarcodeconfig>(newEi.DataObject);
						}
						else
						{
							_dbContext.Update<sapbarcodeconfig>(ei.DataObject);
						}
                    }
                }
                catch (Exception exc)
                {
                    TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UpdateBarCodeInfo Call: " + exc.Message);
                    throw;
                }

                _destinations.Dirty = true;
                _repositories.Dirty = true;
                // The cache is swapped only after every row was written. If any update throws, the
                // old cached configuration stays in place. The Dirty flags make destinations,
                // which include the barcode destination, reload on next access.
                _barcodeconfigInfo = barCodeConfigInfo;
            }
        }
		
        /// <summary>
        /// Updates the config info.
        /// </summary>
        /// <param name="configInfo">The configuration information.</param>
        public void UpdateConfigurationInfo(SAPConfigInfo configInfo)
        {
            lock (_configInfo)
            {
                string passwd = configInfo.Find("password").Value;
				// Both passwords are encrypted once, before the loop. The value,
				// initialisation-vector and crypto-type rows written below then describe the same
				// encryption.
				CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(_dataSourceName, CryptoContext.OnDemandProcessor);
				CryptoProperties cp = cryptoHelper.Encrypt(passwd);
                string pbaPassword = configInfo.Find("pbaPassword").Value;
                CryptoProperties cpPbaPassword = cryptoHelper.Encrypt(pbaPassword);
                configInfo["DefaultProtection"] = configInfo["DefaultProtection"].ToLower();
                try
                {
                    foreach (SAPConfigInfoItem ei in configInfo.GetConfigInfoItemList())
                    {
                        if (ei.Name == "password")
                        {
                            // The encrypted value goes to the database through a new item wrapping
                            // the same DataObject. Afterwards ei.Value is set back to plain text,
                            // so the cache installed at the end holds decrypted passwords, as
                            // LoadConfigurationInfo leaves them.
                            SAPConfigInfoItem newEi = new SAPConfigInfoItem(ei.DataObject);
                            newEi.Value = cp.EncryptedValue;
							_dbContext.Update<sapconfig>(newEi.DataObject);
                            ei.Value = passwd;
                        }
						else if (ei.Name == "pwCryptotype")
						{
							// A crypto-type row always records the algorithm of the encryption
							// made above.
							ei.Value = cp.AlgorithmID.Value.ToString();
							_dbContext.Update<sapconfig>(ei.DataObject);
						}
						else if (ei.Name == "pwInitvectordata")
						{
							SAPConfigInfoItem newEi = new SAPConfigInfoItem(ei.DataObject);
							newEi.Value = cp.Entropy;
							_dbContext.Update<sapconfig>(newEi.DataObject);
						}
						else if (ei.Name == "pbaPassword")
						{
							SAPConfigInfoItem newEi = new SAPConfigInfoItem(ei.DataObject);
							newEi.Value = cpPbaPassword.EncryptedValue;
							_dbContext.Update<sapconfig>(newEi.DataObject);
							ei.Value = pbaPassword;
						}
						else if (ei.Name == "pbaCryptotype")
						{
							ei.Value = cpPbaPassword.AlgorithmID.Value.ToString();
							_dbContext.Update<sapconfig>(ei.DataObject);
						}
						else if (ei.Name == "pbaInitvectordata")
						{
							SAPConfigInfoItem newEi = new SAPConfigInfoItem(ei.DataObject);
							newEi.Value = cpPbaPassword.Entropy;
							_dbContext.Update<sapconfig>(newEi.DataObject);
						}
						else
						{
							// Rows with no special handling are written only when they were
							// changed.
							sapconfig doConfig = ei.DataObject;
							if (doConfig.IsDirty)
								_dbContext.Update<sapconfig>(doConfig);
						}
                    }
                }
                catch (Exception exc)
                {
                    TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UpdateConfigurationInfo Call: " + exc.Message);
                    throw;
                }

                _destinations.Dirty = true;
                _repositories.Dirty = true;
                // This runs only after every write succeeded. A failure leaves the previous cache
                // untouched, and the Dirty flags force repositories and destinations to reload
                // with the new settings.
                _configInfo = configInfo;
            }
        }
        #endregion

		#region Repositories

		/// <summary>
		/// Returns the SAP repositories.
		/// </summary>
		public RepositoryInfoList GetRepositories()
		{
			// The fast path reads the flag without locking. Dirty is cleared only after a full
			// successful load, so a failing query leaves it true and the next call retries.
			if (_repositories.Dirty == false)
			{
				return _repositories;
			}
			lock (_repositories)
			{
				// The shared list is cleared in place, so other threads holding the same instance
				// see it refill.
				_repositories.getsapRepositoryInfoList().Clear();
				IQuery selectQuery = Select.From<saprepository>().EndQuery;
				try
				{
					foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
					{
						saprepository repConfigInfo = ado.GetDataObject<saprepository>();
						_repositories.Add(new RepositoryInfo(repConfigInfo));

					}
				}
				catch (Exception exc)
				{
					TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetRepositories Call: " + exc.Message);
					throw;
				}
				_repositories.Dirty = false;
			}
			return _repositories;
		}

		/// <summary>
		/// Stores the repository.
		/// </summary>
		/// <param name="repository">repository.</param>
		public void StoreRepository(RepositoryInfo repository)
		{
			try
			{
				// do not provide keys
				_dbContext.Insert<saprepository>(repository.DataObject, false);
				_repositories.Dirty = true;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in StoreRepository Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes the repository.
		/// </summary>
		/// <param name="repository">repository.</param>
		public void DeleteRepository(RepositoryInfo repository)
		{
			try
			{
				IModifierQuery query = Delete<saprepository>.Where.Column(saprepository.Columns.REPOSITORYNUM).Equals.Value.EndQuery;
				_dbContext.Execute(query, repository.ID);
				_repositories.Dirty = true;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteRepository Call: " + exc.Message);
				throw;
			}
		}

		#endregion

        #region Destinations

        /// <summary>
        /// Updates the destination.
        /// </summary>
        /// <param name="destination">The SAP destination.</param>
        public void UpdateDestination(SAPDestination destination)
        {
            try
            {
                if (destination.DataObject.IsDirty)
                {
                    _dbContext.Update<sapdestination>(destination.DataObject);
                    _destinations.Dirty = true;
                    _repositories.Dirty = true;
                }
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UpdateDestination Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Stores the destination.
        /// </summary>
        /// <param name="destination">destination.</param>
        public void StoreDestination(SAPDestination destination)
        {
            try
            {
                // do not provide keys
                _dbContext.Insert<sapdestination>(destination.DataObject,false);
                _destinations.Dirty = true;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in StoreDestination Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Deletes destination.
        /// </summary>
        /// <param name="destination">destination.</param>
        public bool DeleteDestination(SAPDestination destination)
        {
            try
            {
                bool result = false;
                IQuery selectQuery = Select.From<saprepository>().Where.Column(saprepository.Columns.DESTINATIONNUM).Equals.Value.EndQuery;
                // A destination is deleted only when no repository refers to it. Otherwise nothing
                // is removed and false is returned. The cache is marked dirty in both cases.
                if (0 == _dbContext.ExecuteCount(selectQuery, destination.ID))
                {
                    IModifierQuery query = Delete<sapdestination>.Where.Column(sapdestination.Columns.DESTINATIONNUM).Equals.Value.EndQuery;
                    _dbContext.Execute(query, destination.ID);
                    result = true;
                }
                _destinations.Dirty = true;
                return result;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteDestination Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// get ID count 
        /// </summary>
        /// <param name="sapAuthId">sap AuthId.</param>
        public long GetAuthIdCount(string sapAuthId)
        {
            try
            {
                IQuery selectQuery = Select.From<sapcertificate>().Where.Column(sapcertificate.Columns.SAPAUTHID).Equals.Value.EndQuery;
                return _dbContext.ExecuteCount(selectQuery, sapAuthId);
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetAuthIdCount Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns SAP destinations.
        /// </summary>
        public SAPDestinationList GetDestinations()
        {
            try
            {
                // The flag is checked again inside the lock so that only the first waiting thread
                // reloads. The rest reuse its result.
                if (!_destinations.Dirty)
                {
                    return _destinations;
                }
                lock (_destinations)
                {
                    if (_destinations.Dirty)
                    {
                        _destinations.Clear();
                        IQuery selectQuery = Select.From<sapdestination>().EndQuery;
                        foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
                        {

                            _destinations.Add(new SAPDestination(ado.GetDataObject<sapdestination>()));
                        }

                        // The barcode destination comes from the barcode configuration, not the
                        // destination table. It is added with ID 0 only when a destination name is
                        // configured.
                        if (BarCodeConfigInfo["destination"].Length != 0)
                        {
                            SAPDestination dest = new SAPDestination();
                            dest.Name = BarCodeConfigInfo["destination"];
                            dest.Client = BarCodeConfigInfo["client"];
                            dest.User = BarCodeConfigInfo["user"];
							// The password read here is the decrypted value LoadBarCodeConfig
							// placed in the cache.
							dest.DecryptedPassword = ALUtils.ConvertToSecureString(BarCodeConfigInfo["password"]);
                            dest.Language = BarCodeConfigInfo["language"];
                            dest.HostName = BarCodeConfigInfo["hostname"];
                            dest.System = BarCodeConfigInfo["system"];
                            dest.GatewayHost = BarCodeConfigInfo["gatewayHost"];
                            dest.GatewayService = BarCodeConfigInfo["gatewayService"];
                            dest.SenderID = BarCodeConfigInfo["senderid"];
                            dest.LoginGroup = "";
                            dest.MessageServer = "";
                            dest.TargetSystem = "";
                            dest.ID = 0;
                            _destinations.Add(dest);
                        }
                    }
                    _destinations.Dirty = false;
                }
                return _destinations;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDestinations Call: " + exc.Message);
                throw;
            }
        }

        #endregion

        #region Documents and Components

        /// <summary>
        /// Returns a SAP document for the specified document ID.
        /// </summary>
        public SAPDocumentInfo GetDocument(String sapDocID)
        {
            SAPDocumentInfo retDocInfo = null;

            try
            {
                IQuery selectQuery = Select.From<sapdocument>().Where.Column(sapdocument.Columns.SAPDOCID).Equals.Value
                                            .And.Column(sapdocument.Columns.STATUS).NotEquals.Value.EndQuery;
                
                // First throws InvalidOperationException when no document that is not deleted
                // matches. The catch turns that into a null return.
                retDocInfo = new SAPDocumentInfo(_dbContext.Execute(selectQuery, sapDocID, SAPDocumentInfo.DocStatus.Deleted).First().GetDataObject<sapdocument>());
                return retDocInfo;
            }
            catch (InvalidOperationException)
            {
                // no document found for given sap guid
                return retDocInfo;
            }
        }

        /// <summary>
        /// Returns a SAP document for the specified document ID.
        /// </summary>
        public SAPDocumentInfo GetDocument(long iInternalDocId)
        {
            try
            {
                IQuery selectQuery = Select.From<sapdocument>().Where.Column(sapdocument.Columns.ARCHIVELINKDOCNUM).Equals.Value
                                            .And.Column(sapdocument.Columns.STATUS).NotEquals.Value.EndQuery;

                // FirstOrDefault returns null when nothing matches, and calling GetDataObject on
                // that null throws. The exception is logged and rethrown.
                return new SAPDocumentInfo(_dbContext.Execute(selectQuery, iInternalDocId, SAPDocumentInfo.DocStatus.Deleted).FirstOrDefault().GetDataObject<sapdocument>());
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDocument Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns a document component with the specified content ID from a SAP document.
        /// </summary>
        public DocumentComponentInfo GetDocumentComponent(long onbaseDocId)
        {
            DocumentComponentInfo retDocInfo = null;
            try
            {
                IQuery selectQuery = Select.From<sapdoccomponent>().Where.Column(sapdoccomponent.Columns.ITEMNUM).Equals.Value
                                            .And.Column(sapdoccomponent.Columns.STATUS).NotEquals.Value.EndQuery;
                // Any and First each run the query, so the database is read twice when a component
                // exists.
                if (_dbContext.Execute(selectQuery, onbaseDocId, DocumentComponentInfo.DocumentStatus.Deleted).Any())
                    retDocInfo = new DocumentComponentInfo(_dbContext.Execute(selectQuery, onbaseDocId, DocumentComponentInfo.DocumentStatus.Deleted).First().GetDataObject<sapdoccomponent>());
                return retDocInfo;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDocumentComponent Call: " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns a document component using an OnBase ID from a SAP document.
        /// </summary>
        public DocumentComponentInfoList GetDocComponentsForOnBaseId(long onbaseDocId)
        {
            try
            {
                DocumentComponentInfoList retDocInfo = new DocumentComponentInfoList();
                IQuery selectQuery = Select.From<sapdoccomponent>().Where.Column(sapdoccomponent.Columns.ITEMNUM).Equals.Value
                                            .And.Column(sapdoccomponent.Columns.STATUS).NotEquals.Value.EndQuery;
                foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, onbaseDocId,DocumentComponentInfo.DocumentStatus.Deleted))
                {
                    retDocInfo.Add(new DocumentComponentInfo(ado.GetDataObject<sapdoccomponent>()));
                }
                return retDocInfo;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDocComponentsForOnBaseId Call: " + exc.Message);
                throw;
            }
        }

        public DocumentComponentInfoList GetDocumentComponents(long sapDocId)
        {
            try
            {
                DocumentComponentInfoList retDocInfo = new DocumentComponentInfoList();
                IQuery selectQuery = Select.From<sapdoccomponent>().Where.Column(sapdoccomponent.Columns.ARCHIVELINKDOCNUM).Equals.Value
                                            .And.Column(sapdoccomponent.Columns.STATUS).NotEquals.Value.EndQuery;
                foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, sapDocId, DocumentComponentInfo.DocumentStatus.Deleted))
                {
                    retDocInfo.Add(new DocumentComponentInfo(ado.GetDataObject<sapdoccomponent>()));
                }
                return retDocInfo;
            }
            catch (Exception exc)
            {
                TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDocumentComponents Call: " + exc.Message);
                throw;
            }
        }
        #endregion

		/// <summary>
		/// Generates the key.
		/// </summary>
		/// <param name="keyName">The name of the key; each column has a unique key name.</param>
		public long GenerateKey(string keyName)
		{
			// Each key name has its own counter in the key table, so numbers are unique only
			// within that name.
			return KeyGenerator.GenerateKey<sapkeys>(_dbContext.DataSourceName, keyName);
		}

		#region BICProcess (The DAL was moved directly into the data access layer for performance reason that is all)
		
		/// <summary>
		/// Attempts to place a constraint lock on the internal queue. (The one that holds the batches that are about to be uploaded)
		/// </summary>
		/// <param name="item">The BAPI item of which the data stored will be constraint locked.</param>
		/// <returns>True if the constraint lock was acquired.False if it was not.</returns>
		public bool AcquireConstrainedLockBapi(ArchiveLinkBapiRequestInfo item)
		{
			try
			{
				// The constrained lock is the inserted row itself. Success means this caller owns
				// it, and any insert failure, including a duplicate, returns false.
				// ReleaseConstrainedLockBapi deletes the same DataObject to give it back.
				_dbContext.Insert<DataObject>(item.DataObject, false);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if the queue file is locked. Usefull to check if the BIC will begin the Data transfer.
		/// </summary>
		public bool BICLocked()
		{
			try
			{
				bool locked = false;
				BicItemInfoList biList = new BicItemInfoList();
				IQuery selectQuery = Select.From<sapbicqueue>().Where.Column(sapbicqueue.Columns.BICQUEUENUM).LessThan.Value.EndQuery;
				// The parameter 0 selects the lock row (ID -1) or any other negative queue number.
				// Any match means a run is in progress.
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, 0))
				{
					biList.Add(new BicItemInfo(ado.GetDataObject<sapbicqueue>()));
				}
				if (biList.Count > 0)
				{
					locked = true;
				}
				return locked;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in BICLocked Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Logs the message sent (Or the reason why it wasn't sent like for example the constrained lock we talk about!)
		/// </summary>
		/// <param name="info">The entry that must be stored in the transaction log</param>
		public void BicLogMessage(BicLogInfo info)
		{
			try
			{
				_dbContext.Insert<sapbiclog>(info.DataObject, false);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in BicLogMessage Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// This will copy the BIC item from from the original queue and store it as a processed item.
		/// </summary>
		/// <param name="transactionId">The Id of the transaction that this item belongs to.</param>
		/// <param name="item">The item to be copied over to the processed queue</param>
		public void CopyBicToProcessedQueue(long transactionId, BicItemInfo item)
		{
			try
			{
				// First create a processed item based from the original item
                BicProcessedItemInfo pi = new BicProcessedItemInfo(item);
				pi.TransactionId = transactionId;
				_dbContext.Insert<sapbicprqueue>(pi.DataObject, false);
			}
			catch (Exception exc)
			{
				Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Exception Caught in CopyBicToProcessedQueue Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes all the items from the processed queue with transaction dates older than the current system time.
		/// </summary>
		public void DeleteFromProcessedQueue()
		{
			IModifierQuery query = Delete<sapbicprqueue>.Where.Column(sapbicprqueue.Columns.TRANSACTIONDATE).LessThanEquals.Value.EndQuery;
			try
			{
				// The cutoff is the database server's clock, not the application's. Every
				// processed item dated up to now is removed.
				_dbContext.Execute(query, _dbContext.GetDatabaseDateTimeOffset().DateTime);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteFromProcessedQueue Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes all the items from the BIC queue with transaction dates up to the purge date.
		/// </summary>
		public void DeleteBICProcessHistory(string PurgeDate)
		{
			try
			{
				// The purge date is passed as a string, so its format must be one the database can
				// compare with TRANSACTIONDATE. The condition on BICQUEUENUM above 0 keeps the
				// lock row.
				IModifierQuery query = Delete<sapbicqueue>.Where.Column(sapbicqueue.Columns.TRANSACTIONDATE).LessThanEquals.Value.And.Column(sapbicqueue.Columns.BICQUEUENUM).GreaterThan.ConstantValue(0).EndQuery;
				_dbContext.Execute(query, PurgeDate);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteBICProcessHistory Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes the item from the BIC queue.
		/// </summary>
		/// <param name="item">The item to be deleted from the BIC queue</param>
		public void DeleteBicItem(BicItemInfo item)
		{
			IModifierQuery query = Delete<sapbicqueue>.Where.Column(sapbicqueue.Columns.BICQUEUENUM).Equals.Value.EndQuery;
			_dbContext.Execute(query, item.ID);
		}

		/// <summary>
		/// Gets all the error logs from the transaction history log
		/// </summary>
		public BicLogInfoList GetBICErrors()
		{
			try
			{
				BicLogInfoList listLogs = new BicLogInfoList();
				IQuery query = Select.Columns(sapbiclog.Columns.All, sapbicqueue.Columns.All).From<sapbiclog>().RightOuterJoin<sapbicqueue>().On.Column(sapbiclog.Columns.BICQUEUENUM).Equals.Column(sapbicqueue.Columns.BICQUEUENUM)
					.Where.Column(sapbiclog.Columns.BICQUEUENUM).IsNot.Null.And.Column(sapbiclog.Columns.ACTION).Equals.Value.OrderAscendingBy.Column(sapbicqueue.Columns.BICQUEUENUM).OrderAscendingBy.Column(sapbiclog.Columns.SAPTRANSACTIONNUM).EndQuery;
				// The -1 binds to ACTION, so only log entries with that action are returned. They
				// are ordered by queue number and then by transaction number.
				foreach (AggregateDataObject ado in _dbContext.Execute(query, -1))
				{
					listLogs.Add(new BicLogInfo(ado.GetDataObject<sapbiclog>()));
				}
				return listLogs;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBICErrors Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Get all the active BIC operations in the queue.
		/// </summary>
		public BicItemInfoList GetBicItems()
		{
			try
			{
				BicItemInfoList biList = new BicItemInfoList();
				IQuery selectQuery = Select.From<sapbicqueue>().Where.Column(sapbicqueue.Columns.BICQUEUENUM).GreaterThan.Value.OrderAscendingBy.Column(sapbicqueue.Columns.BICQUEUENUM).EndQuery;
				// The -1 bound here excludes the lock row. Items come back in queue-number order.
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, -1))
				{
					biList.Add(new BicItemInfo(ado.GetDataObject<sapbicqueue>()));
				}
				return biList;
			}
			catch (Exception exc)
			{
				Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Exception Caught in GetBicItems Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Inserts a BIC History record
		/// </summary>
		/// <param name="info"></param>
		public void InsertBicHistory(BicHistoryInfo info)
		{
			Insert(info.DataObject);
		}

		/// <summary>
		/// Get the entire transaction log BETWEEN the provided dates
		/// </summary>
		/// <param name="FromDate">From Date</param>
		/// <param name="ToDate">To Date</param>
		public BicLogInfoList GetBICTransactionsByRange(string FromDate, string ToDate)
		{
			try
			{
				BicLogInfoList listLogs = new BicLogInfoList();
				IQuery selectQuery = Select.From<sapbiclog>().Where.Column(sapbiclog.Columns.ENTRYDATE).GreaterThanEquals.Value.And.Column(sapbiclog.Columns.ENTRYDATE).LessThanEquals.Value.EndQuery;
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, FromDate, ToDate))
				{
					listLogs.Add(new BicLogInfo(ado.GetDataObject<sapbiclog>()));
				}
				return listLogs;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBICTransactionsByRange Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes all the transactions from the transaction history log that were logged before the current time.
		/// </summary>
		public void DeleteTransactionHistory()
		{
			try
			{
				IModifierQuery query = Delete<sapbiclog>.Where.Column(sapbiclog.Columns.ENTRYDATE).LessThanEquals.Value.EndQuery;
				// Everything logged up to the database's current time is removed, which in
				// practice empties the log.
				_dbContext.Execute(query, _dbContext.GetDatabaseDateTimeOffset());
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteTransactionHistory Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Locks the BIC process in case another process is running at the same time.
		/// </summary>
		public bool LockBicProcess()
		{
			BicItemInfo item = new BicItemInfo();
			// The queue row with ID -1 is the process lock. A second insert of the same key fails,
			// and the catch turns that failure into false. BICLocked looks for rows with a
			// negative queue number, GetBicItems reads only numbers above -1, and
			// DeleteBICProcessHistory deletes only numbers above 0. So the lock row never appears
			// as a work item and is never purged with history.
			item.ID = -1;
			item.FileName = "";
			item.DataFormat = BicItemInfo.IDocType.Undefined;
			try
			{
				_dbContext.Insert<sapbicqueue>(item.DataObject, false);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Releases the constrained lock that was acquired previously
		/// </summary>
		/// <param name="item">The item that needs to be removed in order to release the constrained lock.</param>
		public void ReleaseConstrainedLockBapi(ArchiveLinkBapiRequestInfo item)
		{
			try
			{
				_dbContext.Delete<DataObject>(item.DataObject);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in ReleaseConstrainedLockBapi Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Stores an IDOCS that was locked in the internal BIC queue.
		/// </summary>
		/// <param name="info">The BIC item to store</param>
		public void StoreBicItemInfo(BicItemInfo info)
		{
			// A key is taken from the key table before the insert. If the insert fails, that
			// number is used up and never assigned.
			info.ID = GenerateKey("bicqueueid");
			try
			{
				_dbContext.Insert<sapbicqueue>(info.DataObject, false);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in StoreBicItemInfo Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Unlocks the BIC process by deleting the lock record.
		/// </summary>
		public void UnlockBicProcess()
		{
			BicItemInfo item = new BicItemInfo();
			item.ID = -1;
			item.FileName = "";
			item.DataFormat = BicItemInfo.IDocType.Undefined;
			// Clearing IsNew and IsDirty makes Delete treat this new object as the stored lock row
			// keyed by ID -1. The other fields only have to match what LockBicProcess wrote.
			item.DataObject.IsNew = false;
			item.DataObject.IsDirty = false;
			try
			{
				_dbContext.Delete<sapbicqueue>(item.DataObject);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UnlockBicProcess Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Updates the properties of the BIC item (This serves a purpose in case we "unlock" an item by changing the status and reset the file name back to empty)
		/// </summary>
		/// <param name="item">The item to update.</param>
		public void UpdateBicItem(BicItemInfo item)
		{
			try
			{
				_dbContext.Update<sapbicqueue>(item.DataObject);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UpdateBicItem Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Updates the items in the queue between ranges so that they can be reloaded (Used for re-running previously unsend batches)
		/// </summary>
		public void UpdateBicItemByRange(string start, string end)
		{
			// Parameters bind in order: the Notified value, then start and end. Both range limits
			// are inclusive.
			IModifierQuery query = Update<sapbicqueue>.Set.Column(sapbicqueue.Columns.NOTIFIED).Equals.Value.Where.Column(sapbicqueue.Columns.BICQUEUENUM).GreaterThanEquals.Value.And.Column(sapbicqueue.Columns.BICQUEUENUM).LessThanEquals.Value.EndQuery;
			try
			{
				_dbContext.Execute(query, BicItemInfo.Notified.Notified, start, end);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in UpdateBicItemByRange Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Get all the keywords as well as the transaction information for each and every transaction logged between the two dates passed in.
		/// </summary>
		/// <param name="Date">The upper date limit of the query.</param>
		/// <param name="FromDate">The lower date limit of the query.</param>
		public BICTransactionHistoryCollection GetTransactionHistory(string Date, string FromDate)
		{
			BICTransactionHistoryCollection historyCollection = new BICTransactionHistoryCollection();
			try
			{
				// FromDate and Date bind to the strict greater-than and less-than limits, so rows
				// stamped exactly on either date are excluded. Both limits apply to the joined
				// history table's ENTRYDATE.
				foreach (AggregateDataObject ado in _dbContext.Execute(bicTransactionHistoryQuery, FromDate, Date))
				{
					sapbiclog log = ado.GetDataObject<sapbiclog>();
					sapbichistory history = ado.GetDataObject<sapbichistory>();
					// One history entry is kept per log row. Each further joined row for the same
					// transaction only adds a keyword, so the result has one entry per transaction
					// with all of its keywords.
					if (historyCollection.Contains(log))
					{
						//only add the extra keyword to the already existing item handled by the hashtable collection
						historyCollection[log.saptransactionnum].AddKeyword(history.sapkeytypename, history.sapkeyvalue);
					}
					else
					{
						BICTransactionHistory btnew = new BICTransactionHistory(log);
						btnew.AddKeyword(history.sapkeytypename, history.sapkeyvalue);
						historyCollection.Add(log, btnew);
					}
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetTransactionHistory Call: " + exc.Message);
				throw;
			}
			return historyCollection;
		}

		#endregion
		/// <summary>
		/// This selects items of a batch that have no component row and whose status is not the
		/// excluded value. GetDocsPendingTransfer binds the batch number first and then the status.
		/// </summary>
		private static readonly IQuery _docsPendingTransfer = Select.Columns(itemdata.Columns.ITEMNUM)
																	.From<itemdata>()
																	.LeftOuterJoin<sapdoccomponent>()
																	.On.Column(itemdata.Columns.ITEMNUM)
																	.Equals.Column(sapdoccomponent.Columns.ITEMNUM).Where.Column(sapdoccomponent.Columns.ITEMNUM)
																	.Is.Null
																	.And.Column(itemdata.Columns.BATCHNUM).Equals.Value
																	.And.Column(itemdata.Columns.STATUS).NotEquals.Value
																	.EndQuery;

		#region General SQL Processor
		/// <summary>
		/// Deletes the supplied object from the DB
		/// </summary>
		/// <param name="dataObject">The dataobject to be deleted.</param>
		public void Delete(DataObject dataObject)
		{
			try
			{
				_dbContext.Delete<DataObject>(dataObject);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in Delete Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Executes the shared query returned by any query building step.
		/// </summary>
		/// <param name="modifierQuery">The query with the additional where clauses.</param>
		public void ExecuteQuery(IModifierQuery modifierQuery)
		{
			try
			{
				_dbContext.Execute(modifierQuery);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in Execute Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes the barcode records for bapiBatchNum.
		/// </summary>
		/// <param name="iBatchNum">The i batch num.</param>
		public void DeleteBAPIBatch(long iBatchNum)
		{
			//Put together the SQL statement
			IModifierQuery query = Delete<sapbarcode>.Where.Column(sapbarcode.Columns.BATCHNUM).Equals.Value.EndQuery;

			try
			{
				_dbContext.Execute(query, iBatchNum);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteBAPIBatch Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes the specified barcode records.
		/// </summary>
		/// <param name="BapiRequest">The barcode request whose records are deleted.</param>
		public void DeleteBapiRequest(ArchiveLinkBapiRequestInfo BapiRequest)
		{
			//Put together the SQL Statement
			IModifierQuery query = Delete<sapbarcode>.Where
														.Column(sapbarcode.Columns.ITEMNUM).Equals
														.ConstantValue(BapiRequest.ItemNum)
														.EndQuery;
			// The item number is built into the query as a constant instead of being bound as a
			// parameter.
			ExecuteQuery(query);
		}

		/// <summary>
		/// Deletes the component.
		/// </summary>
		/// <param name="component">The component.</param>
		public void DeleteComponent(DocumentComponentInfo component)
		{
			//Put together the SQL statement
			IModifierQuery query = Delete<sapdoccomponent>.Where.Column(sapdoccomponent.Columns.COMPNUM).Equals.ConstantValue(component.DataObject.compnum).EndQuery;
			ExecuteQuery(query);
		}

		/// <summary>
		/// Stores the specified component.
		/// </summary>
		/// <param name="component">The component to store.</param>
		public void StoreComponent(DocumentComponentInfo component)
		{
			try
			{
				_dbContext.Insert<sapdoccomponent>(component.DataObject, false);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in StoreComponent Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Deletes the SAP document.
		/// </summary>
		/// <param name="document">The document to be deleted.</param>
		public void DeleteSAPDocument(SAPDocumentInfo document)
		{
			// This is a soft delete: components and then the document get the Deleted status. The
			// lookups filter that status out. The updates run outside a transaction, so a failure
			// part-way leaves some components marked deleted.
			try
			{
				// delete the components first
				foreach (DocumentComponentInfo component in document.Components.GetDocumentComponentInfoList())
				{
					// The status is set on the caller's objects as well as in the database.
					component.Status = DocumentComponentInfo.DocumentStatus.Deleted;
					_dbContext.Update<sapdoccomponent>(component.DataObject);
				}
				// then update the document info
				// set the status
				document.Status = SAPDocumentInfo.DocStatus.Deleted;
				_dbContext.Update<sapdocument>(document.DataObject);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteSAPDocument Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Gets all the batches from the Barcode repository.
		/// </summary>
		public BapiRequestBatchList GetBAPIBatches()
		{
			try
			{
				//Put together the SQL Statement
				BapiRequestBatchList barList = new BapiRequestBatchList();
				IQuery selectQuery = Select.From<sapbarcode>().Where.Column(sapbarcode.Columns.BATCHNUM).GreaterThan.Value.OrderAscendingBy.Column(sapbarcode.Columns.BATCHNUM).EndQuery;
				// Distinct removes repeated result objects. Whether that leaves one entry per
				// batch depends on how AggregateDataObject defines equality.
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, -1).Distinct())
				{
					barList.Add(new BapiRequestBatch(ado.GetDataObject<sapbarcode>()));
				}

				return barList;
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBAPIBatches Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Gets the barcode for a given DocID.
		/// </summary>
		/// <param name="docId">Id of the document.</param>
		public ArchiveLinkBapiRequestInfo GetBapiRequest(long docId)
		{
			try
			{
				//Put together the SQL statement
				IQuery selectQuery = Select.From<sapbarcode>().Where.Column(sapbarcode.Columns.ITEMNUM).Equals.Value.EndQuery;
				// Single throws when there are zero or several matching rows. So the null check
				// never returns null for a missing barcode; a missing one is logged and thrown.
				AggregateDataObject ado = _dbContext.Execute(selectQuery, docId).Single();
				if (ado != null)
				{
					return new ArchiveLinkBapiRequestInfo(ado.GetDataObject<sapbarcode>());
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBapiRequest Call: " + exc.Message);
				throw;
			}
			return null;
		}

		/// <summary>
		/// Gets for all the barcodes with errors.
		/// </summary>
		public ArchiveLinkBapiRequestInfoList GetBapiRequestErrors()
		{
			ArchiveLinkBapiRequestInfoList barInfoList = new ArchiveLinkBapiRequestInfoList();
			IQuery selectQuery = Select.From<sapbarcode>().Where.Column(sapbarcode.Columns.ERRORSTATUS).Equals.Value.EndQuery;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, ArchiveLinkBapiRequestInfo.StatusCode.Error))
				{
					barInfoList.Add(new ArchiveLinkBapiRequestInfo(ado.GetDataObject<sapbarcode>()));
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBapiRequestErrors Call: " + exc.Message);
				throw;
			}
			return barInfoList;
		}

		/// <summary>
		/// Gets all the barcodes for a given batch.
		/// </summary>
		/// <param name="Batch">ID of the batch.</param>
		public ArchiveLinkBapiRequestInfoList GetBapiRequestsForBatch(long Batch)
		{
			ArchiveLinkBapiRequestInfoList barInfoList = new ArchiveLinkBapiRequestInfoList();
			IQuery selectQuery = Select.From<sapbarcode>().Where.Column(sapbarcode.Columns.BATCHNUM).Equals.Value.EndQuery;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, Batch))
				{
					barInfoList.Add(new ArchiveLinkBapiRequestInfo(ado.GetDataObject<sapbarcode>()));
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetBapiRequestForBatch Call: " + exc.Message);
				throw;
			}
			return barInfoList;
		}

		/// <summary>
		/// Gets all documents that aren't transfered yet.
		/// </summary>
		public List<long> GetDocsPendingTransfer(long batchnum)
		{
			try
			{
				IEnumerable<AggregateDataObject> aggregateDataObjects = _dbContext.Execute(_docsPendingTransfer, batchnum, SAPDocumentInfo.DocStatus.Deleted);
				// Any executes the query once and the Select runs it again. An empty result
				// returns an empty list rather than null.
				return aggregateDataObjects.Any() ? new List<long>(aggregateDataObjects.Select(ado => ado.GetDataObject<itemdata>().itemnum)) : new List<long>(0);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetDocsPendingTransfer Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Gets all the unprocessed internal batch records.
		/// </summary>
		public ArchiveLinkBarcodeInternalInfoList GetInternalBarcodes()
		{
			ArchiveLinkBarcodeInternalInfoList barInfoList = new ArchiveLinkBarcodeInternalInfoList();
			IQuery selectQuery = Select.From<sapbarcodeint>().EndQuery;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
				{
					barInfoList.Add(new ArchiveLinkBarcodeInternalInfo(ado.GetDataObject<sapbarcodeint>()));
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetInternalBarcodes Call: " + exc.Message);
				throw;
			}
			return barInfoList;
		}

		/// <summary>
		/// Gets the repository by its ID.
		/// </summary>
		/// <param name="RepositoryId">The repository id.</param>
		public RepositoryInfo GetRepositoryByID(long RepositoryId)
		{
			IQuery selectQuery = Select.From<saprepository>().Where.Column(saprepository.Columns.REPOSITORYNUM).Equals.Value.EndQuery;
			try
			{
				return new RepositoryInfo(_dbContext.Execute(selectQuery, RepositoryId).First().GetDataObject<saprepository>());
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetRepositoryByID Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Inserts the specified Data object.
		/// </summary>
		/// <param name="objSAP">The dataobject to be inserted.</param>
		public void Insert(DataObject objSAP)
		{
			try
			{
				_dbContext.Insert<DataObject>(objSAP, false);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in Insert Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Marks the barcode batch as missing.
		/// </summary>
		/// <param name="Batch">The barcode records of the batch.</param>
		public void MarkBatchAsMissing(ArchiveLinkBapiRequestInfoList Batch)
		{
			try
			{
				foreach (ArchiveLinkBapiRequestInfo bap in Batch.GetArchiveLinkBapiRequestInfoList())
				{
					//Update the batch
					bap.Status = ArchiveLinkBapiRequestInfo.LinkStatusCode.Pending;
					bap.ErrorStatus = ArchiveLinkBapiRequestInfo.StatusCode.Error;
					bap.ErrorDesc = "Batch not found. Batch is either inaccessible for the current user or missing.";
					_dbContext.Update<DataObject>(bap.DataObject);
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in MarkBatchAsMissing Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Inserts the specified barcode record.
		/// </summary>
		/// <param name="BapiRequest">The barcode record.</param>
		public void StoreBapiRequest(ArchiveLinkBapiRequestInfo BapiRequest)
		{
			try
			{
				Insert(BapiRequest.DataObject);
			}
			catch (Exception exc)
			{
				// The shown GetBapiRequestsForBatch always returns a list, never null, so the
				// insert exception is always rethrown. "throw exc" restarts the exception's stack
				// trace at this line.
				if (GetBapiRequestsForBatch(BapiRequest.BatchNum) != null)
				{
					throw exc;
				}
			}
		}

		/// <summary>
		/// Stores the specified sap document.
		/// </summary>
		/// <param name="document">The document to store</param>
		public void StoreSAPDocument(SAPDocumentInfo document)
		{
			// Components are inserted before the document, all inside one transaction. Commit is
			// reached only when every insert succeeded.
			using (DatabaseTransaction tran = _dbContext.BeginTransaction())
			{
				try
				{
					// do not provide keys
					// store the components first
					foreach (DocumentComponentInfo component in document.Components.GetDocumentComponentInfoList())
					{
						Insert(component.DataObject);
					}
					// then store the doccument info
					Insert(document.DataObject);
				}
				catch (Exception)
				{

					// Every insert failure is reported as a duplicate GUID, whatever the real
					// cause, and then rethrown.
					ErrorViewerWriter.WriteMessage("Document Guid \"" + document.SAPDocID + "\" already exits in this system and cannot be inserted again. Please specify a unique GUID.");
					throw;
				}
				tran.Commit();
			}
		}

		/// <summary>
		/// Updates the specified object.
		/// </summary>
		/// <param name="objSAP">The object to update.</param>
		public void Update(DataObject objSAP)
		{
			try
			{
				_dbContext.Update<DataObject>(objSAP);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in Update Call: " + exc.Message);
				throw;
			}
		}

		#endregion		
		
		#region Certificates

		/// <summary>
		/// Gets the certificate of a given AuthID.
		/// </summary>
		/// <param name="authID">The authid of the certificate.</param>
		public ArchiveLinkCertificateInfo GetCertificate(long authID)
		{
			IQuery selectQuery = Select.From<sapcertificate>().Where.Column(sapcertificate.Columns.AUTHNUM).Equals.Value.EndQuery;
			try
			{
				// Single behaves as in GetBapiRequest, so a missing certificate throws rather than
				// returning null.
				AggregateDataObject ado = _dbContext.Execute(selectQuery, authID).Single();
				if (ado != null)
				{
					return new ArchiveLinkCertificateInfo(ado.GetDataObject<sapcertificate>());
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetCertificate Call: " + exc.Message);
				throw;
			}
			return null;
		}

		/// <summary>
		/// Saves the certificate
		/// </summary>
		/// <param name="info"></param>
		/// <exception cref="Exception">Failed to store certficate database record.</exception>
		public void StoreCertificate(ArchiveLinkCertificateInfo info)
		{
			try
			{
				Insert(info.DataObject);
			}
			catch (Exception exc)
			{
				// The original exception is wrapped as the inner exception and nothing is logged
				// here. Callers see a single generic message.
				throw new Exception("Failed to store certficate database record.", exc);
			}
		}

		/// <summary>
		/// Determines if a certificate exists with the auth ID of the given certificate.
		/// </summary>
		/// <param name="Cert">The certificate whose auth ID is looked up.</param>
		/// <returns>True if the cert exists.False if it does not exist.</returns>
		public bool CertificateExists(ArchiveLinkCertificateInfo Cert)
		{
			bool exists = false;
			ArchiveLinkCertificateInfoList biList = new ArchiveLinkCertificateInfoList();
			IQuery selectQuery = Select.From<sapcertificate>().Where.Column(sapcertificate.Columns.SAPAUTHID).Equals.Value.EndQuery;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery, Cert.AuthID))
				{
					biList.Add(new ArchiveLinkCertificateInfo(ado.GetDataObject<sapcertificate>()));
				}
				if (biList.Count > 0)
				{
					exists = true;
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in CertificateExists Call: " + exc.Message);
				throw;
			}
			return exists;
		}

		/// <summary>
		/// Certificates the objects for view.
		/// </summary>
		private ArchiveLinkCertificateInfoViewList LoadCertificates()
		{
			// load certificates
			ArchiveLinkCertificateInfoViewList certificates = new ArchiveLinkCertificateInfoViewList();
			IQuery selectQuery = Select.From<sapcertificate>()
								.OrderAscendingBy.Column(sapcertificate.Columns.AUTHNUM).EndQuery;
			try
			{
				foreach (AggregateDataObject ado in _dbContext.Execute(selectQuery))
				{
					certificates.Add(new ArchiveLinkCertificateInfoView(ado.GetDataObject<sapcertificate>()));
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in LoadCertificates Call: " + exc.Message);
				throw;
			}
			return certificates;
		}

		/// <summary>
		/// Gets the certificate by SAP ID.
		/// </summary>
		/// <param name="authID">The authid.</param>
		public ArchiveLinkCertificateInfo GetCertificate(string authID)
		{
			try
			{
				IQuery selectQuery = Select.From<sapcertificate>().Where.Column(sapcertificate.Columns.SAPAUTHID).Equals.Value.EndQuery;
				// SingleOrDefault gives null when there is no match but throws when several rows
				// share the SAPAuthID.
				AggregateDataObject ado = _dbContext.Execute(selectQuery, authID).SingleOrDefault();
				if (ado != null)
				{
					return new ArchiveLinkCertificateInfo(ado.GetDataObject<sapcertificate>());
				}
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in GetCertificate Call: " + exc.Message);
				throw;
			}
			return null;
		}

		/// <summary>
		/// Deletes the certificate.
		/// </summary>
		/// <param name="authID">The authid of the certificate.</param>
		/// <param name="repoNum">The repository number.</param>
		public void DeleteCertificate(string authID, long repoNum)
		{
			//Put together the SQL statement
			IModifierQuery query = Delete<sapcertificate>.Where.Column(sapcertificate.Columns.SAPAUTHID).Equals.Value.And.Column(sapcertificate.Columns.REPOSITORYNUM).Equals.Value.EndQuery;
			try
			{
				_dbContext.Execute(query, authID, repoNum);
			}
			catch (Exception exc)
			{
				TraceLogWriter.Write(LogLevel.Information, "Exception Caught in DeleteCertificate Call: " + exc.Message);
				throw;
			}
		}

		/// <summary>
		/// Gets the certificates view.
		/// </summary>
		/// <returns>and returns the list with only one item per AuthID (With a list of repos)</returns>
		public ArchiveLinkCertificateInfoViewList GetCertificatesView()
		{
			ArchiveLinkCertificateInfoView currentView = new ArchiveLinkCertificateInfoView();
			
			ArchiveLinkCertificateInfoViewList certs = LoadCertificates();

			ArchiveLinkCertificateInfoViewList retCertList = new ArchiveLinkCertificateInfoViewList(); 

			// check for boundary issues
			// only have to check boundaries because the ids should already invalidate other cases
			if (certs.Count > 0)
			{
				 // The first row becomes the running view itself, not a copy. Later repositories,
				 // status, filename and AuthID are written onto that row's object.
				 currentView = certs.GetObject(0);
				 currentView.AddRepository(certs.GetObject(0).RepositoryID);
			}

			// Rows are merged only when neighbours share a SAPAuthID, because the loop compares
			// each row with the current view alone. LoadCertificates sorts by AUTHNUM, not
			// SAPAuthID, so one SAPAuthID only collapses into a single view when its rows come out
			// next to each other. Example: rows with SAPAuthIDs A, A, B give two views, A with two
			// repositories and B with one. Rows A, B, A give three views.
			for (int i = 1; i < certs.Count; i++)
			{
				if (certs.GetObject(i).SAPAuthID != currentView.SAPAuthID)
				{
					// add the current view before starting the next one
					retCertList.Add(currentView);
					currentView = certs.GetObject(i);
					currentView.AddRepository(certs.GetObject(i).RepositoryID);
				}
				else
				{
					// matching node
					ArchiveLinkCertificateInfoView nextCert = certs.GetObject(i);
					currentView.AddRepository(certs.GetObject(i).RepositoryID);
					// now determine status and which node to take for filename and authid
					if (nextCert.STATUS == Convert.ToInt64(ArchiveLinkAbstractCertificateInfo.Status.Activated))
					{
						currentView.STATUS = Convert.ToInt64(ArchiveLinkAbstractCertificateInfo.Status.Activated);
					}
					if (nextCert.STATUS == Convert.ToInt64(ArchiveLinkAbstractCertificateInfo.Status.Problem) && nextCert.STATUS != Convert.ToInt64(ArchiveLinkAbstractCertificateInfo.Status.Activated))
					{
						currentView.STATUS = Convert.ToInt64(ArchiveLinkAbstractCertificateInfo.Status.Problem);
					}
					// Filename and AuthID always come from the last row merged into the group.
					currentView.Filename = certs.GetObject(i).Filename;
					currentView.AuthID = certs.GetObject(i).AuthID;
				}
			}
			// include that which was left over

			if (currentView.Repositories.Count > 0)
			{
				retCertList.Add(currentView);
			}

			return retCertList;
		}

		#endregion

		/// <summary>
		/// The query is built once and shared by all instances. Values are bound per call, lower
		/// date limit first, then upper.
		/// </summary>
		private static readonly IQuery bicTransactionHistoryQuery = Select.Columns(sapbiclog.Columns.SAPTRANSACTIONNUM
																						 , sapbiclog.Columns.ONBASEGUID
																						 , sapbiclog.Columns.ITEMNUM
																						 , sapbiclog.Columns.ENTRYDATE
																						 , sapbiclog.Columns.ACTION
																						 , sapbiclog.Columns.BICMESSAGE
																						 , sapbiclog.Columns.BICQUEUENUM
																						 , sapbichistory.Columns.SAPGUID
																						 , sapbichistory.Columns.SAPKEYTYPENAME
																						 , sapbichistory.Columns.SAPKEYVALUE)
																						  .From<sapbiclog>()
																						  .LeftOuterJoin<sapbichistory>()
																						  .On.Column(sapbichistory.Columns.SAPTRANSACTIONNUM).Equals
																						  .Column(sapbiclog.Columns.SAPTRANSACTIONNUM)
																						  .Where.Column(sapbichistory.Columns.ENTRYDATE).GreaterThan.Value
																						  .And.Column(sapbichistory.Columns.ENTRYDATE).LessThan.Value
																						  .OrderAscendingBy.Column(sapbiclog.Columns.SAPTRANSACTIONNUM)
																						  .EndQuery;
	}
}
