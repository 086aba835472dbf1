using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Services
{
    internal partial class QueueKeywordBasedLoadBalanceService
    {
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
