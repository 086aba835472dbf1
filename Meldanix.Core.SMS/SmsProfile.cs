using System;
using Meldanix.Common;
using Meldanix.Core.ShareBase.Data;

namespace Meldanix.Core.SMS
{
   /// <summary>
   /// This class allows access to and interaction with Sms Profiles in the DB.
   /// </summary>
   public class SmsProfile
   {
      /// <summary>
      /// Create a new SmsProfile object from its ID.
      /// </summary>
      /// <param name="session">A valid ISession object.</param>
      /// <param name="id">The ID of the Sms Profile.</param>
      /// <returns>Returns an SmsProfile object.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="session"/> <c>null</c>.</exception>
      /// <exception cref="ArgumentException"><paramref name="id"/> is less than or equal to zero.</exception>
      public static SmsProfile FromID(ISession session, long id)
      {
         // Both checks run before any database access, so a null session or an ID of zero or less
         // never reaches the query.
         Guard.VerifyArgumentNotNull(session, "session");
         Guard.VerifyArgumentGreaterThanZero(id, "id");
         SmsDataAccess da = new SmsDataAccess(session);
         return da.GetSmsProfile(id);
      }

      /// <summary>
      /// The constructor to be used carefully, nothing validates that the paras are legit until they get somewhere else
      /// </summary>
      public SmsProfile(long id, string name, long acct, string fromphonenumber, string serverurl)
      {
         ID = id;
         Name = name;
         SmsAccount = acct;
         FromPhoneNumber = fromphonenumber;
         ServerUrl = serverurl;
      }
      /// <summary>
      /// The database ID of this element
      /// </summary>
      public long ID { get; private set; }

      /// <summary>
      /// The user/system defined name of this element.
      /// </summary>
      public string Name { get; private set; }

      /// <summary>
      /// The SMS account this profile uses.
      /// </summary>
      public long SmsAccount { get; private set; }

      /// <summary>
      /// The phone number messages are sent from.
      /// </summary>
      public string FromPhoneNumber { get; private set; }

      /// <summary>
      /// The URL of the SMS server.
      /// </summary>
      public string ServerUrl { get; private set; }

   }
}
