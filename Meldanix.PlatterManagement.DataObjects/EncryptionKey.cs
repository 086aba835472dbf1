using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// Encryption key row tied to the data named by the two data identifiers.
    /// </summary>
    public class EncryptionKey : DataObjectContainer<encryptionkey>, ICloneable
    {
		public EncryptionKey()
		{
		}

        #region Accessor

        public Int64 DataIdentifier1
        {
            get { return dataObject.dataidentifier1; }

            set { dataObject.dataidentifier1 = value; }
        }

        public Int64 DataIdentifier2
        {
            get { return dataObject.dataidentifier2; }

            set { dataObject.dataidentifier2 = value; }
        }

        public Int64 EncryptDataType
        {
            get { return dataObject.encryptdatatype; }

            set { dataObject.encryptdatatype = value; }
        }

        /// <summary>
        /// The key data is stored as a string and passed through unchanged.
        /// </summary>
        public string EncryptKeyData
        {
            get { return dataObject.encryptkeydata; }

            set { dataObject.encryptkeydata = value; }
        }

        /// <summary>
        /// A separate column from Diskgroup.EncryptionType; nothing here keeps the two in step.
        /// </summary>
        public Int64 EncryptionType
        {
            get { return dataObject.encryptiontype; }

            set { dataObject.encryptiontype = value; }
        }
        #endregion Accessor

        #region ICloneable Members

        /// <summary>
        /// Clone, and create a new underneath dataObject
        /// </summary>
        /// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
        /// <remarks>The type of the returned object is the same type as the source</remarks>
        public new Object Clone()
        {
            //shallow clone of full object, which includes other cloned items
            EncryptionKey newObj = (EncryptionKey)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (encryptionkey)this.dataObject.Clone();

            //return it
            return newObj;
        }

        #endregion ICloneable Members
    }
}
