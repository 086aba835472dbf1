using System;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Wraps an ODBC query input whose stored password is kept encrypted, keyed by DataSourceName.
    /// </summary>
    public class OdbcInput
    {
        internal readonly global::FenteLor.dcodbcinput _dcodbcinput;

        /// <summary>
        /// Creates an OdbcInput populated with the data from a loaded schema object.
        /// </summary>
        /// <param name="dcodbcinput">Loaded odbc schema object.</param>
        /// <param name="dataSourceName">Datasource the odbc came from.</param>
        public OdbcInput(global::FenteLor.dcodbcinput dcodbcinput, string dataSourceName)
        {
            _dcodbcinput = dcodbcinput;
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Creates a new empty OdbcInput meant to be saved to the 
        /// database and commited after populating with data.
        /// </summary>
        /// <param name="dataSourceName">Datasource the OdbcInput will be saved to.</param>
        public OdbcInput(string dataSourceName)
        {
            _dcodbcinput = new global::FenteLor.dcodbcinput();
            DataSourceName = dataSourceName;
            // A new record has no stored ciphertext yet, so its password is treated as changed.
            IsPasswordChanged = true;
        }

        public long ID
        {
            get { return _dcodbcinput.dcodbcinputnum; }
            set { _dcodbcinput.dcodbcinputnum = value; }
        }

        public string Name
        {
            get { return _dcodbcinput.dcodbcinputname; }
            set { _dcodbcinput.dcodbcinputname = value; }
        }

        public string SqlText
        {
            get { return _dcodbcinput.dcsqltext; }
            set { _dcodbcinput.dcsqltext = value; }
        }

        public string OdbcDataSource
        {
            get { return _dcodbcinput.odbcdatasource; }
            set { _dcodbcinput.odbcdatasource = value; }
        }

        public string OdbcUserName
        {
            get { return _dcodbcinput.odbcusername; }
            set { _dcodbcinput.odbcusername = value; }
        }

        public long TemplateID
        {
            get { return _dcodbcinput.dctemplatenum; }
            set { _dcodbcinput.dctemplatenum = value; }
        }

        //The encrypted version of the password to store in the database,
        //the decrypted version of the password for external use.
        public string OdbcPassword
        {
            // Reading decrypts the stored ciphertext without changing the record, so repeated
            // reads return the same text.
            get
            {
                //Get won't get called on Insert or Update,
                //Only get the value if its not null or empty.
                if (!string.IsNullOrEmpty(_dcodbcinput.odbcpassword)) {
                    return Decrypt();
                }
                return _dcodbcinput.odbcpassword;
            }
            private set
            {
                //An empty password is valid, don't want to encrypt that empty password.
                if (!string.IsNullOrEmpty(value)) {
                    // Encryption uses DataSourceName, so it must be set before the password; the
                    // constructors assign it first.
                    Encrypt(value);
                }
                else {
                    _dcodbcinput.odbcpassword = value;
                }
            }            
        }

        //Becuase of how DOCD was access before 10.2 this is used to know
        //which DataSource this Odbc is from when encrypting the password.
        public string DataSourceName { get; set; }

        //If this is being editted by the user, then we know the password
        //was changed.
        public bool IsPasswordChanged { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the schema record, including the stored password
        /// field.
        /// </summary>
        public OdbcInput Clone() {
            return MemberwiseClone() as OdbcInput;
        }

        /// <summary>
        /// IsPasswordChanged is set before OdbcPassword because object initializers run in order;
        /// OdbcPassword's setter encrypts the incoming text.
        /// </summary>
        public static OdbcInput FromElement(Element odbcElement, string dataSourceName)
        {
            return new OdbcInput(dataSourceName)
            {
                ID = Convert.ToInt64(odbcElement.Properties["id"]),
                Name = Convert.ToString(odbcElement.Properties["name"]),
                OdbcDataSource = Convert.ToString(odbcElement.Properties["datasource"]),
                OdbcUserName = Convert.ToString(odbcElement.Properties["username"]),
                IsPasswordChanged = Convert.ToBoolean(odbcElement.Properties["passwordChanged"]),
                OdbcPassword = Convert.ToString(odbcElement.Properties["password"]),
                SqlText = Convert.ToString(odbcElement.Properties["sql"]),
                TemplateID = Convert.ToInt64(odbcElement.Properties["templateID"]),
            };
        }

        /// <summary>
        /// Key casing differs from FromElement ("dataSource", "templateId"), and password and
        /// passwordChanged are not written, so this output does not load back fully.
        /// </summary>
        public Element ToElement()
        {
            Element odbcElement = new Element("odbcsource");
           
            odbcElement.Properties["id"] = ID;
            odbcElement.Properties["name"] = Name;
            odbcElement.Properties["dataSource"] = OdbcDataSource;
            odbcElement.Properties["username"] = OdbcUserName;
            odbcElement.Properties["sql"] = SqlText;
            odbcElement.Properties["templateId"] = TemplateID;

            return odbcElement;
        }

        private void Encrypt(string value) {
            var encoder = CryptoHelper.CreateCryptoHelper(this.DataSourceName, CryptoContext.DocumentCompositionConnectionString);
            var cryptoProps = encoder.Encrypt(value);
            // A missing algorithm ID is stored as zero.
            _dcodbcinput.encryptiontype = cryptoProps.AlgorithmID.GetValueOrDefault();
            _dcodbcinput.odbcpassword = cryptoProps.EncryptedValue;
            // The entropy is kept alongside the ciphertext because Decrypt needs it together with
            // the algorithm ID.
            _dcodbcinput.initvectordata = cryptoProps.Entropy;
        }

        private string Decrypt() {
            var encoder = CryptoHelper.CreateCryptoHelper(this.DataSourceName, CryptoContext.DocumentCompositionConnectionString);
            var cryptoProps = new CryptoProperties(){ AlgorithmID = _dcodbcinput.encryptiontype, EncryptedValue = _dcodbcinput.odbcpassword, Entropy = _dcodbcinput.initvectordata};
            return encoder.Decrypt(cryptoProps);
        }
    }
}
