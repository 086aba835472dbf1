/*
 * Builds the configuration report rows for the upload-to-DocuSign action from its stored key/value
 * configuration. The "Flags" bitmask is read once and turned into three checkbox rows, one per
 * bit. Three boolean switches then decide whether a name/value row is added for the subject, the
 * body and the redirect URL, each naming the property that supplies the value. Rows are produced
 * with yield return, so the configuration is read only as the caller enumerates, and they always
 * come in the same order: the three checkboxes, then the subject, body and redirect rows.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // A missing "Flags" entry gives 0, so all three checkboxes are then reported
            // unchecked.
            long lFlags = 0;
            args.Configuration.TryGetValue("Flags", out lFlags);

            // Each checkbox tests one bit on its own. For example, a Flags value with only the
            // embedded-send bit set reports that box checked and the other two unchecked.
            bool embeddedSend = FlagUtility.IsFlagSet(lFlags, ActionFlags.DocuSignEmbeddedSend);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DOCUSIGN_EMBEDDED_SEND"), embeddedSend);

            bool displayHtml = FlagUtility.IsFlagSet(lFlags, ActionFlags.DoucSignEmbeddedDisplayHtml);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DOCUSIGN_DISPLAY_HTML"), displayHtml);

            bool suppressNotify = FlagUtility.IsFlagSet(lFlags, ActionFlags.DocusignSuppressNotifications);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DOCUSIGN_SUPPRESS_NOTIFICATIONS"), suppressNotify);

            // These switches default to false when absent, so a property-name row is reported only
            // when its switch is explicitly set.
            bool subject_isFromProperty = false;
            args.Configuration.TryGetValue("IsSubjectFromProp", out subject_isFromProperty);

            bool body_isFromProperty = false;
            args.Configuration.TryGetValue("IsBodyFromProp", out body_isFromProperty);

            bool redirectUrl_isFromProperty = false;
            args.Configuration.TryGetValue("IsRedirectUrlFromProp", out redirectUrl_isFromProperty);

            if (subject_isFromProperty)
            {
                // The indexer is used instead of TryGetValue, so the property-name key is expected
                // whenever its switch is on.
                string propName = (string)args.Configuration["SubjectPropertyName"];
                // Passing propName to GetString builds the "from property" text with that name, so
                // the row shows which property supplies the subject line.
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_EMAIL_SUBJECT_LINE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propName));
            }

            if (body_isFromProperty)
            {
                string propName = (string)args.Configuration["BodyPropertyName"];
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_EMAIL_BODY"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propName));
            }

            // The redirect URL row is built the same way as the subject and body rows, but under
            // the DocuSign redirect label rather than an email label.
            if (redirectUrl_isFromProperty)
            {
                string propName = (string)args.Configuration["RedirectUrlPropertyName"];
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DOCUSIGN_REDIRECT_REPORT"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propName));
            }
        }
    }
}
