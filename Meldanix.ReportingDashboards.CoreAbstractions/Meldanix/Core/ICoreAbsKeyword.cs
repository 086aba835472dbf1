/*
 * Acts on keywords that are passed in: every member takes a Meldanix.Keywords.IKeyword as its
 * first argument. Values can be written as typed values through SetValue<T>, as localized or
 * normalized strings, or cleared with SetBlank. They can be read as typed values through
 * GetValue<T>, as an ICoreAbsKeywordValue, or as localized text with or without security masking.
 * set_CurrencyFormat attaches a currency format to the keyword.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Logging;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsKeyword
   {
      #region Properties
      void set_CurrencyFormat(global::Meldanix.Keywords.IKeyword keywordIn, ICurrencyFormat currencyFormat);
        string get_LocalizedString(global::Meldanix.Keywords.IKeyword keywordIn);
        ICoreAbsKeywordValue get_Value(global::Meldanix.Keywords.IKeyword keywordIn);
        void SetValue<T>(global::Meldanix.Keywords.IKeyword keywordIn, T value);
        void SetLocalizedString(global::Meldanix.Keywords.IKeyword keywordIn, string value);
        void SetNormalizedString(global::Meldanix.Keywords.IKeyword keywordIn, string value);
        void SetBlank(global::Meldanix.Keywords.IKeyword keywordIn);
        string get_LocalizedStringWithSecurityMasking(global::Meldanix.Keywords.IKeyword keywordIn);

        #endregion

        #region Methods

        T GetValue<T>(global::Meldanix.Keywords.IKeyword keywordIn);
      #endregion
   }
}
