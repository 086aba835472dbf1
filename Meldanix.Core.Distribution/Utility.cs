/*
 * Helpers for distribution code. Two methods estimate string sizes in bytes, counting characters
 * above code 255 as two bytes. Another converts a text value to a keyword's expected format before
 * setting it, and another chooses the sender address for outgoing mail. GetCharCountForByteLength
 * uses the same counting rule as GetHardByteCount, so it finds how many leading characters fit
 * within a byte limit as GetHardByteCount measures it.
 */
using System;
using System.Net.Mail;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

namespace Meldanix.Core.Distribution
{

    /// <summary>
    /// Common methods.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// A convenient method that returns the size, in bytes, consumed by the given string.
        /// </summary>
        /// <param name="source">The source string to examine</param>
        /// <returns>count</returns>
        public static long GetHardByteCount(this string source)
        {
            // Each char counts as one byte, plus one more when its code is above 255. For example,
            // 'aé中' gives 1 + 1 + 2 = 4, since é is 233. The two halves of a surrogate pair each
            // count as two.
            int count = 0;
            foreach (char c in source)
            {
                if (c > 255)
                {
                    count++;
                }

                count++;
            }

            return count;
        }

        /// <summary>
        /// A convient method that returns the number of characters that comprise the provided
        /// length, in bytes.  Could be more or less than the input length.
        /// </summary>
        public static long GetCharCountForByteLength(this string source, long maxlen)
        {
            int byteCount = 0;
            int charCount = 0;

            foreach (char c in source)
            {
                if (c > 255)
                {
                    byteCount++;
                }

                byteCount++;

                // The limit is checked after the current char's bytes are added, so the char that
                // would exceed it is left out. For 'ab中' with maxlen 3, a and b reach 2 bytes,
                // then 中 reaches 4, which is over 3, so the result is 2.
                if (byteCount > maxlen)
                {
                    return charCount;
                }

                charCount++;
            }

            // When the whole string fits, the result is its full length.
            return charCount;
        }

        /// <summary>
        /// Converts and sets the provided value on the applicable keyword
        /// </summary>
        public static void FormatKeywordValue(Session session, Keyword keyword, string keywordValue)
        {
            // A null or empty value leaves the keyword untouched.
            if (!keywordValue.IsNullOrEmpty())
            {
                if (keyword.CurrencyFormatID != 0L)
                {
                    // A keyword with a nonzero currency format ID gets that format from the
                    // session's provider before its value is set.
                    keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(keyword.CurrencyFormatID);
                }

                if (keyword.DataType == Meldanix.Keywords.KeywordDataType.Currency || keyword.DataType == Meldanix.Keywords.KeywordDataType.NamedCurrency)
                {
                    // Commas become dots, so '1,50' becomes '1.50'.
                    keywordValue = keywordValue.Replace(",", ".");
                }
                else if (keyword.DataType == Meldanix.Keywords.KeywordDataType.Date || keyword.DataType == Meldanix.Keywords.KeywordDataType.SmartDate)
                {
                    DateTime temp;
                    // A date that fails to parse is passed on unchanged to the setter below. A
                    // parsed date is rewritten with the short date pattern for Date and the short
                    // date-time pattern for SmartDate.
                    if (DateTime.TryParse(keywordValue, out temp))
                    {
                        DateTimeFormat format = keyword.DataType == Meldanix.Keywords.KeywordDataType.Date ? DateTimeFormat.ShortDate : DateTimeFormat.ShortDateTime;
                        keywordValue = DateTimeFormatUtility.GetDateFormatString(format);
                        keywordValue = temp.ToString(keywordValue);
                    }
                }

                // Truncation runs after reformatting, so it measures the final string. A
                // 12-character value with a maximum length of 10 keeps its first 10 characters and
                // logs a warning showing both versions.
                if (keyword.KeywordType.MaximumLength < keywordValue.Length)
                {
                    int oldLength = keywordValue.Length;
                    int newLength = (int)keyword.KeywordType.MaximumLength;
                    string newValue = keywordValue.Substring(0, newLength);
                    WarningLogWriter.Write("Value for keyword '{0}' was truncated from length {1} ('{2}') to {3} ('{4}').", new object[] { keyword.KeywordType.Name, oldLength, keywordValue, newLength, newValue });
                    keywordValue = newValue;
                }

                // Alphanumeric types go through the localized setter, and every other type goes
                // through the normalized one.
                if (keyword.DataType == Meldanix.Keywords.KeywordDataType.AlphaNumeric || keyword.DataType == Meldanix.Keywords.KeywordDataType.MultiLineAlphaNumeric)
                {
                    // A failed set is reported only if the keyword type is not security masked or
                    // the session's user may override field security. Otherwise the failure passes
                    // silently.
                    if (!keyword.TrySetLocalizedString(keywordValue) &&
                        (!keyword.KeywordType.IsSecurityMasked || User.AccessPermissions(session, Meldanix.ClientPrivilege.CanOverrideFieldSecurity)))
                    {
                        ErrorViewerWriter.WriteMessage("Value '{0}' could not be set on keyword type #{1}. Attempted format: '{2}'", new object[] { keywordValue,
                                                                                                                                                    keyword.KeywordType.ID,
                                                                                                                                                    keyword.DataType.ToString() });
                    }
                }
                else
                {
                    if (!keyword.TrySetNormalizedString(keywordValue))
                    {
                        if (!keyword.KeywordType.IsSecurityMasked || User.AccessPermissions(session, Meldanix.ClientPrivilege.CanOverrideFieldSecurity))
                        {
                            ErrorViewerWriter.WriteMessage("Value '{0}' could not be set on keyword type #{1}. Attempted format: '{2}'", new object[] { keywordValue,
                                                                                                                                                        keyword.KeywordType.ID,
                                                                                                                                                        keyword.DataType.ToString() });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the email address that will be used for all distributions.
        /// </summary>
        public static MailAddress GetSenderAddress(Session session, EmailDistributionInfo details, long userID, DistributionServiceSettings settings)
        {
            // Missing settings are a configuration error, reported with the data source name.
            if (settings == null)
            {
                throw new InvalidConfigurationException(Meldanix.Localization.Strings.GetString("STR_DISTRIBUTIONSERVICE_NO_SETTINGS", session.DataSourceName));
            }

            MailAddress sender = null;
            // Attempt to grab the sender from the email passed to the distribution service, otherwise, use the configuration, or the user settings
            if (details == null || string.IsNullOrEmpty(details.Sender))
            {
                // The sender is chosen in this order: the sender on the distribution details, then
                // the configured sender address, then the email address and display name of the
                // user with userID.
                if (settings.SenderEmailAddress == null)
                {
                    // Try to resolve the user sender address
                    User user = null;
                    // Any exception here, whether from loading the user or from MailAddress
                    // rejecting the user's email, becomes a configuration error. It names the
                    // user, or the user ID if the user could not be loaded.
                    try
                    {
                        user = User.FromID(session.DataSourceName, userID);
                        sender = new MailAddress(user.EmailAddress, user.DisplayName);
                    }
                    catch
                    {
                        throw new InvalidConfigurationException(Meldanix.Localization.Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_USER_EMAIL_FORMAT", user != null ? user.Name : userID.ToString()));
                    }
                }
                else
                {
                    sender = settings.SenderEmailAddress;
                }
            }
            else
            {
                // Attempt to create a sender mail address object
                try
                {
                    // The details sender is parsed as a full address string, so it may include a
                    // display name. A malformed value becomes a configuration error that quotes
                    // the text.
                    sender = new MailAddress(details.Sender);
                }
                catch
                {
                    throw new InvalidConfigurationException(Meldanix.Localization.Strings.GetString("STR_DISTRIBUTIONSERVICE_INVALID_SENDER_EMAIL_FORMAT", details.Sender));
                }
            }

            return sender;
        }
    }
}
