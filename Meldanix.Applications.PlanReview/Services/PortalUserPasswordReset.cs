using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Services;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Applications.PlanReview.Services.Data;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// Creates and verifies password reset keys for portal users.
    /// </summary>
    public static class PortalUserPasswordReset
    {
        private const int _userIDPartLength = 6;

        private static class Randomizer
        {
            /// <summary>
            /// Generate an array of random data
            /// </summary>
            /// <param name="length">number of bytes of data to return</param>
            /// <returns>array of byte data suitable for 64-bit integers</returns>
            public static byte[] GetRandomData(int length)
            {
                using (var rngService = new RNGCryptoServiceProvider())
                {
                    byte[] rngData = new byte[length];
                    rngService.GetBytes(rngData);
                    return rngData;
                }
            }

            /// <summary>
            /// Generate random data converted to a string. Useful for forgot password links.
            /// </summary>
            /// <returns>random string</returns>
            public static string GenerateRandomString()
            {
                byte[] randomData = GetRandomData(16);
                long[] longData = new long[2];
                int index = 0;
                longData[0] = Base62Encoder.Convert8BytesToLong(randomData, ref index);
                longData[1] = Base62Encoder.Convert8BytesToLong(randomData, ref index);
                StringBuilder sb = new StringBuilder(longData.Length * 2);
                for (index = 0; index < longData.Length; index++)
                {
                    sb.Append(Base62Encoder.ToBase62(longData[index]));
                }
                return sb.ToString();
            }
        }

        private static string CreateResetPasswordLink(Session session, EcUser user, string baseLink, string urlParam)
        {
            var dal = new PortalUserDataAccess(session.DataSourceName);

            int lastSlash = baseLink.LastIndexOf('/');
            if (lastSlash < 0)
                throw new Exception("Invalid base link");

            // generate the random secret
            string randomString = Randomizer.GenerateRandomString();

            // build the link using the base link (through slash) and the query parameter string
            // to generate the final link for the user
            StringBuilder sb = new StringBuilder(32);
            sb.Append(baseLink.Substring(0, lastSlash));
            if (string.IsNullOrEmpty(urlParam))
                sb.AppendFormat("/RPCallback?key=", urlParam);
            else
                sb.AppendFormat("/RPCallback?{0}&key=", urlParam);
            sb.Append(String.Format("{0:000000}", user.ID));
            sb.Append(randomString);

            // build the user's secret key, which will later be stored in the user record
            StringBuilder s = new StringBuilder(32);
            s.Append(randomString);
            s.Append('-');
            s.Append(DateTime.UtcNow.ToFileTimeUtc().ToString());
            user.ResetPassword = s.ToString();

            dal.UpdateUser(user);

            return sb.ToString();
        }

        /// <summary>
        /// Static version of CreateResetPassword --- used in web host URL should be of the format
        ///   http://<ip-address>:<port>/Meldanix.PlanReviewPortal/RPCallback?key=<user id><random key>
        /// </summary>
        /// <param name="baseLink">base link to prefix, up to its last slash</param>
        /// <returns>link that user can use to reset password</returns>
        public static string CreateResetPasswordLink(Session session, EcUser user, string baseLink)
        {
            return CreateResetPasswordLink(session, user, baseLink, null);
        }

        /// <summary>
        /// Verify the reset key for a user
        /// </summary>
        /// <param name="userID">ID of the user to verify</param>
        /// <param name="resetKey">password reset key, the user ID part followed by a base 62 string</param>
        /// <param name="expirationMinutes">number of minutes that the password is considered good before
        /// considered expired, 0 if no expiration test should be done</param>
        /// <returns>the user ID if key is verified, else 0</returns>
        public static long VerifyResetKey(Session session, long userID, string resetKey, long expirationMinutes)
        {
            if (string.IsNullOrEmpty(resetKey) || (resetKey.Length <= _userIDPartLength + 1))
                return 0;

            if (userID == 0)
            {
                for (int idLength = _userIDPartLength; idLength < resetKey.Length; idLength++)
                {
                    long candidateID;
                    if (!long.TryParse(resetKey.Substring(0, idLength), out candidateID))
                        break;
                    if (candidateID != 0 && VerifyResetKey(session, candidateID, resetKey, expirationMinutes) != 0)
                        return candidateID;
                }
                return 0;
            }
            string idPart = String.Format("{0:000000}", userID);
            if (resetKey.Length <= idPart.Length)
                return 0;
            var dal = new PortalUserDataAccess(session.DataSourceName);
            var user = dal.GetUserById(userID);
            if (user == null)
                return 0;

            string[] parts = user.ResetPassword.Split(new char[] { '-' });
            string passedResetKey = resetKey.Substring(idPart.Length);
            var passwordResetKey = parts[0];
            if (string.Compare(passedResetKey, passwordResetKey, true) != 0)
                return 0;

            if (expirationMinutes > 0)
            {
                DateTime resetTime = DateTime.FromFileTimeUtc(Convert.ToInt64(parts[1]));
                if (DateTime.UtcNow.Subtract(resetTime).TotalMinutes > expirationMinutes)
                    return 0;
            }

            return userID;
        }

        public static string ChangePassword(Session session, string resetKey, string newPassword,
            string passwordSalt, long authVersion)
        {
            var userID = VerifyResetKey(session, 0, resetKey, 0);
            if (userID == 0)
                return "badkey";

            var dal = new PortalUserDataAccess(session.DataSourceName);
            var user = dal.GetUserById(userID);
            user.AuthVersion = authVersion;
            user.UserPassword = newPassword;
            user.UserPasswordSalt = passwordSalt;
            user.SecurityHint = "";
            user.ResetPassword = "";

            dal.UpdateUser(user);

            return "ok";
        }

        /// <summary>
        /// Base 62 is used for our forget password tuple in order to make the tuple somewhat 
        /// un-hackable.
        /// </summary>
        public static class Base62Encoder
        {
            public static string ToBase62(Int64 value)
            {
                return loopRemainder(value);
            }

            private static string loopRemainder(long value)
            {
                Int64 remainder = 0;
                long division = Math.DivRem(value, 62, out remainder);
                if (division != 0)
                    return loopRemainder(division) + ValToChar(remainder).ToString();
                else
                    return ValToChar(remainder).ToString();
            }

            // 0-9 is ASCII 48-57 - no change needed
            // A-Z is ASCII 65-90
            // a-z is ASCII 97-122

            private static char ValToChar(Int64 value)
            {
                int remainder = (int)((UInt64)value % 62);
                if (remainder > 9)
                {
                    int letter = 65 + (remainder - 10);
                    if (letter > 90)
                        letter += 6;
                    if (letter > 122)
                        return '*'; //should never happen
                    return (char)letter;
                }
                else
                    return remainder.ToString()[0];
            }

            public static long Convert8BytesToLong(byte[] data, ref int index)
            {
                long longValue = (long)((UInt64)data[index++] +
                    ((UInt64)data[index++] << 8) +
                    ((UInt64)data[index++] << 16) +
                    ((UInt64)data[index++] << 24) +
                    ((UInt64)data[index++] << 32) +
                    ((UInt64)data[index++] << 40) +
                    ((UInt64)data[index++] << 48) +
                    ((UInt64)data[index++] << 56));
                return longValue;
            }

        }
    }
}
