using Meldanix.Core;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// Credential row for a publishing server, bound to a session.
    /// </summary>
    public class MediaCredential :
        CoreDataObjectContainerSessionBased<mpcredential>
    {
        public MediaCredential()
            : base()
        {
        }

        public MediaCredential(Session session)
            : this()
        {
            Session = session;
        }

        /// <summary>
        /// Wraps a row that has already been loaded instead of starting from a new one.
        /// </summary>
        public MediaCredential(Session session, mpcredential credential)
            : this()
        {
            Session = session;
            dataObject = credential;
        }

        public long ID
        {
            get { return dataObject.mpcredentialnum; }
            set { dataObject.mpcredentialnum = value; }
        }

        public string Name
        {
            get { return dataObject.mpauthname; }
            set { dataObject.mpauthname = value; }
        }

        /// <summary>
        /// Holds the value as stored; decoding it depends on InitializationVector and
        /// EncryptionAlgorithm.
        /// </summary>
        public string Password
        {
            get { return dataObject.mpauthpassword; }
            set { dataObject.mpauthpassword = value; }
        }

        public string InitializationVector
        {
            get { return dataObject.mpinitvector; }
            set { dataObject.mpinitvector = value; }
        }

        public long EncryptionAlgorithm
        {
            get { return dataObject.pswdencrypttype; }
            set { dataObject.pswdencrypttype = value; }
        }

        /// <summary>
        /// With no publish server name, the lookup is by authentication name alone and returns the
        /// first match found.
        /// </summary>
        public static MediaCredential
            GetMediaCredential(Session session, string authenticationName, string publishServerName = null)
        {
            IMediaCredentialCoreDataAccess dataAccess =
                MediaCredentialDataAccessRegistry.Instance.GetService().Create(session);

            // An empty server name is handled the same way as null and falls back to the lookup by
            // name only.
            if (!string.IsNullOrEmpty(publishServerName))
            {
                return dataAccess.GetMediaCredential(authenticationName, publishServerName);
            }

            return dataAccess.GetMediaCredential(authenticationName);
        }

        /// <remarks>
        /// Should follow the same pattern as other similar/parallel DataAccess type
        /// methods in this file.  Is expected to be overridden/ignored by
        /// data access classes that provide cloud implementations.
        /// </remarks>
        public static bool UpdateMediaCredential(Session session, string name, string password, string initVector)
        {
            // Returns true only when at least one row was updated.
            return MediaCredentialDataAccessRegistry.Instance.GetService().Create(session).UpdateMediaCredential(
                name,
                password,
                initVector);
        }

        /// <remarks>
        /// Should follow the same pattern as other similar/parallel DataAccess type
        /// methods in this file.  Is expected to be overridden/ignored by
        /// data access classes that provide cloud implementations.
        /// </remarks>
        public static bool ClearMediaCredentialsForAllMediaPublishers(Session session)
        {
            // Returns false when no credential is linked to any publish server.
            return MediaCredentialDataAccessRegistry.Instance.GetService().Create(session).
                ClearMediaCredentialsForAllMediaPublishers();
        }
    }
}
