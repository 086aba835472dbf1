using System;
using System.Data.SqlClient;
using System.IO;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using StaticQuery = Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Common.Core.Email;

using FenteLor;

namespace Meldanix.Core.XMLUserConfig.Data
{
    /// <summary>
    /// Performs XMLUserConfig related database operations.
    /// </summary>
    class DataAccess : DataAccessBase, IXMLUserConfigDataAccess
    {
        private Session _session;
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccess"/> class.
        /// </summary>
        /// <param name="DataSourceName">Name of the data source.</param>
        public DataAccess(string DataSourceName)
            : base(DataSourceName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccess"/> class.
        /// </summary>
        /// <param name="session">
        /// The <see cref="Session"/> used to access services.
        /// </param>
        public DataAccess(Session session)
            : this(session.DataSourceName)
        {
            _session = session;
        }
        #endregion Constructors

        #region IXMLUserConfigDataAccess Members

        public SettingsFilePackage GetSettingsFile(long userID, XMLUserConfigContext context, string clientChecksum)
        {
            Stream xmluserconfigFileStream = null;

            DataOperation dataOp = NewDataOperation();
            xmluserconfig xuc = _getSettingsFile.Execute<xmluserconfig>(dataOp, userID, (long)context);

            XMLUserConfigUpdate configStatus;
            configStatus = ChecksumHelpers.GetChecksumStatus(clientChecksum, xuc);

            // File Contents need to be updated
            if(configStatus == XMLUserConfigUpdate.New)
            {
                xmluserconfigFileStream = BlobAccess<xmluserconfigblob>.ReadBlob(this.DataSourceName, xuc.obblobnum);
            }
            return new SettingsFilePackage(configStatus, xmluserconfigFileStream);
        }

        public bool SaveSettingsFile(long userID, long context, Stream fileStream)
        {
            bool retVal = false;
            string newchecksum = string.Empty;
            try
            {
                if (fileStream.CanSeek)
                {
                    fileStream.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("The stream doesn't support seeking.");
                    throw new Exception("The stream doesn't support seeking.");
                }

                //Generate the checksum for the content
                newchecksum = ChecksumHelpers.GetChecksum(fileStream);
                fileStream.Seek(0, SeekOrigin.Begin);

                DataOperation dataOp = NewDataOperation();
                xmluserconfig xuc = _getSettingsFile.Execute<xmluserconfig>(dataOp, userID, context);

                if (xuc == null)
                {
                    //Does not exist so insert the blob and the xmluserconfig DB record
                    long newblob = BlobAccess<xmluserconfigblob>.InsertBlob(this.DataSourceName, fileStream);

                    xuc = new xmluserconfig();
                    xuc.usernum = userID;
                    xuc.context = context;
                    xuc.obblobnum = newblob;
                    xuc.xmlusercfgchecksum = newchecksum;

                    dataOp.Insert(xuc);
                    retVal = true;
                }
                else
                {
                    BlobAccess<xmluserconfigblob>.UpdateBlob(this.DataSourceName, fileStream, xuc.obblobnum);
                    _updateCheckSumForConfig.Execute(dataOp, newchecksum, userID, context);
                    retVal = true;
                }

            }
            catch (Exception ex)
            {
                string output = string.Format(
                    "An error occurred while saving the settings file to the DB. Error message: '{0}'",
                    ex.Message);
                ErrorViewerWriter.WriteMessage(output);
                throw new Exception(output);//Assume the code that is calling this will put up a dialogbox or handle states as needed
            }
            return retVal;
        }
        #endregion IXMLUserConfigDataAccess Members

        /// <summary>
        /// Get the settings file for the specified user
        /// </summary>
        static StaticQuery.IQuery _getSettingsFile = StaticQuery.Select.From<xmluserconfig>()
            .Where.BeginScope
            .Column(xmluserconfig.Columns.USERNUM).Equals.Value.And
            .Column(xmluserconfig.Columns.CONTEXT).Equals.Value
            .EndScope.EndQuery;

        static IModifierQuery<xmluserconfig> _updateCheckSumForConfig = Meldanix.Data.Update<xmluserconfig>.Set
            .Column(xmluserconfig.Columns.XMLUSERCFGCHECKSUM).Equals.Value
            .Where.BeginScope
            .Column(xmluserconfig.Columns.USERNUM).Equals.Value.And
            .Column(xmluserconfig.Columns.CONTEXT).Equals.Value
            .EndScope.EndQuery;
    }
}
