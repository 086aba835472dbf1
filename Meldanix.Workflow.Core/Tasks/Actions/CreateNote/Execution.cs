/*
 * Runs the workflow action that creates a note on a document, either directly or by suspending the
 * task so a client can collect input and resuming it afterwards. Execute picks the target
 * documents (the work item itself, or each item of a related-item query), and InternalExecute
 * builds the note from configuration, checks its flavor against the document's content, picks a
 * page and either adds the note or returns a CreateNoteSuspendedTask holding the note's geometry
 * and display flags. Resume rebuilds the note from that suspended task through
 * CreateNoteFromResumeTask and adds it. For related items it then continues the same open
 * enumerator from where the suspension stopped, and suspends again if another item needs input.
 * While a suspension is pending, the suspended task owns the enumerator; Execute and Resume
 * dispose it when a loop ends without a new suspension.
 */
using Meldanix.Core;
using Meldanix.Expressions;
using Meldanix.Expressions.Extensions;
using Meldanix.Logging;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateNote;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using static Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreateNote
{
    /// <summary>
    /// Task execution for the create-note action. The base type's generic arguments tie it to
    /// TaskConfiguration and IWorkItem items, which are converted to Meldanix.Core.Document before
    /// any note work.
    /// </summary>
    internal class Execution :
        ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Injected services: work-item, keyword and property-bag helpers, property lookup,
        /// text-mask expansion, and the HTML form builder used when the task suspends for user
        /// input.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly ITextFormatterProvider _textFormatterProvider;
        private readonly IHTMLBuilderService _htmlBuilder;

        /// <summary>
        /// Each dependency passes a guard before it is stored, so a null argument fails at
        /// construction rather than during execution.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ITextFormatterProvider textFormatterProvider, IHTMLBuilderService htmlBuilder)
            : base()
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(htmlBuilder, nameof(htmlBuilder));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _textFormatterProvider = textFormatterProvider;
            _htmlBuilder = htmlBuilder;
        }

        /// <summary>
        /// Returns ExecutionResult.None when nothing is suspended, False when a note flavor does
        /// not fit a document, or a suspend result whose task must later reach Resume. With a
        /// related-item configuration, notes go on each related document in turn; otherwise the
        /// note goes on the work item itself, but only if its keywords are not read-only.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, nameof(item));
            // Queue may be null; it is only passed down to the text formatter, which reads
            // queue?.LifeCycle.
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast requires the concrete session type; any other ISession implementation
            // throws InvalidCastException here.
            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;
            Meldanix.Core.Document primaryDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);

            ExecutionResult result = ExecutionResult.None;
            if (configuration.RelatedConfiguration != null)
            {
                // Status starts as Error so that an exception thrown during the lookup or the loop
                // leaves the task marked as failed.
                args.LastExecutionStatus = LastExecutionStatus.Error;
                bool relatedItemsFound = false;
                Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults relatedItems = null;
                
                try
                {
                    // The results are consumed as an enumerator: MoveNext advances and Current is
                    // the item in hand. This lets a suspension resume later at the same position.
                    relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration);
                    while (relatedItems.MoveNext())
                    {
                        relatedItemsFound = true;

                        Meldanix.Core.Document relatedItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(relatedItems.Current);
                        // The note is built from primaryDocument, so its configuration and text
                        // masks are evaluated against the work item, but it is placed on
                        // relatedItem.
                        result = InternalExecute(session, primaryDocument, relatedItem, queue, configuration, args);
                        if (result.Type == ExecutionResultType.Suspend)
                        {
                            ((CreateNoteSuspendedTask)result.SuspendedTask).RelatedItems = relatedItems;
                            // Stops at the first item that needs user input. The enumerator is
                            // handed to the suspended task so Resume can add this item's note and
                            // then call MoveNext for the remaining items.
                            break;
                        }
                    }
                    // Success depends only on whether the query returned at least one item. An
                    // empty result leaves the status at Error and the result at None.
                    if (relatedItemsFound)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Error;
                    }
                }
                finally
                {
                    // The enumerator must not be disposed once it belongs to a suspended task,
                    // because Resume still reads Current and calls MoveNext on it.
                    if (result.Type != ExecutionResultType.Suspend && relatedItems != null)
                    {
                        relatedItems.Dispose();
                    }
                }
            }
            else if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                // Reached only when the work item's keywords are writable. If they are read-only,
                // nothing is created, the result stays None and args.LastExecutionStatus is left
                // untouched.
                result = InternalExecute(session, primaryDocument, primaryDocument, queue, configuration, args);
            }

            return result;
        }

        /// <summary>
        /// Called with the suspended task produced by Execute or by an earlier Resume. Continue
        /// adds the note built from the user's answers and then processes any remaining related
        /// items. Any other result sets the status to Error, and Cancel also returns BreakAll
        /// instead of the loop's result.
        /// </summary>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask genResumedTask)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, nameof(item));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(genResumedTask, nameof(genResumedTask));

            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;
            ExecutionResult result = ExecutionResult.None;

            // The cast assumes the suspended task came from this action; a different suspended
            // task type throws InvalidCastException.
            CreateNoteSuspendedTask resumeTask = (CreateNoteSuspendedTask)genResumedTask;
            if (resumeTask.Result == SuspendedTaskResult.Continue)
            {
                Meldanix.Core.Document primaryDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);

                if (configuration.RelatedConfiguration != null)
                {
                    // Current still points at the item that caused the suspension, because the
                    // enumerator was stored without being advanced.
                    Meldanix.Core.Document relatedItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(resumeTask.RelatedItems.Current);
                    if (relatedItem != null)
                    {
                        // The suspended item's note is finished from the user's input first; only
                        // then does the loop move on to items not yet processed.
                        INote note = CreateNoteFromResumeTask(session, resumeTask, relatedItem, queue, configuration, args);
                        Meldanix.Core.Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(resumeTask.RelatedItems.Current);
                        AddNoteToDocument(session, document, note);

                        args.LastExecutionStatus = LastExecutionStatus.Success;
                        Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults relatedItems = null;
                        try
                        {
                            // The same enumerator object is reused, so MoveNext continues after
                            // the suspended item rather than restarting the query.
                            relatedItems = resumeTask.RelatedItems;
                            while (relatedItems.MoveNext())
                            {
                                Meldanix.Core.Document relatedDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(relatedItems.Current);
                                result = InternalExecute(session, primaryDocument, relatedDocument, queue, configuration, args);
                                // A further suspension stores the enumerator again in the new
                                // suspended task. This forms a chain of Resume calls that walks
                                // the related items one input at a time.
                                if (result.Type == ExecutionResultType.Suspend)
                                {
                                    ((CreateNoteSuspendedTask)result.SuspendedTask).RelatedItems = relatedItems;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            // As in Execute, disposal is skipped while a suspended task still owns
                            // the enumerator.
                            if (result.Type != ExecutionResultType.Suspend && relatedItems != null)
                            {
                                relatedItems.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Without related items, the note goes on the work item's own document and the
                    // result stays None.
                    INote note = CreateNoteFromResumeTask(session, resumeTask, primaryDocument, queue, configuration, args);
                    AddNoteToDocument(session, primaryDocument, note);
                }
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Error;
            }

            // Checked after the branch above, so Cancel overrides whatever result was computed.
            // For Cancel the Continue branch has not run, so the status is already Error.
            if (resumeTask.Result == SuspendedTaskResult.Cancel)
            {
                result = ExecutionResult.BreakAll;
            }

            return result;
        }

        /// <summary>
        /// Builds one note from the configuration and either adds it to document at once or returns
        /// a suspended CreateNoteSuspendedTask. It suspends only when the configuration asks for
        /// user interaction and the client supports that task type. Note type and text come from
        /// primaryDocument; page, compatibility and placement come from document.
        /// </summary>
        private ExecutionResult InternalExecute(Meldanix.Core.Session session, Meldanix.Core.Document primaryDocument, Meldanix.Core.Document document, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(primaryDocument, nameof(primaryDocument));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;

            // Set to Error first so that the early False return and any exception leave a failed
            // status; it becomes Success only at the end.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            INote newNote = CreateNoteFromDocument(session, primaryDocument, queue, configuration, args);
            INoteType noteType = newNote.NoteType;

            WFDataAccess da = new WFDataAccess(session.DataSourceName);

            // Only these five flavors are checked against the document's content; any other flavor
            // skips the compatibility test.
            if (noteType.NoteFlavor == NoteTypeFlavor.Classic ||
                noteType.NoteFlavor == NoteTypeFlavor.Drawing ||
                noteType.NoteFlavor == NoteTypeFlavor.Multi ||
                noteType.NoteFlavor == NoteTypeFlavor.Rubber ||
                noteType.NoteFlavor == NoteTypeFlavor.Transparent)
            {
                bool validNoteType = false;

                switch (noteType.NoteFlavor)
                {
                    // Classic notes accept image or text documents, while the other four flavors
                    // require an image document. Both checks use the document's MaximumRevisionID.
                    case NoteTypeFlavor.Classic:
                        validNoteType = da.IsImageOrTextDocument(document.ID, document.MaximumRevisionID);
                        break;

                    case NoteTypeFlavor.Drawing:
                    case NoteTypeFlavor.Multi:
                    case NoteTypeFlavor.Rubber:
                    case NoteTypeFlavor.Transparent:
                        validNoteType = da.IsImageDocument(document.ID, document.MaximumRevisionID);
                        break;
                }

                if (!validNoteType)
                {
                    // The same message goes to the workflow trace and to the error viewer, for
                    // example: Note type 'Stamp' [7] is not compatible with document type of
                    // document [1024].
                    string errorMessage = string.Format("Note type '{0}' [{1}] is not compatible with document type of document [{2}]", noteType.Name, noteType.ID, document.ID);
                    args.WorkflowTrace.Write(errorMessage);
                    ErrorViewerWriter.Write(0, errorMessage, LogLevel.Error);

                    args.LastExecutionStatus = LastExecutionStatus.Error;
                    return ExecutionResult.False;
                }
            }

            // The page is a zero-based index. Its position shift is applied at once, so the
            // geometry copied into a suspended task already includes it.
            newNote.Page = GetPageID(session, document, configuration.NotePageOption, configuration.NotePageNum);
            AdjustNotePositionForPage(session, document, newNote);

            bool promptForPage = (configuration.NotePageOption == NotePageOptionEnum.PromptUser);
            bool addToCurrentPage = (configuration.NotePageOption == NotePageOptionEnum.CurrentPage);

            // Any of these four options calls for interaction, but the task suspends only if the
            // client supports CreateNote suspended tasks. Otherwise the note is added without
            // prompting, using the configured text and page.
            if ((configuration.DisplayForInput || configuration.AllowUserToCancel || promptForPage || addToCurrentPage) && args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.CreateNote))
            {
                string html = _htmlBuilder.CreateCreateNoteForm(session, newNote.Text, configuration.DisplayForInput, promptForPage, configuration.AllowUserToCancel);
                // The note is not saved here. Only its text, position, size and type ID travel in
                // the suspended task, and Resume creates a new note from them.
                CreateNoteSuspendedTask createNoteData = new CreateNoteSuspendedTask(primaryDocument) { HTML = html, NoteText = newNote.Text };

                long x = 0, y = 0;
                newNote.GetPosition(out x, out y);
                long width = 0, height = 0;
                newNote.GetSize(out width, out height);

                createNoteData.XPosition = x;
                createNoteData.YPosition = y;
                createNoteData.Width = width;
                createNoteData.Height = height;
                createNoteData.NoteTypeID = newNote.NoteType.ID;
                createNoteData.PromptForPage = promptForPage;
                // Flag combinations: DisplayForInput alone shows editable text. AllowUserToCancel
                // alone shows the text read-only with a cancel option. Both together show editable
                // text with cancel.
                createNoteData.DisplayNoteText = (configuration.DisplayForInput || configuration.AllowUserToCancel);
                createNoteData.NoteTextReadOnly = (configuration.AllowUserToCancel && !configuration.DisplayForInput);
                createNoteData.AddToCurrentPage = addToCurrentPage;
                createNoteData.AllowCancel = configuration.AllowUserToCancel;

                // Execute and Resume treat a result of type Suspend as carrying this task, and
                // cast result.SuspendedTask back to CreateNoteSuspendedTask.
                result = new ExecutionResult(createNoteData);
            }
            else
            {
                AddNoteToDocument(session, document, newNote);
            }

            // Success is set both after a direct add and after a suspension, since only an
            // incompatible note type returns early.
            args.LastExecutionStatus = LastExecutionStatus.Success;

            return result;
        }

        /// <summary>
        /// Resolves the note type, creates an unsaved note, and applies the configured position,
        /// optional size and expanded text. Throws TaskTypeConfigurationException when no note type
        /// can be found.
        /// </summary>
        private INote CreateNoteFromDocument(Meldanix.Core.Session session, IDocument document, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));

            // configuration.NoteType is a note type ID. When that ID is 0, this lookup is repeated
            // below with the ID taken from the property bag.
            NoteType noteType = NoteType.GetNoteTypes(session.DataSourceName).Find(configuration.NoteType);

            // if note type is invalid, get the note type from config (which will be zero in this case)
            if (configuration.NoteType == 0)
            {
                noteType = NoteType.GetNoteTypes(session.DataSourceName).Find(GetNoteTypeFromConfig(session, configuration, args, (IWorkItem)document));
            }
            // Null here means the configured ID does not exist, or the property-based lookup
            // returned 0 and Find(0) found nothing.
            if (noteType == null)
            {
                throw new TaskTypeConfigurationException("Invalid note type ID {0} configured", configuration.NoteType);
            }

            Meldanix.INote note = noteType.CreateNote(session, false);
            // The configured coordinates are applied as they are; any page line offset is added
            // later by AdjustNotePositionForPage.
            note.SetPosition(configuration.NoteLocationHorz, configuration.NoteLocationVert);

            if (noteType.NoteFlavor == NoteTypeFlavor.Classic ||
                noteType.NoteFlavor == NoteTypeFlavor.Drawing ||
                noteType.NoteFlavor == NoteTypeFlavor.Multi ||
                noteType.NoteFlavor == NoteTypeFlavor.Rubber ||
                noteType.NoteFlavor == NoteTypeFlavor.Transparent)
            {
                // A value of -1 in either dimension skips SetSize, so the note keeps whatever size
                // CreateNote gave it. Both dimensions must be set for the size to apply.
                if (configuration.NoteSizeWidth != -1 && configuration.NoteSizeHeight != -1)
                {
                    note.SetSize(configuration.NoteSizeWidth, configuration.NoteSizeHeight);
                }
            }

            // Text is set only when NoteContent is not blank; the boolean result is not used here.
            GetNoteTextFromConfigIfNecessary(session, (IWorkItem)document, configuration, note, args, queue);

            return note;
        }

        /// <summary>
        /// Maps a page option to a zero-based page index. pageNum is one-based and is used only by
        /// PageNumber. PromptUser, CurrentPage and any unlisted option return 0.
        /// </summary>
        private long GetPageID(Meldanix.Core.Session session, Meldanix.Core.Document document, NotePageOptionEnum pageOption, long pageNum)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(pageNum);

            // pages are 0-based - defaults at "First PAge"
            long pageId = 0;

            switch (pageOption)
            {
                case NotePageOptionEnum.FirstPage:
                    long i = 0;
                    // Page collections are read under a temporary override of document privileges,
                    // which ends when the using block is disposed.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AcquireFullAccessorDocView, DocumentPrivilege.NavigateDocSections }))
                    {
                        // Counts leading blank pages. For pages [blank, blank, content], i = 2 and
                        // the note goes on index 2. If all three pages are blank, i reaches 3,
                        // which is not below the count, so the index stays 0.
                        foreach (DocumentPage documentPage in document.DefaultRenditionOfLatestRevision.Pages)
                        {
                            if (!documentPage.IsBlank) break;
                            ++i;
                        }
                        if (i < document.DefaultRenditionOfLatestRevision.Pages.Count)
                        {
                            pageId = i;
                        }
                    }
                    break;

                case NotePageOptionEnum.LastPage:
                    // The page count comes from the rendering info, not from the Pages collection;
                    // on a 5-page document the last page is index 4.
                    pageId = (Meldanix.Core.DocumentProperties.GetDocumentProperties(session, document, Meldanix.Core.DocumentProperties.QueryFlags.GetRenderingInfo).RenderingInfo.PageCount) - 1;
                    break;

                case NotePageOptionEnum.PageNumber:
                    // For example, pageNum 3 on a 5-page document gives index 2, while pageNum 7
                    // on the same document falls back to index 0.
                    pageId = pageNum - 1;
                    bool isPDFDoc = false;
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AcquireFullAccessorDocView, DocumentPrivilege.NavigateDocSections }))
                    {
                        if (document.DefaultRenditionOfLatestRevision.Pages.Count > 0)
                        {
                            // The first page's FileTypeID decides isPDFDoc; an empty Pages
                            // collection leaves it false.
                            isPDFDoc = (document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID == 2);
                        }
                        // For isPDFDoc documents the limit is the Pages collection count. The
                        // break leaves the switch from inside the using block, which still ends
                        // the privilege override.
                        if (isPDFDoc && pageNum > document.DefaultRenditionOfLatestRevision.Pages.Count)
                        {
                            pageId = 0;
                            break;
                        }
                        // Other documents are limited by the rendering-info page count instead.
                        long pageCount = Meldanix.Core.DocumentProperties.GetDocumentProperties(session, document, Meldanix.Core.DocumentProperties.QueryFlags.GetRenderingInfo).RenderingInfo.PageCount;
                        if (pageNum > pageCount)
                        {
                            pageId = 0;
                        }
                    }
                    break;
            }

            return pageId;
        }

        /// <summary>
        /// Recreates the note from the values returned with a resumed task. Position and size come
        /// from the suspended task, text from the user's entry or the configuration, and the page
        /// from the user's page choice, falling back to the configuration. Note type resolution
        /// matches CreateNoteFromDocument.
        /// </summary>
        private INote CreateNoteFromResumeTask(Meldanix.Core.Session session, CreateNoteSuspendedTask resumeTask, Meldanix.Core.Document document, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(resumeTask, nameof(resumeTask));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));

            NoteType noteType = NoteType.GetNoteTypes(session.DataSourceName).Find(configuration.NoteType);

            // if note type is invalid, get the note type from config (which will be zero in this case)
            if (configuration.NoteType == 0)
            {
                noteType = NoteType.GetNoteTypes(session.DataSourceName).Find(GetNoteTypeFromConfig(session, configuration, args, document));
            }
            if (noteType == null)
            {
                // The message reports the suspended task's NoteTypeID, not the configured value
                // that failed the lookup.
                throw new TaskTypeConfigurationException(string.Format("Invalid note type ID {0} configured", resumeTask.NoteTypeID));
            }

            Meldanix.INote note = noteType.CreateNote(session, false);
            note.SetPosition(resumeTask.XPosition, resumeTask.YPosition);
            // Unlike CreateNoteFromDocument, size is applied for every flavor, using the values
            // stored in the suspended task.
            note.SetSize(resumeTask.Width, resumeTask.Height);

            long noteFieldWidth = this.CoreUtility_GetTableColumnWidth(typeof(Meldanix.INote), "notetext");

            // With DisplayForInput, the user's text replaces the configured text and is passed
            // through TruncateString with the 250 returned by CoreUtility_GetTableColumnWidth.
            if (configuration.DisplayForInput)
            {
                note.Text = WorkflowUtils.TruncateString(resumeTask.NoteText, (int)noteFieldWidth);
            }
            else
            {                                
                // Otherwise the text is expanded again from NoteContent; if NoteContent is blank,
                // note.Text is not assigned.
                GetNoteTextFromConfigIfNecessary(session, document, configuration, note, args, queue);
            }

            // When present, PageOptions overrides the configured page option. The default pageID
            // of 1 is one-based and means the first page.
            if (resumeTask.PageOptions.HasValue)
            {
                NotePageOptionEnum notePageOption = (NotePageOptionEnum)resumeTask.PageOptions;
                long pageID = 1;
                if (notePageOption == NotePageOptionEnum.PromptUser || notePageOption == NotePageOptionEnum.CurrentPage)
                {
                    // A page number from the user is one-based and checked as in GetPageID's
                    // PageNumber case. An out-of-range value falls back to 1, which becomes index
                    // 0 after the subtraction below. For example, PageNumber 4 on a 3-page
                    // document gives index 0, and PageNumber 2 gives index 1.
                    if (resumeTask.PageNumber.HasValue)
                    {
                        pageID = resumeTask.PageNumber.Value;

                        bool isPDFDoc = false;
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AcquireFullAccessorDocView, DocumentPrivilege.NavigateDocSections }))
                        {
                            if (document.DefaultRenditionOfLatestRevision.Pages.Count > 0)
                            {
                                isPDFDoc = (document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID == 2);
                            }
                            if (isPDFDoc && pageID > document.DefaultRenditionOfLatestRevision.Pages.Count)
                            {
                                pageID = 1;
                            }
                            else
                            {
                                long pageCount = Meldanix.Core.DocumentProperties.GetDocumentProperties(session, document, Meldanix.Core.DocumentProperties.QueryFlags.GetRenderingInfo).RenderingInfo.PageCount;
                                if (pageID > pageCount)
                                {
                                    pageID = 1;
                                }
                            }
                        }

                        note.Page = pageID - 1;
                        AdjustNotePositionForPage(session, document, note);
                    }
                    else if ((notePageOption == NotePageOptionEnum.CurrentPage) && resumeTask.CurrentPageNumber.HasValue)
                    {
                        // CurrentPageNumber is used only for the CurrentPage option and is taken
                        // without a range check.
                        pageID = resumeTask.CurrentPageNumber.Value;
                        note.Page = pageID - 1;
                        AdjustNotePositionForPage(session, document, note);
                    }
                    else
                    {
                        // With neither number available, GetPageID is called with PromptUser or
                        // CurrentPage, for which it returns index 0.
                        note.Page = GetPageID(session, document, notePageOption, pageID);
                        AdjustNotePositionForPage(session, document, note);
                    }
                }
                else
                {
                    // For FirstPage, LastPage or PageNumber sent by the client, pageID is still 1,
                    // so PageNumber resolves to index 0.
                    note.Page = GetPageID(session, document, notePageOption, pageID);
                    AdjustNotePositionForPage(session, document, note);
                }
            }
            else
            {
                // Without PageOptions, the configured option decides the page. For CurrentPage,
                // GetPageID returns 0, and a PageNumber or CurrentPageNumber from the client
                // replaces it if one was sent. In this branch the position shift is applied only
                // when one of those numbers is used.
                note.Page = GetPageID(session, document, configuration.NotePageOption, configuration.NotePageNum);
                if (configuration.NotePageOption == NotePageOptionEnum.CurrentPage)
                {
                    if (resumeTask.PageNumber.HasValue)
                    {
                        long pageID = resumeTask.PageNumber.Value;
                        note.Page = pageID - 1;
                        AdjustNotePositionForPage(session, document, note);
                    }
                    else if (resumeTask.CurrentPageNumber.HasValue)
                    {
                        long pageID = resumeTask.CurrentPageNumber.Value;
                        note.Page = pageID - 1;
                        AdjustNotePositionForPage(session, document, note);
                    }
                }
            }

            return note;
        }

        /// <summary>
        /// Binds the note to the document's latest revision and adds it while note-type privilege
        /// checks for create, annotate, move and resize are overridden, so those checks do not
        /// apply to the add.
        /// </summary>
        private void AddNoteToDocument(ISession session, IDocument document, INote note)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(note, nameof(note));

            note.DocumentRevisionID = document.MaximumRevisionID;
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Create | NoteTypePrivilege.AnnotateAll | NoteTypePrivilege.MoveAll | NoteTypePrivilege.ResizeAll))
            {
                document.AddNote(note);
            }
        }

        /// <summary>
        /// Returns the note type ID named by a property-bag value, or 0. The value is first matched
        /// as a note type name; if no name matches, it is parsed as a number and looked up as an
        /// ID. For example, a value of "12" with no type named "12" parses to 12 and returns 12 if
        /// that ID exists.
        /// </summary>
        private long GetNoteTypeFromConfig(Meldanix.ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, IWorkItem item)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, nameof(item));

            long noteType = 0;

            // Without IsNoteFromProp, or when the property is missing, the result is 0 and the
            // caller's lookup uses ID 0.
            if (configuration.IsNoteFromProp)
            {
                IPropertyBag pb = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                if (_propertyBagService.TryGetProperty<string>(pb, args.WorkflowTrace, configuration.NotePropertyName, out var notetypeName))
                {
                    NoteType nt = NoteType.GetNoteTypes(session.DataSourceName).Find(notetypeName);
                    if (nt == null)
                    {
                        if (long.TryParse(notetypeName, out noteType))
                        {
                            nt = NoteType.GetNoteTypes(session.DataSourceName).Find(noteType);
                        }
                    }
                    else
                    {
                        noteType = nt.ID;
                    }

                    // Resets noteType so that a number that parsed but has no matching type is not
                    // returned.
                    if (nt == null)
                    {
                        noteType = 0;
                    }
                }
            }

            return noteType;
        }

        /// <summary>
        /// Returns the line offset of a page, which AdjustNotePositionForPage adds to a note's y
        /// coordinate. It reads the offset only when the first page's FileTypeID is 1 and pageNum
        /// is within the rendering-info page count; otherwise it returns 0.
        /// </summary>
        private long GetPageOffsetY(Meldanix.Core.Session session, Meldanix.Core.Document document, long pageNum)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            // pageNum here is the note's zero-based page index; the guard rejects negative values.
            Meldanix.Workflow.Shared.Guard.VerifyArgumentGreaterThanEqualZero(pageNum, nameof(pageNum));

            long pageOffsetY = 0;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.AcquireFullAccessorDocView, DocumentPrivilege.NavigateDocSections }))
            {
                if ((document.DefaultRenditionOfLatestRevision.Pages.Count > 0) && (document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID == 1))
                {
                    long pageCount = Meldanix.Core.DocumentProperties.GetDocumentProperties(session, document, Meldanix.Core.DocumentProperties.QueryFlags.GetRenderingInfo).RenderingInfo.PageCount;
                    if (pageNum <= pageCount)
                    {
                        Meldanix.Core.DocumentDataProvider docDataProvider = new Meldanix.Core.DocumentDataProvider(session);
                        Meldanix.Core.GetPageProperties pgProp = new Meldanix.Core.GetPageProperties();
                        // Each call builds a new data provider and an empty page-properties
                        // request to read the page's general properties.
                        pageOffsetY = docDataProvider.GetPage(document.DefaultRenditionOfLatestRevision, pageNum, pgProp).GeneralProperties.PageLineOffSet;
                    }
                }
            }

            return pageOffsetY;
        }

        /// <summary>
        /// Adds the line offset of the note's page to its y coordinate, leaving x unchanged. Page 0
        /// and negative pages are skipped before any page data is read. For example, y = 100 with
        /// an offset of 660 becomes 760.
        /// </summary>
        private void AdjustNotePositionForPage(Meldanix.Core.Session session, Meldanix.Core.Document document, INote note)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(document, nameof(document));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(note, nameof(note));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            if (note.Page <= 0)
            {
                return;
            }

            long pageOffsetY = GetPageOffsetY(session, document, note.Page);
            if (pageOffsetY > 0)
            {
                note.GetPosition(out long x, out long y);
                note.SetPosition(x, y + pageOffsetY);
            }
        }

        /// <summary>
        /// Expands configuration.NoteContent through the text formatter with the item's property
        /// bag, writes the result to note.Text and returns true. Blank or whitespace-only content
        /// returns false and leaves the text unchanged.
        /// </summary>
        private bool GetNoteTextFromConfigIfNecessary(ISession session, IWorkItem item, TaskConfiguration configuration, INote note, ITaskExecutionArgs args, IQueue queue)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(item, nameof(item));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(note, nameof(note));
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(args, nameof(args));
            Meldanix.Workflow.Shared.Guard.DoNotVerify(queue);

            bool result = false;

            string s = configuration.NoteContent.Trim();
            long noteFieldWidth = this.CoreUtility_GetTableColumnWidth(typeof(Meldanix.INote), "notetext");
            if (s.Length > 0)
            {
                IPropertyBag PropBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                // Queue may be null, in which case both the life cycle and the queue passed to the
                // formatter are null.
                ITextFormatter textFormatter = _textFormatterProvider.Create(session, item, queue?.LifeCycle, queue, PropBag, false);
                string formattedString = textFormatter.ExpandTextMaskAllEncryptedKWs(s);
                note.Text = WorkflowUtils.TruncateString(formattedString, (int)noteFieldWidth);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns a fixed width of 250 for any type and column; the guards only reject a null type
        /// or a blank column name. Callers cast the value to int and use it as the TruncateString
        /// length.
        /// </summary>
        private long CoreUtility_GetTableColumnWidth(System.Type type, string columnName)
        {
            Meldanix.Workflow.Shared.Guard.VerifyArgumentNotNull(type, nameof(type));
            Meldanix.Workflow.Shared.Guard.StringIsNotNullOrWhitespace(columnName, nameof(columnName));
            return 250;

        }
    }
}
