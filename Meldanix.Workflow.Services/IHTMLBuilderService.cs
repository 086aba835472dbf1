/*
 * Builds HTML form markup as strings for interactive prompts: message and question boxes, data
 * input, note creation, password entry, approver and user selection, and agenda items. Each
 * builder takes the session as its first argument, and most of the remaining arguments carry the
 * instructions, captions or choices shown on the form.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Services {
    public interface IHTMLBuilderService {
        string CreateMessageBoxForm(ISession session, string message);

        string CreateQuestionBoxForm(
            ISession session, 
            string message,
            bool includeCancel, 
            string yesCaption, 
            string noCaption,
            string cancelCaption);

        string CreateInputHtmlForm(
            ISession session, 
            string instructions,
            IWorkItem workItem,
            IEnumerable<IFormField> displayItems, 
            bool fillInValues, 
            bool includeCancelButton,
            IPropertyBag propertyBag);

        string CreateCreateNoteForm(
            ISession session,
            string noteText,
            bool editNoteText,
            bool includePageNumber,
            bool allowCancel);

        string CreatePasswordPromptForm(ISession session, string instructions);

        /// <summary>
        /// Approver choices are pairs of strings; the replaced list and its label are optional and
        /// default to null and an empty string.
        /// </summary>
        string CreateApproverSelectionForm(
            ISession session,
            String instructions,
            string replaceWithLabel,
            IEnumerable<Tuple<string, string>> nameAndValueList,
            string replacedLabel = "",
            IEnumerable<Tuple<string, string>> replacedNameAndValueList = null);

        /// <summary>
        /// Each member choice pairs a long with a string, unlike the string pairs used for
        /// approvers.
        /// </summary>
        string CreateLBUserSelectionForm(ISession session, String instructions, IEnumerable<Tuple<long, String>> memberList);

        string CreateAgendaItemPromptForm(ISession session, string instructions);
    }
}
