using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Meldanix.Common;
using Meldanix.Keywords;
using Meldanix.Logging.Legacy;
using Meldanix.Providers;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Service which performs keyword based load balance operations.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueueKeywordBasedLoadBalanceService))]
    internal partial class QueueKeywordBasedLoadBalanceService : IQueueKeywordBasedLoadBalanceService
    {
        /// <summary>
        /// Constructs and initializes a new instance of the QueueKeywordBasedLoadBalanceService class.
        /// Used by dependency injection.
        /// </summary>
        public QueueKeywordBasedLoadBalanceService()
        {
        }

        /// <summary>
        /// Picks the member list that matches the queue's member type and passes it, with the
        /// keywords, to the overload for that list. A member type other than users or user groups
        /// matches no case, so the method returns null.
        /// </summary>
        public IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue, IEnumerable<IKeyword> keywords)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            IDNamePair idNamePair = null;

            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.Users:
                {
                    ICoreObjectList<IUserInfo> users = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, users, keywords);
                    break;
                }
                case LoadBalanceMemberType.UserGroups:
                {
                    ICoreObjectList<IUserGroupInfo> userGroups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, userGroups, keywords);
                    break;
                }
            }

            return idNamePair;
        }

        /// <summary>
        /// Strips symbols, signs, group separators and letters from a currency string so
        /// decimal.TryParse can read it. It returns false and a zero value when what is left still
        /// fails to parse.
        /// </summary>
        private static bool LegacyParseCurrencyValue(ISession session, string currencyValue, IFormatProvider formatProvider, out decimal decimalValue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(currencyValue, nameof(currencyValue));
            Guard.VerifyArgumentNotNull(formatProvider, nameof(formatProvider));

            // Remove any leading or trailing white space and convert
            // all characters to lowercase
            currencyValue = currencyValue.Trim();
            // Lowercasing lets the currency symbols, which are lowercased the same way, match
            // however the input was cased.
            currencyValue = currencyValue.ToLower();

            // Blank out any possible negative signs
            // Blank out any currency symbols
            // Blank out any commas
            // Add a leading minus sign if necessary

            // Start by blanking out the currency symbols

            // String for temporarily holding our currency 
            // symbols as we look for them in our value string
            string currentSymbol = string.Empty;

            // Get the current number of format
            NumberFormatInfo numberFormat = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));
            // The provider's currency symbol is removed first, then the current culture's symbol,
            // so input written in either culture loses its symbol.
            currentSymbol = numberFormat.CurrencySymbol;

            // Replace the currency symbal for the number order in the provider
            currencyValue = currencyValue.Replace(currentSymbol.ToLower(), string.Empty);

            // Replace the current culture symbol
            currentSymbol = ((NumberFormatInfo)CultureInfo.CurrentCulture.GetFormat(typeof(NumberFormatInfo))).CurrencySymbol;
            currencyValue = currencyValue.Replace(currentSymbol.ToLower(), string.Empty);

            // Identify and remove negative signs (minus)
            bool negSignFound = currencyValue.Contains("-") || currencyValue.Contains("(");
            // The negative sign has already been recorded, so every minus and parenthesis can be
            // dropped. A single minus is put back at the front at the end.
            currencyValue = currencyValue.Replace("-", string.Empty);
            currencyValue = currencyValue.Replace("(", string.Empty);
            currencyValue = currencyValue.Replace(")", string.Empty);

            // Remove any commas
            currencyValue = currencyValue.Replace(numberFormat.CurrencyGroupSeparator, string.Empty);

            // Make sure decimal is set as decimal, if it is not (comma) and
            // dollar sign is not used then it is invalid
            bool validCurrency = true;
            string newDecimalSymbol = numberFormat.CurrencyDecimalSeparator;

            // If the decimal separator starts with a dollar sign, the input is marked as not a
            // plain dollar value, and a comma takes the dollar sign's place as the separator.
            if (newDecimalSymbol.Length > 0 && newDecimalSymbol[0] == '$')
            {
                validCurrency = false;
                newDecimalSymbol = newDecimalSymbol.Replace('$', ',');
            }
            // The culture's decimal separator becomes "." before the final parse.
            currencyValue = currencyValue.Replace(newDecimalSymbol, ".");

            #region Other Currency Symbols
            // This routine purges other currency symbology

            // Dollar symbol
            currentSymbol = "$";
            // The dollar sign is kept when the decimal separator began with one.
            if (validCurrency)
            {
                currencyValue = currencyValue.Replace(currentSymbol, string.Empty);
            }

            currentSymbol = currentSymbol.Replace('$', (Char)128);
            currencyValue = currencyValue.Replace(currentSymbol, string.Empty);

            currentSymbol = currentSymbol.Replace((Char)128, '\\');
            currencyValue = currencyValue.Replace(currentSymbol, string.Empty);

            // Yuan symbol
            currentSymbol = currentSymbol.Replace('\\', (Char)165);
            currencyValue = currencyValue.Replace(currentSymbol, string.Empty);

            // Pound symbol
            currentSymbol = currentSymbol.Replace((Char)165, (Char)163);
            currencyValue = currencyValue.Replace(currentSymbol, string.Empty);
            #endregion

            #region Letter Characters
            // This routine purges any alphabetic characters

            int nCharCntr = 0;
            // The counter stays put after a removal, because the next character moves into the
            // same index.
            while (nCharCntr < currencyValue.Length)
            {
                if (char.IsLetter(currencyValue[nCharCntr]))
                {
                    // Purge the character and do not increment the counter
                    currencyValue = currencyValue.Remove(nCharCntr, 1);
                }
                else
                {
                    // Advance one character - we did not need to purge
                    nCharCntr++;
                }
            }

            #endregion

            // Remove any leading/trailing white space
            currencyValue = currencyValue.Trim();

            // if negative then prefix string with '-'
            if (negSignFound)
            {
                currencyValue = currencyValue.Insert(0, "-");
            }

            // The parse uses the invariant culture, since the decimal separator is now ".". "(1,234.50)" in a
            // dollar culture becomes "-1234.50".
            return decimal.TryParse(currencyValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue);
        }

        /// <summary>
        /// The member of the first setting, in the queue's setting order, that one of the item's
        /// keywords of the setting's keyword type meets. Settings whose member is not in the list
        /// are skipped; no match gives null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, ICoreObjectList<T> members, IEnumerable<IKeyword> keywords)
            where T : ICoreObjectIndexedById
        {
            if (members == null)
            {
                return null;
            }

            foreach (var setting in queue.LoadBalanceConfiguration.Settings ?? Enumerable.Empty<Workflow.LoadBalancer.ILoadBalanceSetting>())
            {
                if (!keywords.Any(o => o != null && o.KeywordType != null && o.KeywordType.ID == setting.KeywordTypeID
                                       && KeywordMatches(session, o, setting.KeyOperator, setting.KeywordValue ?? string.Empty)))
                {
                    continue;
                }

                T member = members.Find(setting.ID);
                if (member != null)
                {
                    string name = (member as ICoreObjectIndexedByName)?.Name ?? (member as ICoreObjectIndexedByNonUniqueName)?.Name;
                    return new IDNamePair(member.ID, name);
                }
            }

            return null;
        }

        /// <summary>
        /// Blank tests and text tests (begins with, ends with, contains; case ignored) read the
        /// keyword's unmasked text. The other operators compare as currency for currency keywords,
        /// else as numbers or dates when both values read as such, else as text with case ignored.
        /// </summary>
        private static bool KeywordMatches(ISession session, IKeyword keyword, OperatorType keyOperator, string settingValue)
        {
            string value = keyword.IsBlank ? string.Empty : (keyword.LocalizedStringWithoutSecurityMasking ?? string.Empty);
            switch (keyOperator)
            {
                case OperatorType.IsBlank:
                    return keyword.IsBlank;
                case OperatorType.IsNotBlank:
                    return !keyword.IsBlank;
                case OperatorType.BeginsWith:
                    return value.StartsWith(settingValue, StringComparison.CurrentCultureIgnoreCase);
                case OperatorType.DoesNotBeginWith:
                    return !value.StartsWith(settingValue, StringComparison.CurrentCultureIgnoreCase);
                case OperatorType.EndsWith:
                    return value.EndsWith(settingValue, StringComparison.CurrentCultureIgnoreCase);
                case OperatorType.DoesNotEndWith:
                    return !value.EndsWith(settingValue, StringComparison.CurrentCultureIgnoreCase);
                case OperatorType.Contains:
                    return value.IndexOf(settingValue, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }

            if (keyword.IsBlank)
            {
                return false;
            }

            int comparison;
            if ((keyword.DataType == KeywordDataType.Currency || keyword.DataType == KeywordDataType.SpecificCurrency)
                && LegacyParseCurrencyValue(session, value, CultureInfo.CurrentCulture, out decimal itemAmount)
                && LegacyParseCurrencyValue(session, settingValue, CultureInfo.CurrentCulture, out decimal settingAmount))
            {
                comparison = itemAmount.CompareTo(settingAmount);
            }
            else if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal itemNumber)
                     && decimal.TryParse(settingValue, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal settingNumber))
            {
                comparison = itemNumber.CompareTo(settingNumber);
            }
            else if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime itemDate)
                     && DateTime.TryParse(settingValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime settingDate))
            {
                comparison = itemDate.CompareTo(settingDate);
            }
            else
            {
                comparison = string.Compare(value, settingValue, StringComparison.CurrentCultureIgnoreCase);
            }

            return LoadBalanceOperatorComparison.Matches(keyOperator, comparison);
        }
    }
}
