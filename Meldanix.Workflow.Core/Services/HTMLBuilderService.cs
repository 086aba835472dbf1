using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Meldanix.Common.Core.Forms;
using Meldanix.Localization;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Guard = Meldanix.Workflow.Shared.Guard;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// The HTML forms the workflow prompts show (message and question boxes, input forms, note,
    /// password, approver and user selection, agenda item prompts). Each is one form whose posted
    /// fields are read back as <see cref="PostData"/>: the buttons are named as
    /// <see cref="PostData.GetFormResult"/> reads them (OBBTN_OK / OBBTN_YES positive, OBBTN_NO
    /// negative, OBBTN_CANCEL abort), keyword fields OBKey__id_n and property fields by the
    /// property's name, as HTMLServices reads them.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IHTMLBuilderService))]
    internal class HTMLBuilderService : IHTMLBuilderService
    {
        internal const string OkButton = "OBBTN_OK";
        internal const string YesButton = "OBBTN_YES";
        internal const string NoButton = "OBBTN_NO";
        internal const string CancelButton = "OBBTN_CANCEL";

        public string CreateMessageBoxForm(ISession session, string message)
        {
            var form = new StringBuilder();
            AppendText(form, message);
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            return Form(form);
        }

        public string CreateQuestionBoxForm(ISession session, string message, bool includeCancel, string yesCaption, string noCaption, string cancelCaption)
        {
            var form = new StringBuilder();
            AppendText(form, message);
            AppendButton(form, YesButton, Caption(yesCaption, "STR_RC_YES"));
            AppendButton(form, NoButton, Caption(noCaption, "STR_RC_NO"));
            if (includeCancel)
            {
                AppendButton(form, CancelButton, Caption(cancelCaption, "STR_RC_CANCEL"));
            }
            return Form(form);
        }

        /// <summary>
        /// One row per field: constant text is shown, a keyword field is named OBKey__id_1 and a
        /// property field by its property name. With fillInValues a keyword field holds the work
        /// item's first value of that keyword, a property field the bag's value.
        /// </summary>
        public string CreateInputHtmlForm(ISession session, string instructions, IWorkItem workItem, IEnumerable<IFormField> displayItems,
            bool fillInValues, bool includeCancelButton, IPropertyBag propertyBag)
        {
            var form = new StringBuilder();
            AppendText(form, instructions);
            form.Append("<table>");
            foreach (IFormField field in displayItems ?? Enumerable.Empty<IFormField>())
            {
                form.Append("<tr><td>").Append(Encode(field.DisplayName)).Append("</td><td>");
                if (field.FieldType == FieldType.Constant)
                {
                    form.Append("</td></tr>");
                    continue;
                }

                bool isKeyword = field.FieldType == FieldType.Keyword || field.FieldType == FieldType.KeywordGroup;
                string name = isKeyword ? HTMLUtil.MakeKeywordFieldNameWithID(field.KeyTypeID, 1) : field.PropertyName;
                string value = fillInValues ? FieldValue(session, workItem, propertyBag, field, isKeyword) : null;
                string flags = (field.IsReadOnly ? " readonly=\"readonly\"" : string.Empty) + (field.IsRequired ? " required=\"required\"" : string.Empty);
                if (field.MultipleRows)
                {
                    form.AppendFormat(CultureInfo.InvariantCulture, "<textarea name=\"{0}\" rows=\"{1}\"{2}>{3}</textarea>",
                        Encode(name), Math.Max(field.NumRows, 1), flags, Encode(value));
                }
                else
                {
                    form.AppendFormat("<input type=\"text\" name=\"{0}\" value=\"{1}\"{2}/>", Encode(name), Encode(value), flags);
                }
                form.Append("</td></tr>");
            }
            form.Append("</table>");
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            if (includeCancelButton)
            {
                AppendButton(form, CancelButton, Strings.GetString("STR_RC_CANCEL"));
            }
            return Form(form);
        }

        /// <summary>
        /// The note text (NoteText, read-only unless editNoteText) and, when asked, the page
        /// number (PageNumber), the fields a CreateNote suspended task carries back.
        /// </summary>
        public string CreateCreateNoteForm(ISession session, string noteText, bool editNoteText, bool includePageNumber, bool allowCancel)
        {
            var form = new StringBuilder();
            form.AppendFormat("<textarea name=\"NoteText\" rows=\"5\"{0}>{1}</textarea>",
                editNoteText ? string.Empty : " readonly=\"readonly\"", Encode(noteText));
            if (includePageNumber)
            {
                form.Append("<br/>").Append(Encode(Strings.GetString("STR_RC_PAGE"))).Append(" <input type=\"text\" name=\"PageNumber\" value=\"\"/>");
            }
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            if (allowCancel)
            {
                AppendButton(form, CancelButton, Strings.GetString("STR_RC_CANCEL"));
            }
            return Form(form);
        }

        /// <summary>
        /// The instructions (the task list's password text) and one password field, Password.
        /// </summary>
        public string CreatePasswordPromptForm(ISession session, string instructions)
        {
            var form = new StringBuilder();
            AppendText(form, instructions);
            form.Append("<input type=\"password\" name=\"Password\" value=\"\"/>");
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            AppendButton(form, CancelButton, Strings.GetString("STR_RC_CANCEL"));
            return Form(form);
        }

        /// <summary>
        /// A list named User of the approvers to choose (values "u_id" / "r_id"), and with a
        /// replaced list a second one named ReplacedUser, the fields AddApprover and
        /// ReplaceApprovalUser read. Cancel posts OBBTN_NO, which they take as the abort.
        /// </summary>
        public string CreateApproverSelectionForm(ISession session, string instructions, string replaceWithLabel,
            IEnumerable<Tuple<string, string>> nameAndValueList, string replacedLabel = "",
            IEnumerable<Tuple<string, string>> replacedNameAndValueList = null)
        {
            var form = new StringBuilder();
            AppendText(form, instructions);
            if (replacedNameAndValueList != null)
            {
                AppendSelect(form, replacedLabel, "ReplacedUser", replacedNameAndValueList);
            }
            AppendSelect(form, replaceWithLabel, "User", nameAndValueList);
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            AppendButton(form, NoButton, Strings.GetString("STR_RC_CANCEL"));
            return Form(form);
        }

        /// <summary>
        /// A list named SelectedID of the load balancing members, by ID, shown by display name.
        /// </summary>
        public string CreateLBUserSelectionForm(ISession session, string instructions, IEnumerable<Tuple<long, string>> memberList)
        {
            var form = new StringBuilder();
            AppendText(form, instructions);
            AppendSelect(form, null, "SelectedID", (memberList ?? Enumerable.Empty<Tuple<long, string>>())
                .Select(m => Tuple.Create(m.Item2, m.Item1.ToString(CultureInfo.InvariantCulture))));
            AppendButton(form, OkButton, Strings.GetString("STR_RC_OK"));
            AppendButton(form, CancelButton, Strings.GetString("STR_RC_CANCEL"));
            return Form(form);
        }

        /// <summary>
        /// Asks whether to create the agenda item: Yes or No.
        /// </summary>
        public string CreateAgendaItemPromptForm(ISession session, string instructions)
        {
            var form = new StringBuilder();
            AppendText(form, instructions);
            AppendButton(form, YesButton, Strings.GetString("STR_RC_YES"));
            AppendButton(form, NoButton, Strings.GetString("STR_RC_NO"));
            return Form(form);
        }

        private static string FieldValue(ISession session, IWorkItem workItem, IPropertyBag propertyBag, IFormField field, bool isKeyword)
        {
            object value = null;
            if (isKeyword)
            {
                var keywordItem = workItem == null ? null
                    : ServiceProvider.GetRequiredService<ITaskExecutionWorkItemUtils>().GetWorkItemAs<IWorkItemWithKeywords>(workItem);
                if (keywordItem != null)
                {
                    value = ServiceProvider.GetRequiredService<ITaskExecutionKeywordUtils>()
                        .GetWorkItemKeywordValues(session, keywordItem, field.KeyTypeID, false).FirstOrDefault();
                }
            }
            else if (propertyBag != null && !string.IsNullOrEmpty(field.PropertyName))
            {
                ((IDictionary<string, object>)propertyBag).TryGetValue(field.PropertyName, out value);
            }

            if (value is IEnumerable list && !(value is string))
            {
                value = list.Cast<object>().FirstOrDefault();
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private static string Caption(string caption, string defaultKey)
        {
            return string.IsNullOrEmpty(caption) ? Strings.GetString(defaultKey) : caption;
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }

        private static void AppendText(StringBuilder form, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                form.Append("<p>").Append(Encode(text).Replace("\r\n", "<br/>").Replace("\n", "<br/>")).Append("</p>");
            }
        }

        private static void AppendButton(StringBuilder form, string name, string caption)
        {
            form.AppendFormat("<input type=\"submit\" name=\"{0}\" value=\"{1}\"/>", name, Encode(caption));
        }

        private static void AppendSelect(StringBuilder form, string label, string name, IEnumerable<Tuple<string, string>> nameAndValues)
        {
            if (!string.IsNullOrEmpty(label))
            {
                form.Append("<p>").Append(Encode(label)).Append("</p>");
            }
            form.AppendFormat("<select name=\"{0}\">", name);
            foreach (Tuple<string, string> option in nameAndValues ?? Enumerable.Empty<Tuple<string, string>>())
            {
                form.AppendFormat("<option value=\"{0}\">{1}</option>", Encode(option.Item2), Encode(option.Item1));
            }
            form.Append("</select>");
        }

        private static string Form(StringBuilder content)
        {
            return "<form method=\"post\">" + content + "</form>";
        }
    }
}
