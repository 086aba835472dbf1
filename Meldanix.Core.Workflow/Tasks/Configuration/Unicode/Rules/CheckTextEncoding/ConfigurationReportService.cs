/*
 * Builds the configuration report for the check-encoding rule. It reads the stored numeric
 * TextEncoding setting and yields a single localized name/value row. The number is matched against
 * a fixed list of code page values, and anything not listed is shown as an empty string. The
 * mapping is the same one used by the set-encoding action's report.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using System.Collections.Generic;
using System.Text;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // The success flag of TryGetValue is ignored, so the out value is passed on whether or
            // not the key was found.
            args.Configuration.TryGetValue("TextEncoding", out long encoding);

            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TEXTENCODING"), GetLocalizedEncodingName(encoding));
        }

        private string GetLocalizedEncodingName(long encoding)
        {
            // 0 maps to the default label, which matches the value ConfigurationService stores.
            // For example, 1251 yields the Cyrillic label and 1201 yields the UTF-16 big-endian
            // label.
            switch (encoding)
            {
                case 0L: return Strings.GetString("STR_RC_DEFAULT");
                case 1253L: return Strings.GetString("STR_RC_ENCODING_GREEK");
                case 1250L: return Strings.GetString("STR_RC_ENCODING_CENTRAL_EUROPEAN");
                case 1251L: return Strings.GetString("STR_RC_ENCODING_CYRILLIC");
                case 1252L: return Strings.GetString("STR_RC_ENCODING_WESTERN_EUROPEAN");
                case 950L: return Strings.GetString("STR_RC_ENCODING_CHINESE_TRADITIONAL_BIG5");
                case 932L: return Strings.GetString("STR_RC_ENCODING_JAPANESE");
                case 949L: return Strings.GetString("STR_RC_ENCODING_KOREAN");
                case 936L: return Strings.GetString("STR_RC_ENCODING_CHINESE_SIMPLIFIED_GB2312");
                case 1256L: return Strings.GetString("STR_RC_ENCODING_ARABIC");
                case 1255L: return Strings.GetString("STR_RC_ENCODING_HEBREW");
                case 1254L: return Strings.GetString("STR_RC_ENCODING_TURKISH");
                case 874L: return Strings.GetString("STR_RC_ENCODING_THAI");
                case 65001L: return Strings.GetString("STR_RC_ENCODING_UNICODE_UTF8");
                case 1200L: return Strings.GetString("STR_RC_ENCODING_UNICODE_UTF16LE");
                case 1201L: return Strings.GetString("STR_RC_ENCODING_UNICODE_UTF16BE");
            }

            // Reached for any unlisted value, for example 1257, which then appears blank in the
            // report.
            return string.Empty;
        }
    }
}
