using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core
{
    #region Classes
    /// <summary>
    /// ExternalConfigSQL class for Workflow that inherits from CoreDataObjectContainerDataSourceBased.
    /// </summary>
    public class ExternalConfigSQL : CoreDataObjectContainerDataSourceBased<externalconfigsql>, IExternalConfigSQL
    {
        #region private members
        private bool _sqlWasValidated;
        #endregion

        /// <summary>
        /// Properties used to hold API call parameters, all callers should expect 
        /// this to return an empty collection by default, for use in object extension.
        /// </summary>
        public IEnumerable<ApprovalRoleSQLParam> Parameters { get; set; } = Enumerable.Empty<ApprovalRoleSQLParam>();

        /// <summary>
        /// Creates a new instance of an ExternalConfigSQL 
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ExternalConfigSQL() { }


        internal ExternalConfigSQL(string dsn, externalconfigsql dbObject)
        {
            Guard.DoNotVerify(dsn);
            Guard.DoNotVerify(dbObject);

            DataSourceName = dsn;
            dataObject = dbObject;

            // The connection string is decrypted once at construction using the algorithm and
            // entropy stored with the row, and kept in memory for the object's life.
            CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(dsn, CryptoContext.ExternalConfigSql);
            CryptoProperties cryptoParams = new CryptoProperties()
            {
                AlgorithmID = dataObject.cryptotype,
                Entropy = dataObject.initvectordata,
                EncryptedValue = dataObject.connectstring
            };

            _connectionstring = cryptoHelper.Decrypt(cryptoParams);
        }

        /// <summary>
        /// Unique ID of the external configuration SQL.
        /// </summary>
        public long ID
        {
            get { return dataObject.externalconfignum; }

        }

        /// <summary>
        /// BLOB num of where the SQL is being stored
        /// </summary>
        public long OBBlobNum
        {
            get { return dataObject.obblobnum; }
            set { dataObject.obblobnum = value; }
        }

        /// <summary>
        /// Whether or not the API call uses a connection string
        /// </summary>
        public bool UseConnectionString
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, ExternalConfigSqlFlags.UseConnectionString); }
        }

        /// <summary>
        /// Indicates whether or not the SQL should be parameterized
        /// </summary>
        public bool ParameterizeQuery
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, ExternalConfigSqlFlags.ParameterizeQuery); }
        }

        private string _connectionstring;
        /// <summary>
        /// Connection string that gets used for a API call
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionstring; }
        }

        private Object _lock = new Object();

        /// <summary>
        /// SQL string
        /// </summary>
        public string SQL
        {
            get
            {
                // Double-checked lock: validation runs once per instance, and the field is set
                // only after it passes, so a failing statement throws on every read.
                if (!_sqlWasValidated)
                {
                    lock (_lock)
                    {
                        if (!_sqlWasValidated)
                        {
                            if (!Meldanix.Common.Core.WorkflowUtils.ValidateApprovalRoleSQL(dataObject.sqlstmt))
                            {
                                // Should never happen, because external config SQL
                                // is validated on add/update.
                                throw new Exception("SQL must begin with SELECT or EXEC where the stored procedures name is prefixed with WAM");
                            }

                            _sqlWasValidated = true;
                        }
                    }
                }

                return dataObject.sqlstmt;
            }
            set
            {
                // Setting the statement does not reset the validation flag, so a new value is not
                // checked again once a read has passed.
                dataObject.sqlstmt = value;
            }
        }
    }
    #endregion
}
