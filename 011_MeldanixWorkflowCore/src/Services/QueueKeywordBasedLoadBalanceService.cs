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

            // The parse uses the current culture rather than formatProvider. "(1,234.50)" in a
            // dollar culture becomes "-1234.50".
            return decimal.TryParse(currencyValue, out decimalValue);
        }
    }
}
