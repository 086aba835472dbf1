/*
 * Read-only wrapper over a user's mail account row (post office, login, password and account),
 * cached through XML serialization. Equality and hashing use only the user number, so two
 * instances for the same user are treated as equal whatever their mail fields hold.
 */
using System;using FenteLor;using Meldanix.Types.Emit;using Meldanix.Data;using Meldanix.Data.Legacy;
    
namespace Meldanix.Core {
    //-------------------------------------------------------------------------------
    [ElementClass( ElementSerialization.XmlToCache )]
    public class UserMailInfo : CoreDataObjectContainerDataSourceBased<useraccountmail>, IDataIndexedById, ICoreObjectIndexedById, IEquatable<UserMailInfo> {
        readonly object _lock = new object();

        //---------------------------------------------------------------------------
        public UserMailInfo() {
        }
    
        //---------------------------------------------------------------------------
        public UserMailInfo( System.String dsn, useraccountmail uam ) {
            // Sets the data source name first, then wraps the given row without copying it.
            DataSourceName = dsn;
            dataObject = uam;
        }
    
        //---------------------------------------------------------------------------
        [ElementField]
        public System.Int64 ID
        {
            get
            {
                // The ID is the row's user number, which is also what Equals and GetHashCode
                // compare.
                return dataObject.usernum;
        }
    }

        //---------------------------------------------------------------------------
        [ElementField]
        public System.String PostOffice
        {
            get
            {
                return dataObject.postoffice;
        }
    }

        //---------------------------------------------------------------------------
        [ElementField]
        public System.String MailLogin
        {
            get
            {
                return dataObject.maillogin;
            }
        }

        //---------------------------------------------------------------------------
        [ElementField]
        public System.String MailPassword
        {
            get
            {
                return dataObject.mailpassword;
            }
        }

        //---------------------------------------------------------------------------
        [ElementField]
        public System.String MailAccount
        {
            get
            {
                return dataObject.mailaccount;
            }
        }

        //---------------------------------------------------------------------------
        public override void Load( Meldanix.Data.IDataObjectLoader loader )
        {
            // Loading fills the wrapped row in place from the loader.
            dataObject.Load( loader );
        }

        public Boolean Equals( UserMailInfo other ) {
            return ID.Equals( other.ID );
        }
        /// <summary>
        /// Any object that is not a UserMailInfo, including null, is unequal. Otherwise the
        /// comparison is by ID.
        /// </summary>
        public override Boolean Equals( Object obj ) {
            UserMailInfo test = obj as UserMailInfo;
            return test != null && Equals( test );
        }
        /// <summary>
        /// Hashes the same ID used by Equals, so equal instances land in the same hash bucket.
        /// </summary>
        public override Int32 GetHashCode() {
            return ID.GetHashCode();
        }
    }

    //-------------------------------------------------------------------------------
    public class UserMailInfoList : DataObjectList<UserMailInfo> {
        //---------------------------------------------------------------------------
        public UserMailInfoList() {
        }
    }
}//Namespace
