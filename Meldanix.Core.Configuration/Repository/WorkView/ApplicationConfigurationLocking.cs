/*
 * Reads and changes the configuration lock on a WorkView application, using the rmapplication
 * record found by its ID. Each method opens its own data access for the named data source. The
 * lock itself is a flag on the record, and an optional password is kept encrypted alongside it.
 * SetPassword encrypts and stores the password. The public RemovePassword clears it only after
 * IsPasswordValid accepts the given password, while the internal overload clears it without any
 * check.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.Configuration.Repository.WorkView
{
   public static class ApplicationConfigurationLocking
   {
      public static bool IsApplicationLocked(string dataSourceName, long applicationID, out bool withPassword)
      {
         WVRepositoryDataAccess da = new WVRepositoryDataAccess(dataSourceName);
         rmapplication application = da.GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationID);
         // An application ID with no record counts as unlocked.
         if (application != null)
         {
            //Setting this to false as we no longer use or set encryption on the application lock
            withPassword = !string.IsNullOrEmpty(application.encryptedpassword);
            withPassword = false;
            // The locked state comes only from the flag bit, whether or not a password is stored.
            return FlagUtility.IsFlagSet(application.flags, Meldanix.WorkView.ApplicationFlags.ApplicationConfigurationLocking);
         }
         else
         {
            withPassword = false;
            return false;
         }
      }
      public static bool IsPasswordValid(string dataSourceName, long applicationID, string password)
      {
         WVRepositoryDataAccess da = new WVRepositoryDataAccess(dataSourceName);
         rmapplication application = da.GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationID);
         if (application != null)
         {
            // With no stored password, any password, null included, is accepted.
            if (string.IsNullOrEmpty(application.encryptedpassword))
            {
               return true;
            }
            else
            {
               // The stored algorithm, the record's unique ID as entropy and the stored ciphertext
               // make up the properties that IsEqual checks the plain password against.
               PasswordEncryptionAlgorithm algo = (PasswordEncryptionAlgorithm)application.encryptiontype;
               CryptoHelper ch = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.ApplicationConfigurationLockingPassword);
               CryptoProperties props = new CryptoProperties();
               props.AlgorithmID = (long)algo;
               props.NumericEntropy = application.obuniqueid;
               props.EncryptedValue = application.encryptedpassword;
               return ch.IsEqual(props, password);
            }
         }
         // An application ID with no record never validates.
         return false;
      }

      public static void SetPassword(string dataSourceName, long applicationID, string password)
      {
         bool alreadyLocked = false;
         // A password is written only when this check reports the application as unlocked or as
         // having no password.
         if (!ApplicationConfigurationLocking.IsApplicationLocked(dataSourceName, applicationID, out alreadyLocked) || !alreadyLocked)
         {
            WVRepositoryDataAccess da = new WVRepositoryDataAccess(dataSourceName);
            rmapplication application = da.GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationID);
            if (application != null)
            {
               // Encrypt chooses the algorithm and entropy, and all three results are stored so
               // that IsPasswordValid can rebuild them; AlgorithmID.Value throws if Encrypt leaves
               // it null.
               CryptoProperties encrypted = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.ApplicationConfigurationLockingPassword).Encrypt(password);
               da.SetApplicationConfigurationLockingPassword(applicationID, encrypted.EncryptedValue, encrypted.AlgorithmID.Value, encrypted.NumericEntropy);
            }
         }
      }

      public static void RemovePassword(string dataSourceName, long applicationID, string password)
      {
         // A wrong password returns quietly, with no exception and no change.
         if (ApplicationConfigurationLocking.IsPasswordValid(dataSourceName, applicationID, password))
         {
            WVRepositoryDataAccess da = new WVRepositoryDataAccess(dataSourceName);
            da.RemoveApplicationConfigurationLockingPassword(applicationID);
         }

      }
      /// <summary>
      /// Clears the password without checking it, so it is reachable only from inside this
      /// assembly.
      /// </summary>
      internal static void RemovePassword(string dataSourceName, long applicationID)
      {
         WVRepositoryDataAccess da = new WVRepositoryDataAccess(dataSourceName);
         da.RemoveApplicationConfigurationLockingPassword(applicationID);
      }
   }
}
