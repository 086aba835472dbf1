/*
 * Translates between the workflow engine's typed pause objects and the single generic
 * SuspendedTask shape that clients exchange, in both directions. ConvertFromTypedSuspendedTask
 * accepts a paused ExecutionResult or a task. It unwraps containers, then looks up a per-kind
 * Converter in a static table keyed by SuspendedTaskType. That converter copies the typed fields
 * into Form, Documents, RelatedDocuments, SecurityClearances and named Properties, and stores the
 * typed original in TypedSuspendedTask. ConvertToTypedSuspendedTask later takes the same generic
 * instance back, follows TypedSuspendedTask to the matching converter, and copies the client's
 * answers onto the typed original. The outward call must come first, because the reverse path
 * depends on the twin link and, for some kinds, on the runtime subclass created on the way out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Meldanix.Types;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.Core.Model.DocumentPacket;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Public.Generic;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using static Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration;
using NotePageOptionEnum = Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration.NotePageOptionEnum;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    /// <summary>
    /// A static entry point with no instance state. The only shared data is the converter table,
    /// which the static initializer fills once and which is only read afterwards. Every public
    /// method checks its arguments with Guard before doing anything else, so a null argument fails
    /// at once, whatever kind of task is involved.
    /// </summary>
    internal static class SuspendedTaskConverter
    {
        /// <summary>
        /// Maps each typed pause kind to the converter that handles both directions. A type missing
        /// from this table is passed through unchanged by both public methods, so adding a new
        /// pause kind needs an entry here. The converters hold no fields, so one shared instance
        /// per kind serves every call.
        /// </summary>
        private static readonly Dictionary<SuspendedTaskType, Converter> _suspendedTaskType2Converter = new Dictionary<SuspendedTaskType, Converter>()
        {
            { SuspendedTaskType.DisplayForm, new DisplayFormConverter() },
            { SuspendedTaskType.Question, new QuestionConverter() },
            { SuspendedTaskType.Print, new PrintConverter() },
            { SuspendedTaskType.Display, new DisplayConverter() },
            { SuspendedTaskType.DisplaySeparate, new DisplaySeparateConverter() },
            { SuspendedTaskType.Message, new MessageConverter() },
            { SuspendedTaskType.DisplayElectronicForm, new DisplayElectronicFormConverter() },
            { SuspendedTaskType.ReindexDocument, new ReindexDocumentConverter() },
            { SuspendedTaskType.SelectUser, new SelectUserConverter() },
            { SuspendedTaskType.DisplayWorkViewObject, new DisplayWorkViewObjectConverter() },
            { SuspendedTaskType.ImportDocument, new ImportDocumentConverter() },
            { SuspendedTaskType.NewReadingGroupAssign, new NewReadingGroupAssignConverter() },
            { SuspendedTaskType.StampVersion, new StampVersionConverter() },
            { SuspendedTaskType.ExecuteVBScript, new ExecuteVBScriptConverter() },
            { SuspendedTaskType.DisplayFormURL, new DisplayFormURLConverter() },
            { SuspendedTaskType.ComposeDocument, new ComposeDocumentConverter() },
            { SuspendedTaskType.SignDocument, new SignDocumentConverter() },
            { SuspendedTaskType.CreateNote, new CreateNoteConverter() },
            { SuspendedTaskType.SetFolderAndTemplate, new SetFolderAndTemplateConverter() },
            { SuspendedTaskType.SetFolderAndTemplateNoRefresh, new SetFolderAndTemplateNoRefreshConverter() },
            { SuspendedTaskType.DisplayFolderForDocument, new DisplayFolderForDocumentConverter() },
            { SuspendedTaskType.DisplayURL, new DisplayURLConverter() },
            { SuspendedTaskType.CreateEForm, new CreateEFormConverter() },
            { SuspendedTaskType.DisplayCustomInterface, new DisplayCustomWebInterfaceConverter() },
            { SuspendedTaskType.SplitDocument, new SplitDocumentConverter() },
            { SuspendedTaskType.CreateAgendaItem, new CreateAgendaItemConverter() },
            { SuspendedTaskType.DisplayHTML, new DisplayHTMLConverter() },
            { SuspendedTaskType.DisplayUnityForm, new DisplayUnityFormConverter() },
            { SuspendedTaskType.ExecuteUnityScript, new ExecuteUnityScriptConverter() },
            { SuspendedTaskType.AddFirstApprovers, new AddFirstApproversConverter() },
            { SuspendedTaskType.GenerateDocumentPacket, new GenerateDocumentPacketConverter() },
            { SuspendedTaskType.SelectKeyset, new SelectKeysetConverter() },
            { SuspendedTaskType.DisplayBiometricScanner, new DisplayBiometricScannerConverter() },
            { SuspendedTaskType.CreateDocumentFromEDMDocumentTemplate, new CreateDocumentFromEDMDocumentTemplateConverter() },
            { SuspendedTaskType.DisplayWorkItemList, new DisplayWorkItemListConverter() },
            { SuspendedTaskType.CloseWorkViewObject, new CloseWorkViewObjectConverter() },
            { SuspendedTaskType.DisplayWorkViewObjectForInput, new DisplayWorkViewObjectForInputConverter() },
            { SuspendedTaskType.VerifyPassword, new VerifyPasswordConverter() },
            { SuspendedTaskType.Breakpoint, new BreakpointConverter() },
            { SuspendedTaskType.StepBreakpoint, new StepBreakpointConverter() },
        };

        /// <summary>
        /// Works at the level of a whole execution result and hands the task itself to the overload
        /// below. The session is needed because each converter builds its generic task through
        /// SuspendedTask.Create with it. Both arguments are checked before the type test, so a null
        /// fails even for a result that is not paused.
        /// </summary>
        public static ExecutionResult ConvertFromTypedSuspendedTask(ISession session, ExecutionResult executionResult)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(executionResult, "executionResult");

            // Only paused results carry a suspended task. Completed or failed results are returned
            // as the same instance.
            if (executionResult.Type != ExecutionResultType.ExecutionPaused)
                return executionResult;

            // The suspended task state is carried over unchanged. Only the task is replaced with
            // its generic form.
            return new ExecutionResult(ConvertFromTypedSuspendedTask(session, executionResult.SuspendedTask), executionResult.SuspendedTaskState);
        }
        /// <summary>
        /// Picks a conversion path in three steps: an already generic task, a container, or a table
        /// lookup by Type. For unregistered kinds the argument itself is the return value, so
        /// callers must accept any ISuspendedTask back, not only a SuspendedTask.
        /// </summary>
        public static ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask typedSuspendedType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(typedSuspendedType, "typedSuspendedType");

            // An already generic task is returned untouched, so converting the same task twice is
            // harmless.
            if (typedSuspendedType is SuspendedTask)
                return typedSuspendedType;

            // Special case.
            if (typedSuspendedType is Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer)
            {
                // The container is cast twice, here and again for RelatedItems below. The is-test
                // just above means both casts succeed.
                var innerSuspendedTask = ((Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer) typedSuspendedType).SuspendedTask;
                // The inner task is converted first through the same dispatch, so a container can
                // wrap any registered kind, including another container.
                innerSuspendedTask = ConvertFromTypedSuspendedTask(session, innerSuspendedTask);

                // This overload of Create takes the already converted inner task instead of a work
                // item and a kind. What it takes from that task is decided inside Create, so the
                // wrapper's content comes from the inner generic task rather than from the
                // container.
                var st = SuspendedTask.Create(session, innerSuspendedTask);
                // Related items are taken from the container, not from the inner task, and are
                // assigned after Create, so they replace whatever Create put there.
                st.RelatedDocuments = ((Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer) typedSuspendedType).RelatedItems;
                // The wrapper's TypedSuspendedTask points at the container, not at the converted
                // inner task. ConvertToTypedSuspendedTask relies on this to hand back the whole
                // container.
                st.TypedSuspendedTask = typedSuspendedType; // Yes, replace it (but weh, don't use this object).

                // The returned wrapper is a SuspendedTask, so passing it into this method again
                // returns it unchanged at the first test.
                return st;
            }

            // The lookup uses the typed task's own Type value, not its CLR class. The converter
            // then casts to the class it expects, so a task whose Type disagrees with its class
            // throws InvalidCastException inside the converter rather than here.
            Converter converter;
            if (_suspendedTaskType2Converter.TryGetValue(typedSuspendedType.Type, out converter))
            {
                // The converter checks its arguments again and does the cast. Each registered
                // converter returns the generic instance it created, with TypedSuspendedTask
                // pointing back at the argument.
                return converter.ConvertFromTypedSuspendedTask(session, typedSuspendedType);
            }

            // A typed task with no registered converter goes to the client still in its typed
            // form.
            return typedSuspendedType;
        }

        /// <summary>
        /// Reverse of the dispatch above. It takes the generic task the client returned and yields
        /// the object the engine resumes with. No session is needed, because each converter writes
        /// into an existing typed object instead of creating a new one.
        /// </summary>
        public static ISuspendedTask ConvertToTypedSuspendedTask(ISuspendedTask suspendedTaskIn)
        {
            Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
            // Only the generic SuspendedTask carries the link back to its typed twin. Any other
            // ISuspendedTask implementation makes this cast throw InvalidCastException.
            SuspendedTask suspendedTask = (SuspendedTask)suspendedTaskIn;

            // If it wasn't previously typed, this is a pass-through function.
            if (suspendedTask.TypedSuspendedTask == null)
                return suspendedTask;

            // Special case. Just return the container.
            if (suspendedTask.TypedSuspendedTask is Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer)
                return suspendedTask.TypedSuspendedTask;

            // Dispatch here relies on the twin link set by the outward path. For a generic task
            // created directly, without conversion, TypedSuspendedTask is null and the earlier
            // test already returned it.
            Converter converter;
            // Dispatch uses the twin's Type, not the generic task's, so the same converter that
            // built the generic task is the one that copies answers back.
            if (_suspendedTaskType2Converter.TryGetValue(suspendedTask.TypedSuspendedTask.Type, out converter))
            {
                // The converter receives the generic task, not the twin. Each converter reaches
                // the twin through TypedSuspendedTask and casts it to its own typed class.
                return converter.ConvertToTypedSuspendedTask(suspendedTask);
            }

            // A twin whose Type has no converter falls through to here, so the engine then gets
            // the generic task rather than the typed one.
            return suspendedTask;
        }

        /// <summary>
        /// Each subclass handles one pause kind in both directions. From builds a generic task and
        /// records the typed original in TypedSuspendedTask. To copies the client's answers back
        /// into that same typed original and returns it, so the engine resumes with the object it
        /// paused.
        /// </summary>
        private abstract class Converter
        {
            /// <summary>
            /// Implementations cast the argument to their one typed class, so they must only be
            /// reached through the table, which is keyed by the same kind.
            /// </summary>
            public abstract ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTask);
            /// <summary>
            /// Receives the generic task that the matching From call produced. Some implementations
            /// also cast it to a runtime subclass, so they need that exact instance back, not a
            /// copy built elsewhere.
            /// </summary>
            public abstract ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask);
        }

        /// <summary>
        /// Form pauses use a runtime subclass, created with Create&lt;T&gt;, so that the client's
        /// keyword records and posted data travel in typed members instead of the Properties bag.
        /// The reverse path reads those members and writes them onto the typed original.
        /// </summary>
        private class DisplayFormConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                // Two classes named DisplayFormSuspendedTask are in play: the typed one from
                // Meldanix.Workflow.SuspendedTasks, cast here, and the runtime subclass in this
                // namespace, created below. Both are written with their full namespace to keep
                // them apart.
                Meldanix.Workflow.SuspendedTasks.DisplayFormSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayFormSuspendedTask)suspendedTaskIn;

                // Create<T> builds the runtime subclass with typed Form, KeywordRecords and
                // PostData members. The reverse path casts the generic task back to this subclass,
                // so it must be the instance created here.
                var newSuspendedTask = SuspendedTask.Create<Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormSuspendedTask>(session, suspendedTask.WorkItem);
                // The typed task's HTML becomes the generic Form.
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                // FormWorkItem travels in the Properties bag. The reverse path reads the same key
                // with an as-cast, so the key name must stay identical in both methods, and a
                // value that is not an IWorkItem comes back as null.
                newSuspendedTask.Properties["FormWorkItem"] = suspendedTask.FormWorkItem;
                if(suspendedTask.KeywordTypesOnFormBeforeDisplay != null)
                {
                    // Null is kept as null, so the typed list stays unset when the workflow gave
                    // no keyword types. Every element must be a Meldanix.Common.Core.Keywords.KeywordType or Cast
                    // throws when the list is enumerated.
                    newSuspendedTask.KeyTypesOnFormBeforeDisplay = new KeywordTypeList(suspendedTask.KeywordTypesOnFormBeforeDisplay.Cast<Meldanix.Common.Core.Keywords.KeywordType>());
                }
                // This link is the only way the reverse dispatch finds this converter. Without it,
                // the generic task would be handed back as it is.
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            /// <summary>
            /// Reads the client's answers from the runtime subclass and writes them onto the typed
            /// original from the same pause, then returns that original.
            /// </summary>
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // This cast succeeds only for the runtime DisplayFormSuspendedTask created in
                // ConvertFromTypedSuspendedTask. A plain SuspendedTask with a DisplayForm twin
                // throws InvalidCastException.
                Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormSuspendedTask typedSuspendedTask = (Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormSuspendedTask)suspendedTask;
                // The twin is the typed original stored on the way out. The two casts above and
                // here refer to different objects: one is the generic instance and the other is
                // the engine's task.
                Meldanix.Workflow.SuspendedTasks.DisplayFormSuspendedTask resultST = (Meldanix.Workflow.SuspendedTasks.DisplayFormSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Result is copied in every case, including Cancel, before any other field is
                // synced.
                resultST.Result = typedSuspendedTask.Result;

                // Don't forget to sync user's updates to twin.
                resultST.FormWorkItem = typedSuspendedTask.Properties["FormWorkItem"] as IWorkItem;
                // Keyword records are only overwritten when the client returned some, so a null
                // leaves the typed task's existing records in place.
                if (typedSuspendedTask.KeywordRecords != null)
                {
                    resultST.KeywordRecords = typedSuspendedTask.KeywordRecords;
                }

                if (typedSuspendedTask.PostData != null)
                {
                    // Posted form fields are rebuilt into a new PostData from their name/value
                    // collection rather than sharing the client's object.
                    resultST.PostData = PostData.FromNameValueCollection(typedSuspendedTask.PostData.FormFields);
                }

                return resultST;
            }
        }
        
        /// <summary>
        /// Question pauses use the plain generic task. The message, button captions and cancel
        /// switch travel as named properties, and only Result comes back.
        /// </summary>
        private class QuestionConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.QuestionSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.QuestionSuspendedTask)suspendedTaskIn;

                // This Create overload takes the kind explicitly, so the generic task carries
                // SuspendedTaskType.Question for clients to act on.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.Question);
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.Properties["Message"] = suspendedTask.Message;
                newSuspendedTask.Properties["YesButtonCaption"] = suspendedTask.YesButtonCaption;
                newSuspendedTask.Properties["NoButtonCaption"] = suspendedTask.NoButtonCaption;
                newSuspendedTask.Properties["CancelButtonCaption"] = suspendedTask.CancelButtonCaption;
                // The captions and the cancel switch are stored with their typed values as they
                // are, with no conversion to 1/0.
                newSuspendedTask.Properties["IncludeCancelButton"] = suspendedTask.IncludeCancelButton;
                // The result is sent out as well as read back, so a client sees any result already
                // recorded on the typed task.
                newSuspendedTask.Result = suspendedTask.Result;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.QuestionSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.QuestionSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Only Result is read back. The message and captions on the typed task are never
                // changed by the client.
                typedSuspendedTask.Result = suspendedTask.Result;

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Print pauses send print settings, the documents to print and the security clearances.
        /// Only Result is read back.
        /// </summary>
        private class PrintConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask)suspendedTaskIn;

                // The kind given to Create is what clients see. The reverse dispatch instead uses
                // the twin's Type, which is Print for this converter's entry.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.Print);
                // Booleans are sent as 1/0 integers rather than bool values.
                newSuspendedTask.Properties["ShowPrintDialog"] = suspendedTask.ShowPrintDialog ? 1 : 0;
                // FirstRevision and, below, PrintRange use the same 1/0 form as ShowPrintDialog.
                newSuspendedTask.Properties["FirstRevision"] = suspendedTask.FirstRevision ? 1 : 0;
                // The queue and format ids are passed as stored on the typed task, without
                // conversion.
                newSuspendedTask.Properties["PrintQueueID"] = suspendedTask.PrintQueueID;
                newSuspendedTask.Properties["PrintFormatID"] = suspendedTask.PrintFormatID;
                newSuspendedTask.Properties["PrintRange"] = suspendedTask.PrintRange ? 1 : 0;
                // PageStart and PageEnd are only present when a range is requested, so clients
                // must treat their absence as "whole document".
                if (suspendedTask.PrintRange)
                {
                    newSuspendedTask.Properties["PageStart"] = suspendedTask.PageStart;
                    newSuspendedTask.Properties["PageEnd"] = suspendedTask.PageEnd;
                }
                // Documents is enumerated with foreach, so the typed task must supply a non-null
                // collection, or a NullReferenceException is thrown here.
                foreach (var document in suspendedTask.Documents)
                {
                    // Each document must be a Meldanix.Core.Document. Any other IWorkItem
                    // implementation makes this cast throw.
                    newSuspendedTask.Documents.Add((Meldanix.Core.Document)document);
                }

                // Clearances are copied item by item into the generic task's own collection, not
                // shared by reference.
                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.PrintSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Print pauses take no answer but Result. The range and page settings sent out are
                // not read back.
                typedSuspendedTask.Result = suspendedTask.Result;

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Display pauses send the items to show, the display type and the queue id, and take
        /// nothing back.
        /// </summary>
        private class DisplayConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplaySuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplaySuspendedTask)suspendedTaskIn;

                // Documents on the generic task is filled from DisplayItems, so clients find the
                // items in the common document list rather than in Properties.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.Display);
                newSuspendedTask.Documents.AddRange(suspendedTask.DisplayItems);
                // The display type enum is sent as its numeric value widened to long.
                newSuspendedTask.Properties.Add("DisplayDocument", (long)suspendedTask.DisplayType);
                newSuspendedTask.Properties.Add("QueueID", suspendedTask.QueueID);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // Display pauses return nothing from the client. The twin is handed back without
                // changes, and even Result is not copied.
                return (Meldanix.Workflow.SuspendedTasks.DisplaySuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Same outward shape as DisplayConverter, down to the key names, but tagged as
        /// SuspendedTaskType.DisplaySeparate so clients can tell the two apart. The reverse path
        /// also returns the twin without reading anything.
        /// </summary>
        private class DisplaySeparateConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplaySeparateSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplaySeparateSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplaySeparate);
                // DisplayType is widened to long under the key DisplayDocument, exactly as in
                // DisplayConverter.
                newSuspendedTask.Documents.AddRange(suspendedTask.DisplayItems);
                newSuspendedTask.Properties.Add("DisplayDocument", (long)suspendedTask.DisplayType);
                newSuspendedTask.Properties.Add("QueueID", suspendedTask.QueueID);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                return (Meldanix.Workflow.SuspendedTasks.DisplaySeparateSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Message pauses send an HTML form and the message text. Nothing, not even Result, is
        /// copied back, so a message pause resumes with the Result the typed task already had.
        /// </summary>
        private class MessageConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.MessageSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.MessageSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.Message);
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.Properties["Message"] = suspendedTask.Message;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                return (Meldanix.Workflow.SuspendedTasks.MessageSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Electronic form pauses expose one e-form and a flag that records whether the user
        /// cancelled on any form. The flag makes the round trip out and back, together with Result.
        /// </summary>
        private class DisplayElectronicFormConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayElectronicFormSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayElectronicFormSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayElectronicForm);

                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                // The flag is sent out so the client can update it. The reverse path reads it back
                // with Convert.ToBoolean.
                newSuspendedTask.Properties["CancelPressedOnAtLeastOneForm"] = suspendedTask.CancelPressedOnAtLeastOneForm;
                // EForm is dereferenced for its ID, so the typed task must have a non-null EForm
                // when it is converted.
                newSuspendedTask.Properties["eformID"] = suspendedTask.EForm.ID;
                // The e-form is exposed both as an id property and as the only entry in Documents.
                newSuspendedTask.Documents.Add((IWorkItem)suspendedTask.EForm);
                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // The twin is cast to the electronic form class before anything is written, so a
                // twin of another kind throws before Result is changed.
                Meldanix.Workflow.SuspendedTasks.DisplayElectronicFormSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayElectronicFormSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // The key must be present on return. Convert.ToBoolean accepts bool, any numeric
                // value (non-zero is true) or the strings "True"/"False", and null gives false.
                typedSuspendedTask.CancelPressedOnAtLeastOneForm = Convert.ToBoolean(suspendedTask.Properties["CancelPressedOnAtLeastOneForm"]);

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Reindex pauses send a large set of switches outward. On completion they read back the
        /// revision choice, the document type and date or the parent document it requires, the
        /// keyword records and a keyword GUID. The revision status decides which of the other keys
        /// are mandatory.
        /// </summary>
        private class ReindexDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.ReindexDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.ReindexDocumentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.ReindexDocument);
                // All reindex switches are sent as 1/0 integers.
                newSuspendedTask.Properties.Add("ClearKeywords", suspendedTask.ClearKeywords ? 1 : 0);
                newSuspendedTask.Properties.Add("ReplaceKeywords", suspendedTask.ReplaceKeywords ? 1 : 0);
                newSuspendedTask.Properties.Add("AutoIndex", suspendedTask.AutoIndex ? 1 : 0);
                // The suspended task properties for Revision Type/Comment and Document Type/Date
                // are not populated in this method resulting from a change done while working
                // on CC #462 as the UpdateRevisionAdvanced method was taking the values from the
                // boolean switches and not the properties.
                newSuspendedTask.Properties.Add("ResolveDocumentType", suspendedTask.ResolveDocumentType ? 1 : 0);
                newSuspendedTask.Properties.Add("UseActiveKeywords", suspendedTask.UseActiveKeywords ? 1 : 0);
                // The key EnableDocTypeOnly carries DisplayKeywordsReadOnly. The key name and the
                // source property differ, so clients must use the key as written here.
                newSuspendedTask.Properties.Add("EnableDocTypeOnly", suspendedTask.DisplayKeywordsReadOnly ? 1 : 0);
                // Likewise the key DisplayDocTypeReadOnly carries DisplayDocumentTypeReadOnly.
                newSuspendedTask.Properties.Add("DisplayDocTypeReadOnly", suspendedTask.DisplayDocumentTypeReadOnly ? 1 : 0);
                newSuspendedTask.Properties.Add("DoNotExpandAutofill", suspendedTask.DoNotExpandAutofill ? 1 : 0);
                newSuspendedTask.Properties.Add("EnableReverseKeysetLookup", suspendedTask.EnableReverseKeysetLookup ? 1 : 0);
                newSuspendedTask.Properties.Add("DoNotChangeDocumentType", suspendedTask.DoNotChangeDocumentType ? 1 : 0 );
                newSuspendedTask.Properties.Add("SuppressPromptForAutofillInWFReIndex", suspendedTask.SuppressPromptForAutofillInWFReIndex ? 1 : 0);
                // The default document type group and id are passed as stored, without conversion,
                // unlike the switches above.
                newSuspendedTask.Properties.Add("DefaultDocumentTypeGroupID", suspendedTask.DefaultDocumentTypeGroupID);
                newSuspendedTask.Properties.Add("DefaultDocumentTypeID", suspendedTask.DefaultDocumentTypeID);
                // The token key is left out entirely when the token is null, empty or whitespace,
                // so clients must test for the key rather than for an empty value.
                if (!string.IsNullOrWhiteSpace(suspendedTask.SecurityToken))
                {
                    newSuspendedTask.Properties.Add("SecurityToken", suspendedTask.SecurityToken);
                }
                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.ReindexDocumentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.ReindexDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // Nothing but Result is copied back unless the user completed the step, so a
                // cancel leaves the reindex data on the typed task untouched.
                if (suspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    // revStatus is optional. When it is present, it must unbox to
                    // ReindexRevisionStatus, and it then drives the required-key checks that
                    // follow.
                    if (suspendedTask.Properties.ContainsKey("revStatus"))
                    {
                        // This unbox needs a boxed ReindexRevisionStatus or a boxed value of its
                        // underlying integer type. A long or string value throws
                        // InvalidCastException.
                        typedSuspendedTask.RevisionStatus = (ReindexRevisionStatus)suspendedTask.Properties["revStatus"];
                    }
                    if (suspendedTask.Properties.ContainsKey("revComment"))
                    {
                        // The comment is turned into a string with ToString, so the value stored
                        // under revComment must not be null, or a NullReferenceException is
                        // thrown.
                        typedSuspendedTask.RevisionComment = suspendedTask.Properties["revComment"].ToString();
                    }

                    // If revStatus was not sent, this test uses whatever RevisionStatus the typed
                    // task already held.
                    if (typedSuspendedTask.RevisionStatus == ReindexRevisionStatus.Update)
                    {
                        // An Update revision cannot proceed without a document type and date. A
                        // missing value fails the resume with InvalidOperationException instead of
                        // writing a default.
                        if (!suspendedTask.Properties.ContainsKey("documentTypeID"))
                            throw new InvalidOperationException("Failed to obtain 'documentTypeID' property from suspended task");

                        // Convert.ToInt64 accepts any numeric type or a numeric string. For
                        // example, a boxed int 101 and the string "101" both give 101L, and a
                        // value beyond the long range throws OverflowException.
                        typedSuspendedTask.DocumentTypeID = Convert.ToInt64(suspendedTask.Properties["documentTypeID"]);

                        if (!suspendedTask.Properties.ContainsKey("documentDate"))
                            throw new InvalidOperationException("Failed to obtain 'documentDate' property from suspended task");

                        // Convert.ToDateTime passes a DateTime through and parses a string in the
                        // server's current culture, so the same day/month text can give different
                        // dates under different cultures.
                        typedSuspendedTask.DocumentDate = Convert.ToDateTime((suspendedTask.Properties["documentDate"]));
                    }
                    else if (
                        typedSuspendedTask.RevisionStatus == ReindexRevisionStatus.UpdateExistingRevision
                        || typedSuspendedTask.RevisionStatus == ReindexRevisionStatus.AddNewRevision
                        || typedSuspendedTask.RevisionStatus == ReindexRevisionStatus.AddNewVersion
                    )
                    {
                        // Each of these three statuses attaches the result to an existing
                        // document, so the parent id is mandatory for all of them.
                        if (!suspendedTask.Properties.ContainsKey("parentDocument"))
                            throw new InvalidOperationException("Failed to obtain 'parentDocument' property from suspended task");

                        // The parent id follows the same Convert.ToInt64 rules as documentTypeID,
                        // so a numeric string is accepted and a null value gives 0.
                        typedSuspendedTask.ParentDocumentID = Convert.ToInt64(suspendedTask.Properties["parentDocument"]);
                    }

                    // The key on return is lower-case "keywordRecords" and the value must be a
                    // KeywordRecordList, or the cast throws.
                    if (suspendedTask.Properties.ContainsKey("keywordRecords"))
                    {
                        typedSuspendedTask.KeywordRecords = (KeywordRecordList)suspendedTask.Properties["keywordRecords"];
                    }

                    if (suspendedTask.Properties.ContainsKey("keywordGUID"))
                    {
                        // Convert.ToString turns a null value into an empty string rather than
                        // null.
                        typedSuspendedTask.KeywordGUID = Convert.ToString(suspendedTask.Properties["keywordGUID"]);
                    }
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// User selection pauses send the candidate members in two forms, a lazy id sequence and
        /// ID/Name elements. On any result except Cancel they read back one selected id.
        /// </summary>
        private class SelectUserConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.SelectUserSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.SelectUserSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SelectUser);
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.Properties["Instructions"] = suspendedTask.Instructions;
                // MemberType is sent as its int value, not as the enum.
                newSuspendedTask.Properties["MemberType"] = (int)suspendedTask.MemberType;
                // Select is lazy, so the ids are read from IdAndNames when a client enumerates
                // them, not at this point.
                newSuspendedTask.Properties["MemberIds"] = suspendedTask.IdAndNames.Select(o => o.ID);
                // The same members are also sent as ID/Name elements for clients that show names.
                ElementList idAndNameEles = new ElementList();
                // IdAndNames is enumerated here and again whenever MemberIds is enumerated, so it
                // must yield the same members each time for the two properties to agree.
                foreach (var item in suspendedTask.IdAndNames)
                {
                    Element idAndName = new Element();
                    idAndName["ID"] = item.ID;
                    idAndName["Name"] = item.Name;
                    idAndNameEles.Add(idAndName);
                }
                // The element list follows the order of IdAndNames, and each element has exactly
                // the ID and Name keys.
                newSuspendedTask.Properties["MemberIdAndNames"] = idAndNameEles;
                // useRealName is only present when true. Its absence means false.
                if (suspendedTask.UseRealNames)
                {
                    // 1 is the only value ever sent under useRealName.
                    newSuspendedTask.Properties.Add("useRealName", 1);
                }
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.SelectUserSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.SelectUserSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // On Cancel, or when the client named no user, SelectedID keeps its previous
                // value. Any other result with a "User" value is converted with Convert.ToInt64,
                // so a numeric string is also accepted.
                if (typedSuspendedTask.Result != SuspendedTaskResult.Cancel && suspendedTask.Properties.ContainsKey("User"))
                {
                    // For example, a boxed int or long 42, or the string "42", sets SelectedID to
                    // 42. A null stored under User gives 0.
                    typedSuspendedTask.SelectedID = Convert.ToInt64(suspendedTask.Properties["User"]);
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Object display pauses send the object, class, display type and screen ids, and take
        /// nothing back, not even Result.
        /// </summary>
        private class DisplayWorkViewObjectConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayWorkViewObject);

                // The four values are set through the indexer with the typed task's values as they
                // are, with no 1/0 or string conversion.
                newSuspendedTask.Properties["ObjectID"] = suspendedTask.ObjectID;
                newSuspendedTask.Properties["ClassID"] = suspendedTask.ClassID;
                newSuspendedTask.Properties["DisplayObjectType"] = suspendedTask.DisplayObjectType;
                newSuspendedTask.Properties["ScreenID"] = suspendedTask.ScreenID;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                return (Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Import pauses send the defaults and switches for the import dialog. Keyword records come
        /// back on any result, and the imported id or ids only on completion.
        /// </summary>
        private class ImportDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.ImportDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.ImportDocumentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.ImportDocument);
                // DefaultDocType carries DefaultDocumentTypeID. The key is shorter than the
                // property name, so clients must use the key as written.
                newSuspendedTask.Properties.Add("DefaultDocType", suspendedTask.DefaultDocumentTypeID);
                newSuspendedTask.Properties.Add("DisplayedDocumentType", suspendedTask.DisplayedDocumentType);
                // A WorkView document type id of 0 means none, and the key is omitted in that
                // case.
                if(suspendedTask.WorkViewDocumentTypeID != 0)
                {
                    newSuspendedTask.Properties.Add("WorkViewDocumentTypeID", suspendedTask.WorkViewDocumentTypeID);
                }
                // Unlike most converters, these flags are sent as the strings "1"/"0", not as
                // integers.
                newSuspendedTask.Properties.Add("DisableKeywords", suspendedTask.DisableKeywords ? "1" : "0");
                newSuspendedTask.Properties.Add("DisableInitiateWorkflowCheckBox", suspendedTask.DisableInitiateWorkflowCheckBox ? "1" : "0");
                newSuspendedTask.Properties.Add("DisableDocTypeCombo", suspendedTask.DisableDocumentTypeCombo ? "1" : "0");
                newSuspendedTask.Properties.Add("DisableFileTypeCombo", suspendedTask.DisableFileTypeCombo ? "1" : "0");
                // The nullable default is sent as a three-state string: "On", "Off", or "None"
                // when no default was set.
                if (suspendedTask.DefaultInitiateWorkflow.HasValue)
                {
                    newSuspendedTask.Properties.Add("DefaultInitiateWorkflow", suspendedTask.DefaultInitiateWorkflow.Value ? "On" : "Off");
                }
                else
                {
                    newSuspendedTask.Properties.Add("DefaultInitiateWorkflow", "None");
                }
                if (suspendedTask.KeywordRecords != null)
                {
                    // Every record must be a KeywordRecord or Cast throws. A null source leaves
                    // the key absent.
                    newSuspendedTask.Properties.Add("KeywordRecords", new KeywordRecordList(suspendedTask.KeywordRecords.Cast<KeywordRecord>()));
                }
                // Same rule as for reindex: a blank token leaves the SecurityToken key out
                // altogether.
                if (!string.IsNullOrWhiteSpace(suspendedTask.SecurityToken))
                {
                    newSuspendedTask.Properties.Add("SecurityToken", suspendedTask.SecurityToken);
                }
                // SourceIsWorkviewObject goes back to 1/0 integers, while SuppressWVKeywordUpdates
                // below is passed as its own value. Clients therefore see three encodings of
                // switches in this one task.
                newSuspendedTask.Properties.Add("SourceIsWorkviewObject", suspendedTask.IsSourceWorviewObject ? 1 : 0);
                newSuspendedTask.Properties.Add("ClassID", suspendedTask.ClassID);
                newSuspendedTask.Properties.Add("ObjectID", suspendedTask.ObjectID);
                newSuspendedTask.Properties.Add("SuppressWVKeywordUpdates", suspendedTask.SuppressWVKeywordUpdates);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.ImportDocumentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.ImportDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // Returned keyword records are taken whatever the result. The key is lower-case,
                // unlike the outgoing "KeywordRecords".
                if (suspendedTask.Properties.ContainsKey("keywordRecords"))
                {
                    typedSuspendedTask.KeywordRecords = (KeywordRecordList)suspendedTask.Properties["keywordRecords"];
                }

                // Both the single id and the id list keep their previous values for any result
                // other than Completed.
                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    // A single imported id takes precedence. The id list is only read when no
                    // single id was returned.
                    if (suspendedTask.Properties.ContainsKey("ImportedDocumentID"))
                    {
                        // For example, 5001 returned as an int, a long or the string "5001" sets
                        // ImportedDocumentID to 5001L, and DocumentIDs is then not read even if it
                        // is present.
                        typedSuspendedTask.ImportedDocumentID = Convert.ToInt64(suspendedTask.Properties["ImportedDocumentID"]);
                    }
                    else if (suspendedTask.Properties.ContainsKey("DocumentIDs"))
                    {
                        // The client must return an IEnumerable<long>. Other element types make
                        // this cast throw.
                        typedSuspendedTask.ImportedDocumentIDs = (IEnumerable<long>)suspendedTask.Properties["DocumentIDs"];
                    }
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Reading group pauses send only the id of the document to assign. Only Result comes back.
        /// </summary>
        private class NewReadingGroupAssignConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.NewReadingGroupAssignmentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.NewReadingGroupAssignmentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.NewReadingGroupAssign);
                // The key DocumentToAssign holds DocumentIDToAssign.
                newSuspendedTask.Properties["DocumentToAssign"] = suspendedTask.DocumentIDToAssign;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.NewReadingGroupAssignmentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.NewReadingGroupAssignmentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Stamp version pauses send the current revision, version, file type, user and release
        /// date. On completion the client may change the revision number, the release date and the
        /// version name.
        /// </summary>
        private class StampVersionConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.StampVersionSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.StampVersionSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.StampVersion);
                // VersionName is not among the keys sent out, yet it is read back on completion,
                // so a client supplies it under its own key when it has one.
                newSuspendedTask.Properties.Add("RevisionNumber",suspendedTask.RevisionNumber);
                newSuspendedTask.Properties.Add("VersionNumber", suspendedTask.VersionNumber);
                newSuspendedTask.Properties.Add("FileTypeID", suspendedTask.FileTypeID);
                newSuspendedTask.Properties.Add("FileTypeName", suspendedTask.FileTypeName);
                newSuspendedTask.Properties.Add("UserID", suspendedTask.UserID);
                newSuspendedTask.Properties.Add("UserName", suspendedTask.UserName);
                newSuspendedTask.Properties.Add("ReleaseDate", suspendedTask.ReleaseDate);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.StampVersionSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.StampVersionSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;

                // Stamp values are only read back when completed, and each one is optional. A
                // missing key keeps the typed task's existing value.
                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    if (suspendedTask.Properties.ContainsKey("RevisionNumber"))
                    {
                        // Convert.ToInt64 accepts a numeric string, so "3" and 3 both set revision
                        // 3.
                        typedSuspendedTask.RevisionNumber = Convert.ToInt64(suspendedTask.Properties["RevisionNumber"]);
                    }
                    if (suspendedTask.Properties.ContainsKey("ReleaseDate"))
                    {
                        // A DateTime value passes through unchanged. A string is parsed in the
                        // server's current culture.
                        typedSuspendedTask.ReleaseDate = Convert.ToDateTime(suspendedTask.Properties["ReleaseDate"]);
                    }
                    if (suspendedTask.Properties.ContainsKey("VersionName"))
                    {
                        typedSuspendedTask.VersionName = Convert.ToString(suspendedTask.Properties["VersionName"]);
                    }
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Script pauses send the script id, the remaining batch count and the session property
        /// bag. They take back Result and the possibly changed bag.
        /// </summary>
        private class ExecuteVBScriptConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.ExecuteVBScriptSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.ExecuteVBScriptSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.ExecuteVBScript);
                newSuspendedTask.Properties["VBScriptID"] = suspendedTask.VBScriptID;
                newSuspendedTask.Properties["BatchDocumentsRemaining"] = suspendedTask.BatchDocumentsRemaining;
                // The bag goes out under WFPropertyBag, the same key read back below, so a client
                // that changes the bag must write it under that key to keep it.
                newSuspendedTask.Properties["WFPropertyBag"] = suspendedTask.SessionPropertyBag;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.ExecuteVBScriptSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.ExecuteVBScriptSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;

                // A missing bag resets the session bag to empty, and a value that is not a string
                // becomes null through "as".
                if (suspendedTask.Properties.ContainsKey("WFPropertyBag"))
                {
                    typedSuspendedTask.SessionPropertyBag = suspendedTask.Properties["WFPropertyBag"] as String;
                }
                else
                {
                    typedSuspendedTask.SessionPropertyBag = String.Empty;
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// URL form pauses work like DisplayFormConverter but send a URL instead of HTML and carry
        /// no keyword types outward. The answer path is the same.
        /// </summary>
        private class DisplayFormURLConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayFormURLSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayFormURLSuspendedTask)suspendedTaskIn;

                // Uses the runtime subclass so the reverse path can read URL-form PostData and
                // KeywordRecords through typed members.
                var newSuspendedTask = SuspendedTask.Create<Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormURLSuspendedTask>(session, suspendedTask.WorkItem);
                // Here URL is a typed member of the runtime subclass, while DisplayURLConverter
                // puts its URL into Properties.
                newSuspendedTask.URL = suspendedTask.URL;
                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                // FormWorkItem uses the same key and round trip as in DisplayFormConverter.
                newSuspendedTask.Properties["FormWorkItem"] = suspendedTask.FormWorkItem;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // The cast requires the runtime DisplayFormURLSuspendedTask created in
                // ConvertFromTypedSuspendedTask.
                Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormURLSuspendedTask typedSuspendedTask = (Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.DisplayFormURLSuspendedTask)suspendedTask;
                Meldanix.Workflow.SuspendedTasks.DisplayFormURLSuspendedTask resultST = (Meldanix.Workflow.SuspendedTasks.DisplayFormURLSuspendedTask)suspendedTask.TypedSuspendedTask;

                resultST.Result = typedSuspendedTask.Result;

                // Don't forget to sync user's updates to twin.
                resultST.FormWorkItem = typedSuspendedTask.Properties["FormWorkItem"] as IWorkItem;
                // As for HTML forms, a null keyword list from the client leaves the twin's records
                // as they were.
                if (typedSuspendedTask.KeywordRecords != null)
                {
                    resultST.KeywordRecords = typedSuspendedTask.KeywordRecords;
                }

                if (typedSuspendedTask.PostData != null)
                {
                    // Posted fields are rebuilt from FormFields, so only the name/value pairs
                    // reach the twin.
                    resultST.PostData = PostData.FromNameValueCollection(typedSuspendedTask.PostData.FormFields);
                }

                return resultST;
            }
        }

        /// <summary>
        /// Compose pauses send the composition switches as 1/0 integers, plus ids, the access token
        /// and the property bags. Only an imported document id comes back, and only on completion.
        /// </summary>
        private class ComposeDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.ComposeDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.ComposeDocumentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.ComposeDocument);
                // AccessToken is passed unchanged and is always present, unlike SecurityToken in
                // other converters, which is left out when blank.
                newSuspendedTask.Properties.Add("AccessToken", suspendedTask.AccessToken);
                newSuspendedTask.Properties.Add("IsImage", suspendedTask.IsImage ? 1 : 0);
                newSuspendedTask.Properties.Add("ForcePreview", suspendedTask.ForcePreview ? 1 : 0);
                newSuspendedTask.Properties.Add("InheritKeywords", suspendedTask.InheritKeywords ? 1 : 0);
                newSuspendedTask.Properties.Add("ForceDocType", suspendedTask.ForceDocumentType ? 1 : 0);
                newSuspendedTask.Properties.Add("DisableImportDlg", suspendedTask.DisableImportDialog ? 1 : 0);
                newSuspendedTask.Properties.Add("ViewAfterArchiving", suspendedTask.ViewAfterArchiving ? 1 : 0);
                newSuspendedTask.Properties.Add("Interactive", suspendedTask.Interactive ? 1 : 0);
                newSuspendedTask.Properties.Add("OverrideTemplateOptions", suspendedTask.OverrideTemplateOptions ? 1 : 0);
                newSuspendedTask.Properties.Add("UseBatchServices", suspendedTask.UseBatchServices ? 1 : 0);
                newSuspendedTask.Properties.Add("Synchronous", suspendedTask.Synchronous ? 1 : 0);
                newSuspendedTask.Properties.Add("LegacyTemplates", suspendedTask.LegacyTemplates ? 1 : 0);

                // ContentSupportsKeywords carries WorkItemSupportsKeywords.
                newSuspendedTask.Properties.Add("ContentSupportsKeywords", suspendedTask.WorkItemSupportsKeywords ? 1 : 0);
                newSuspendedTask.Properties.Add("ObjectID", suspendedTask.ObjectID);
                newSuspendedTask.Properties.Add("DCTemplateID", suspendedTask.DCTemplateID);
                // The key docTypeID is lower camel case, unlike most keys in this method.
                newSuspendedTask.Properties.Add("docTypeID", suspendedTask.DocumentTypeID);
                newSuspendedTask.Properties.Add("LifeCycleID", suspendedTask.LifeCycleID);
                // The property bag type and the scoped bag are passed as stored, with none of the
                // Base64 encoding used by BreakpointConverter.
                newSuspendedTask.Properties.Add("PropertyBagType", suspendedTask.PropertyBagType);
                newSuspendedTask.Properties.Add("ScopedPropertyBag", suspendedTask.ScopedPropertyBag);

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.ComposeDocumentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.ComposeDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;

                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    // The id is optional even when the step completed. Without it,
                    // ImportedDocumentID keeps its previous value.
                    if(suspendedTask.Properties.ContainsKey("ImportedDocumentID"))
                        typedSuspendedTask.ImportedDocumentID = Convert.ToInt64(suspendedTask.Properties["ImportedDocumentID"]);
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Signing pauses list the certificates the user may sign with. On completion they take
        /// back the chosen thumbprint.
        /// </summary>
        private class SignDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.SignDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.SignDocumentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SignDocument);

                // Put the certs into an element list.
                ElementList elementList = new ElementList();
                // CollectionType names the list Certificate, matching the name given to each
                // element added below.
                elementList.CollectionType = ("Certificate");
                // The loop variable is typed X509Certificate, so foreach casts each item to that
                // type before the X509Certificate2 cast below.
                foreach (X509Certificate certBlob in suspendedTask.Certificates)
                {
                    // Every entry must be an X509Certificate2. A plain X509Certificate makes this
                    // cast throw InvalidCastException.
                    X509Certificate2 cert = (X509Certificate2)certBlob;
                    PropertyBag pb = new PropertyBag();
                    // ThumbPrint uses the same key that the reverse path reads, so a client can
                    // echo the chosen certificate's entry unchanged.
                    pb.Add("ThumbPrint", cert.Thumbprint);
                    // Short date strings use the server's current culture. For example, an issuer
                    // "CN=CA" valid from 1/2/2020 to 1/2/2022 reads "CN=CA 1/2/2020 1/2/2022"
                    // under en-US.
                    pb.Add("Name", cert.Issuer + " " + cert.NotBefore.ToShortDateString() + " " + cert.NotAfter.ToShortDateString());
                    // SubjectName.Name is the subject's distinguished name as one string.
                    pb.Add("SubjectName", cert.SubjectName.Name);
                    // ValidFrom and ValidTo repeat the dates already inside Name as separate
                    // strings, in the same short date format.
                    pb.Add("ValidFrom", cert.NotBefore.ToShortDateString());
                    pb.Add("ValidTo", cert.NotAfter.ToShortDateString());
                    // Each certificate becomes one element named Certificate that holds the five
                    // properties above.
                    elementList.Add(new Element("Certificate", pb));
                }

                // An empty certificate collection still gives the Certificates key, holding an
                // empty list.
                newSuspendedTask.Properties.Add("Certificates", elementList);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;

            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.SignDocumentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.SignDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    // Only a completed signing returns a thumbprint. It is left unset otherwise.
                    if (suspendedTask.Properties.ContainsKey("ThumbPrint"))
                    {
                        // Convert.ToString gives an empty string for a null value, so a key that
                        // is present but null sets an empty thumbprint.
                        typedSuspendedTask.ThumbPrint = Convert.ToString(suspendedTask.Properties["ThumbPrint"]);
                    }
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Note pauses send the note text, position, size, type and page switches. On completion
        /// the client returns the note type, page numbers, text and a page option in numeric or
        /// text form.
        /// </summary>
        private class CreateNoteConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.CreateNoteSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateNoteSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.CreateNote);
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                newSuspendedTask.Properties.Add("NoteText", suspendedTask.NoteText);
                // Positions and sizes are sent as stored under the shorter keys XPos, YPos, Width
                // and Height.
                newSuspendedTask.Properties.Add("XPos", suspendedTask.XPosition);
                newSuspendedTask.Properties.Add("YPos", suspendedTask.YPosition);
                newSuspendedTask.Properties.Add("Width", suspendedTask.Width);
                newSuspendedTask.Properties.Add("Height", suspendedTask.Height);
                newSuspendedTask.Properties.Add("TypeID", suspendedTask.NoteTypeID);
                newSuspendedTask.Properties.Add("DisplayNoteText", suspendedTask.DisplayNoteText);
                newSuspendedTask.Properties.Add("NoteTextReadOnly", suspendedTask.NoteTextReadOnly);
                newSuspendedTask.Properties.Add("PromptForPage", suspendedTask.PromptForPage);
                // GetCurrentPage carries AddToCurrentPage.
                newSuspendedTask.Properties.Add("GetCurrentPage", suspendedTask.AddToCurrentPage);
                newSuspendedTask.Properties.Add("AllowCancel", suspendedTask.AllowCancel);

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.CreateNoteSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateNoteSuspendedTask)suspendedTask.TypedSuspendedTask;
                
                typedSuspendedTask.Result = suspendedTask.Result;

                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    // TypeID is read without a key check, so a completed note always needs it
                    // present.
                    typedSuspendedTask.NoteTypeID = Convert.ToInt64(suspendedTask.Properties["TypeID"]);
                    if (suspendedTask.Properties.ContainsKey("PageNum"))
                    {
                        // Page numbers use Convert.ToInt64, so both "2" and 2 set page 2.
                        typedSuspendedTask.PageNumber = Convert.ToInt64(suspendedTask.Properties["PageNum"]);
                    }
                    if (suspendedTask.Properties.ContainsKey("CurrentPageNum"))
                    {
                        typedSuspendedTask.CurrentPageNumber = Convert.ToInt64(suspendedTask.Properties["CurrentPageNum"]);
                    }
                    if (suspendedTask.Properties.ContainsKey("NoteText"))
                    {
                        typedSuspendedTask.NoteText = Convert.ToString(suspendedTask.Properties["NoteText"]);
                    }
                    // A numeric PageOptionEnum takes precedence over the text form PageOption.
                    if (suspendedTask.Properties.ContainsKey("PageOptionEnum"))
                    {
                        // This is an unboxing cast, so the value must be a boxed
                        // NotePageOptionEnum or a boxed value of its underlying integer type. A
                        // boxed long or a string throws InvalidCastException.
                        NotePageOptionEnum pageOption = (NotePageOptionEnum)suspendedTask.Properties["PageOptionEnum"];
                        // Casting between the two page option enums relies on their numeric values
                        // matching.
                        typedSuspendedTask.PageOptions = (SuspendedTaskConfiguration.NotePageOption)pageOption;
                    }
                    else if (suspendedTask.Properties.ContainsKey("PageOption"))
                    {
                        // For example, the text STR_RC_WF_NP_LAST, or the localized caption for
                        // that key in any letter case, selects Last. Text matching neither the key
                        // nor the caption falls to First.
                        string pageOption = Convert.ToString(suspendedTask.Properties["PageOption"]);
                        // Text that matches none of the options below leaves the page option as
                        // First.
                        NotePageOptionEnum pageOptions = NotePageOptionEnum.First;
                        // Each option is accepted either as its localized caption, compared
                        // case-insensitively in the current culture, or as the exact resource key.
                        if (String.Equals(pageOption, Strings.GetString("STR_RC_WF_NP_FIRST"), StringComparison.CurrentCultureIgnoreCase) ||
                            String.Equals(pageOption, "STR_RC_WF_NP_FIRST"))
                        {
                            pageOptions = NotePageOptionEnum.First;
                        }
                        else if (String.Equals(pageOption, Strings.GetString("STR_RC_FIRST_NON_BLANK"), StringComparison.CurrentCultureIgnoreCase) ||
                            String.Equals(pageOption, "STR_RC_FIRST_NON_BLANK"))
                        {
                            pageOptions = NotePageOptionEnum.FirstNonBlank;
                        }
                        else if (String.Equals(pageOption, Strings.GetString("STR_RC_WF_NP_LAST"), StringComparison.CurrentCultureIgnoreCase) ||
                            String.Equals(pageOption, "STR_RC_WF_NP_LAST"))
                        {
                            pageOptions = NotePageOptionEnum.Last;
                        }
                        else if (String.Equals(pageOption, Strings.GetString("STR_WF_NP_CURRENT"), StringComparison.CurrentCultureIgnoreCase) ||
                            String.Equals(pageOption, "STR_WF_NP_CURRENT"))
                        {
                            pageOptions = NotePageOptionEnum.Current;
                        }
                        else if (String.Equals(pageOption, Strings.GetString("STR_WF_NP_SPECIFIED"), StringComparison.CurrentCultureIgnoreCase) ||
                            String.Equals(pageOption, "STR_WF_NP_SPECIFIED"))
                        {
                            // The specified-page option maps to PageDefinedInKeyword.
                            pageOptions = NotePageOptionEnum.PageDefinedInKeyword;
                        }

                        // Uses the same numeric cast between the two page option enums as the
                        // numeric branch above.
                        typedSuspendedTask.PageOptions = (SuspendedTaskConfiguration.NotePageOption)pageOptions;
                    }
                }

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Folder and template pauses send the folder or portfolio type and the template id.
        /// Nothing comes back.
        /// </summary>
        private class SetFolderAndTemplateConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.SetFolderAndTemplateSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.SetFolderAndTemplateSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SetFolderAndTemplate);

                // SuppressRefresh is the only difference between this converter and the NoRefresh
                // one: 0 here, 1 there.
                newSuspendedTask.Properties["SuppressRefresh"] = 0;
                // Only one of PortfolioTypeID and FolderTypeID is ever present, so clients decide
                // which to use from the key's presence.
                if (suspendedTask.UsePortfolioType)
                {
                    newSuspendedTask.Properties["PortfolioTypeID"] = suspendedTask.PortfolioTypeID;
                }
                else
                {
                    newSuspendedTask.Properties["FolderTypeID"] = suspendedTask.FolderTypeID;
                }
                // FolderTemplateID is sent whichever type key was chosen above.
                newSuspendedTask.Properties["FolderTemplateID"] = suspendedTask.FolderTemplateID;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");

                // Nothing is read back. The typed task is returned as it was paused, including its
                // Result.
                return suspendedTask.TypedSuspendedTask;
            }
        }

        private class SetFolderAndTemplateNoRefreshConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                // The typed class here is the NoRefresh variant, which must expose the same
                // UsePortfolioType, PortfolioTypeID, FolderTypeID and FolderTemplateID members
                // used below.
                var suspendedTask = (Meldanix.Workflow.SuspendedTasks.SetFolderAndTemplateNoRefreshSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SetFolderAndTemplateNoRefresh);

                newSuspendedTask.Properties["SuppressRefresh"] = 1;
                if (suspendedTask.UsePortfolioType)
                {
                    newSuspendedTask.Properties["PortfolioTypeID"] = suspendedTask.PortfolioTypeID;
                }
                else
                {
                    newSuspendedTask.Properties["FolderTypeID"] = suspendedTask.FolderTypeID;
                }
                newSuspendedTask.Properties["FolderTemplateID"] = suspendedTask.FolderTemplateID;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");

                // As in the refreshing variant, the twin is returned unchanged and without a cast.
                return suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Sends only the work item and the kind. No properties are set, and nothing comes back.
        /// </summary>
        private class DisplayFolderForDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayFolderForDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayFolderForDocumentSuspendedTask)suspendedTaskIn;

                // No Properties are set, so clients get nothing beyond what Create fills for the
                // work item and the kind.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayFolderForDocument);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");

                // The cast checks the twin's type, so a twin of another kind throws here rather
                // than further on.
                return (Meldanix.Workflow.SuspendedTasks.DisplayFolderForDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// URL pauses send one URL in Properties and take back only posted data.
        /// </summary>
        private class DisplayURLConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayURLSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayURLSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayURL);
                // The URL sits in Properties under URL, unlike DisplayFormURLConverter, which uses
                // the subclass's URL member.
                newSuspendedTask.Properties["URL"] = suspendedTask.URL;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.DisplayURLSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayURLSuspendedTask)suspendedTask.TypedSuspendedTask;

                // The posted value must be a Meldanix.PostData. Its form fields are copied into a
                // new PostData. Result is not read back on this path.
                if (suspendedTask.Properties.ContainsKey("PostData"))
                {
                    typedSuspendedTask.PostData = PostData.FromNameValueCollection(((Meldanix.PostData)suspendedTask.Properties["PostData"]).FormFields);
                }
            
                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// E-form creation uses a runtime subclass that holds the keyword lists and the document
        /// type. The client can return a new e-form id, keyword records and posted data.
        /// </summary>
        private class CreateEFormConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.CreateEFormSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateEFormSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create<Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.CreateEFormSuspendedTask>(session, suspendedTask.WorkItem);
                newSuspendedTask.Form = suspendedTask.HTML;
                // Both keyword collections must be non-null with elements of the cast types, or
                // Cast throws while building the lists.
                newSuspendedTask.KeywordRecordListExcludingKeywordsOnEForm = new KeywordRecordList(suspendedTask.KeywordRecordsExcludingKeywordsOnEForm.Cast<KeywordRecord>());
                newSuspendedTask.KeywordListOnEForm = new KeywordList(suspendedTask.KeywordsOnEForm.Cast<Keyword>());
                // EFormDocumentType is assigned directly onto the subclass and is not read back.
                newSuspendedTask.EFormDocumentType = suspendedTask.EFormDocumentType;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // The cast requires the runtime CreateEFormSuspendedTask created in
                // ConvertFromTypedSuspendedTask.
                Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.CreateEFormSuspendedTask typedSuspendedTask = (Meldanix.Workflow.Core.TaskExecution.SuspendedTasks.CreateEFormSuspendedTask)suspendedTask;
                Meldanix.Workflow.SuspendedTasks.CreateEFormSuspendedTask resultST = (Meldanix.Workflow.SuspendedTasks.CreateEFormSuspendedTask)suspendedTask.TypedSuspendedTask;

                resultST.Result = typedSuspendedTask.Result;

                // Don't forget to sync user's updates to twin.
                if (typedSuspendedTask.Properties.ContainsKey("NewFormDocID"))
                {
                    // The new e-form id is optional. Without it, NewEFormID keeps its previous
                    // value.
                    resultST.NewEFormID = Convert.ToInt64(typedSuspendedTask.Properties["NewFormDocID"]);
                }
                // A null keyword record list from the client keeps the twin's records.
                if (typedSuspendedTask.KeywordRecords != null)
                {
                    resultST.KeywordRecords = typedSuspendedTask.KeywordRecords;
                }

                if (typedSuspendedTask.Properties.ContainsKey("PostData"))
                {
                    // Unlike the HTML form converters, posted data is read from Properties under
                    // PostData rather than from the subclass's PostData member. The value must be
                    // a Meldanix.PostData, or the cast throws.
                    resultST.PostData = PostData.FromNameValueCollection(((Meldanix.PostData)typedSuspendedTask.Properties["PostData"]).FormFields);
                }

                return resultST;
            }
        }

        /// <summary>
        /// Custom interface pauses are registered under SuspendedTaskType.DisplayCustomInterface.
        /// They send one URL and return the twin unchanged.
        /// </summary>
        private class DisplayCustomWebInterfaceConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayCustomWebInterfaceSuspendedTask
                    suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayCustomWebInterfaceSuspendedTask)suspendedTaskIn;

                // The kind passed to Create is DisplayCustomInterface, the same value as this
                // converter's table key, even though the class name differs.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayCustomInterface);
                newSuspendedTask.Properties["URL"] = suspendedTask.URL;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                return (Meldanix.Workflow.SuspendedTasks.DisplayCustomWebInterfaceSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Split pauses send the split switches, the rendition and batch ids and a token. The
        /// client's split settings and new document ids are read back whatever the Result.
        /// </summary>
        private class SplitDocumentConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.SplitDocumentSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.SplitDocumentSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SplitDocument);
                // Split switches are sent as 1/0 integers.
                newSuspendedTask.Properties.Add("DelCopiedPagesFromSource",  suspendedTask.DeleteCopiedPagesFromSource ? 1 : 0);
                newSuspendedTask.Properties.Add("AllowModifyKeyword", suspendedTask.AllowModifyKeywords ? 1 : 0);
                newSuspendedTask.Properties.Add("InheritNotes", suspendedTask.InheritNotes ? 1 : 0);
                newSuspendedTask.Properties.Add("InitWF", suspendedTask.InitiateWorkflow ? 1 : 0);
                newSuspendedTask.Properties.Add("RenditionID", suspendedTask.RenditionID);
                newSuspendedTask.Properties.Add("BatchID", suspendedTask.BatchID);
                if (!string.IsNullOrWhiteSpace(suspendedTask.SecurityToken))
                {
                    newSuspendedTask.Properties.Add("SecurityToken", suspendedTask.SecurityToken);
                }
                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.SplitDocumentSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.SplitDocumentSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // Every returned split value is optional and read regardless of Result. Missing
                // keys keep the typed task's existing values.
                if (suspendedTask.Properties.ContainsKey("SplitByCore"))
                {
                    // Convert.ToBoolean takes bools, numbers (non-zero is true) or the strings
                    // True and False in any case. A string such as "1" throws FormatException.
                    typedSuspendedTask.SplitByCore = Convert.ToBoolean(suspendedTask.Properties["SplitByCore"]);
                }
                if (suspendedTask.Properties.ContainsKey("UseClientDocSeparator"))
                {
                    typedSuspendedTask.UseClientDocumentSeparator = Convert.ToBoolean(suspendedTask.Properties["UseClientDocSeparator"]);
                }
                if (suspendedTask.Properties.ContainsKey("DocumentIDs"))
                {
                    // The client must return an IEnumerable<long>, or this cast throws.
                    typedSuspendedTask.NewDocumentIDs = (IEnumerable<long>)suspendedTask.Properties["DocumentIDs"];
                }
                if (suspendedTask.Properties.ContainsKey("SplitDT"))
                {
                    typedSuspendedTask.SplitDocumentTypeID = Convert.ToInt64(suspendedTask.Properties["SplitDT"]);
                }
                if (suspendedTask.Properties.ContainsKey("SplitDD"))
                {
                    // SplitDD goes through Convert.ToDateTime, so a string is parsed in the
                    // server's current culture.
                    typedSuspendedTask.SplitDocumentDate = Convert.ToDateTime(suspendedTask.Properties["SplitDD"]);
                }
                if (suspendedTask.Properties.ContainsKey("PageRanges"))
                {
                    typedSuspendedTask.PageRanges = Convert.ToString(suspendedTask.Properties["PageRanges"]);
                }
                if (suspendedTask.Properties.ContainsKey("PageRanges"))
                {
                    typedSuspendedTask.PageRanges = Convert.ToString(suspendedTask.Properties["PageRanges"]);
                }
                if (suspendedTask.Properties.ContainsKey("DeleteFromSource"))
                {
                    typedSuspendedTask.DeleteFromSource = Convert.ToBoolean(suspendedTask.Properties["DeleteFromSource"]);
                }
                if (suspendedTask.Properties.ContainsKey("keywordRecords"))
                {
                    // keywordRecords uses the lower-case key, as on the reindex and import paths,
                    // and the value must be a KeywordRecordList.
                    typedSuspendedTask.KeywordRecords = (KeywordRecordList)suspendedTask.Properties["keywordRecords"];
                }
                if (suspendedTask.Properties.ContainsKey("KeywordGUID"))
                {
                    // The key here is KeywordGUID with a capital K, whereas the reindex path reads
                    // keywordGUID.
                    typedSuspendedTask.KeywordGUID = Convert.ToString(suspendedTask.Properties["KeywordGUID"]);
                }

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Agenda pauses send the agenda item's fields and read all of them back except the item
        /// id, whatever the Result.
        /// </summary>
        private class CreateAgendaItemConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.CreateAgendaItemSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateAgendaItemSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.CreateAgendaItem);

                newSuspendedTask.Form = suspendedTask.HTML;
                // The message goes out under Message and comes back under the same key through
                // Convert.ToString.
                newSuspendedTask.Properties["Message"] = suspendedTask.Message;

                newSuspendedTask.Properties["AgendaItemID"] = suspendedTask.AgendaItemID;
                newSuspendedTask.Properties["AgendaItemTypeID"] = suspendedTask.AgendaItemTypeID;
                newSuspendedTask.Properties["MeetingTypeID"] = suspendedTask.MeetingTypeID;
                newSuspendedTask.Properties["AgendaTitle"] = suspendedTask.AgendaTitle;
                newSuspendedTask.Properties["ClosedSession"] = suspendedTask.ClosedSession;
                newSuspendedTask.Properties["Status"] = suspendedTask.Status;
                newSuspendedTask.Properties["Submitter"] = suspendedTask.Submitter;
                newSuspendedTask.Properties["TargetMeeting"] = suspendedTask.TargetMeeting;
                newSuspendedTask.Properties["AMNumber"] = suspendedTask.AMNumber;
                newSuspendedTask.Properties["Minutes"] = suspendedTask.Minutes;

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.CreateAgendaItemSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateAgendaItemSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Result is copied first. The unconditional reads that follow then replace every
                // agenda field, so a missing key throws before the method returns.
                typedSuspendedTask.Result = suspendedTask.Result;
                // Every agenda key except AgendaItemID is read back without a presence check, so
                // the client must return all of them.
                typedSuspendedTask.Message = Convert.ToString(suspendedTask.Properties["Message"]);
                // These are direct unboxing casts. The values must be boxed long or string
                // exactly, and a boxed int throws InvalidCastException.
                typedSuspendedTask.AgendaItemTypeID = (long)suspendedTask.Properties["AgendaItemTypeID"];
                typedSuspendedTask.MeetingTypeID = (long)suspendedTask.Properties["MeetingTypeID"];
                typedSuspendedTask.AgendaTitle = (string)suspendedTask.Properties["AgendaTitle"];
                typedSuspendedTask.ClosedSession = (long)suspendedTask.Properties["ClosedSession"];
                typedSuspendedTask.Status = (long)suspendedTask.Properties["Status"];
                typedSuspendedTask.Submitter = (long)suspendedTask.Properties["Submitter"];
                typedSuspendedTask.TargetMeeting = (long)suspendedTask.Properties["TargetMeeting"];
                typedSuspendedTask.AMNumber = (string)suspendedTask.Properties["AMNumber"];
                typedSuspendedTask.Minutes = (string)suspendedTask.Properties["Minutes"];

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// HTML pauses send the page as Form and take back posted data through GetPostData.
        /// </summary>
        private class DisplayHTMLConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayHTMLSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayHTMLSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayHTML);
                // Only Form is set. The HTML is not placed in Properties.
                newSuspendedTask.Form = suspendedTask.HTML;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.DisplayHTMLSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayHTMLSuspendedTask)suspendedTask.TypedSuspendedTask;

                // GetPostData supplies the form fields. Result is not copied back on this path.
                typedSuspendedTask.PostData = PostData.FromNameValueCollection(suspendedTask.GetPostData().FormFields);

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Unity form pauses send form, instance, revision, document and lock data under the shared
        /// constant keys. They read each one back when present, along with the document list and
        /// Result.
        /// </summary>
        private class DisplayUnityFormConverter : Converter
        {
            /// <summary>
            /// These names are the property keys shared with clients. Changing one breaks the
            /// exchange in both directions.
            /// </summary>
            private static class DisplayUnityFormSuspendedTaskConstants
            {
                /// <summary>
                /// The keys mix lower case (allowdiscardandcancel), camel case (languageID,
                /// instanceID) and Pascal case (DocumentID), so clients must use the spelling
                /// exactly as written.
                /// </summary>
                public const string ALLOWDISCARDANDCANCELPROPERTYNAME = "allowdiscardandcancel";
                public const string ALLOWDISCARDANDCONTINUEPROPERTYNAME = "allowdiscardandcontinue";
                public const string LANGUAGEIDPROPERTYNAME = "languageID";
                public const string FORMNUMPROPERTYNAME = "formnum";
                public const string INSTANCEIDPROPERTYNAME = "instanceID";
                public const string REVISIONNUMPROPERTYNAME = "revisionnum";
                /// <summary>
                /// SubmittedData travels under xmldata.
                /// </summary>
                public const string SUBMITTEDDATAPROPERTYNAME = "xmldata";
                public const string CANCELPRESSEDONATLEASTONEFORM = "CancelPressedOnAtLeastOneForm";
                public const string DOCUMENTIDPROPERTYNAME = "DocumentID";
                public const string DOCUMENTLOCKACQUIRED = "LockAcquired";
                public const string WORKFLOWGUIDLOCK = "WorkflowGuidLock";
            }

            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                var suspendedTask = (DisplayUnityFormSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayUnityForm);

                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCANCELPROPERTYNAME] = suspendedTask.AllowDiscardAndCancel;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCONTINUEPROPERTYNAME] = suspendedTask.AllowDiscardAndContinue;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.LANGUAGEIDPROPERTYNAME] = suspendedTask.LanguageID;
                // FormID travels under formnum and is read back with Convert.ToInt64.
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.FORMNUMPROPERTYNAME] = suspendedTask.FormID;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.INSTANCEIDPROPERTYNAME] = suspendedTask.InstanceID;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.REVISIONNUMPROPERTYNAME] = suspendedTask.RevisionNumber;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.SUBMITTEDDATAPROPERTYNAME] = suspendedTask.SubmittedData;
                // CancelPressed travels under CancelPressedOnAtLeastOneForm, the same key name
                // that DisplayElectronicFormConverter uses.
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.CANCELPRESSEDONATLEASTONEFORM] = suspendedTask.CancelPressed;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.DOCUMENTIDPROPERTYNAME] = suspendedTask.DocumentID;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.DOCUMENTLOCKACQUIRED] = suspendedTask.DocumentLockAquired;
                newSuspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.WORKFLOWGUIDLOCK] = suspendedTask.WorkflowGuidLock;
                newSuspendedTask.Documents.AddRange(suspendedTask.Documents);

                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }

                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                var typedSuspendedTask = (DisplayUnityFormSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // The client's document list replaces the typed task's list as a whole.
                typedSuspendedTask.Documents = suspendedTask.Documents;
                // Each Unity form value is optional on return. A missing key keeps the value that
                // was sent out.
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCANCELPROPERTYNAME))
                    typedSuspendedTask.AllowDiscardAndCancel = Convert.ToBoolean(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCANCELPROPERTYNAME]);
                // Booleans are read with Convert.ToBoolean, so a string value must be True or
                // False, not 1 or 0.
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCONTINUEPROPERTYNAME))
                    typedSuspendedTask.AllowDiscardAndContinue = Convert.ToBoolean(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.ALLOWDISCARDANDCONTINUEPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.LANGUAGEIDPROPERTYNAME))
                    typedSuspendedTask.LanguageID = Convert.ToString(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.LANGUAGEIDPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.FORMNUMPROPERTYNAME))
                    typedSuspendedTask.FormID = Convert.ToInt64(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.FORMNUMPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.INSTANCEIDPROPERTYNAME))
                    typedSuspendedTask.InstanceID = Convert.ToString(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.INSTANCEIDPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.REVISIONNUMPROPERTYNAME))
                    typedSuspendedTask.RevisionNumber = Convert.ToInt64(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.REVISIONNUMPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.SUBMITTEDDATAPROPERTYNAME))
                    typedSuspendedTask.SubmittedData = Convert.ToString(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.SUBMITTEDDATAPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.CANCELPRESSEDONATLEASTONEFORM))
                    typedSuspendedTask.CancelPressed = Convert.ToBoolean(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.CANCELPRESSEDONATLEASTONEFORM]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.DOCUMENTIDPROPERTYNAME))
                    typedSuspendedTask.DocumentID = Convert.ToInt64(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.DOCUMENTIDPROPERTYNAME]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.DOCUMENTLOCKACQUIRED))
                    typedSuspendedTask.DocumentLockAquired = Convert.ToBoolean(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.DOCUMENTLOCKACQUIRED]);
                if (suspendedTask.Properties.ContainsKey(DisplayUnityFormSuspendedTaskConstants.WORKFLOWGUIDLOCK))
                    typedSuspendedTask.WorkflowGuidLock = Convert.ToString(suspendedTask.Properties[DisplayUnityFormSuspendedTaskConstants.WORKFLOWGUIDLOCK]);

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Unity script pauses send the script id, the batch count, the queue and the property
        /// bags. They take back the script's result and the updated bags.
        /// </summary>
        private class ExecuteUnityScriptConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.ExecuteUnityScriptSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.ExecuteUnityScriptSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.ExecuteUnityScript);
                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                newSuspendedTask.Properties.Add("UnityScriptID", suspendedTask.UnityScriptID);
                // BatchItemsRemaining goes out under BatchDocumentsRemaining, the key the VBScript
                // converter also uses.
                newSuspendedTask.Properties.Add("BatchDocumentsRemaining", suspendedTask.BatchItemsRemaining);
                newSuspendedTask.Properties.Add("QueueID", suspendedTask.QueueID);
                // The bags are sent as stored, without the Base64 encoding that
                // BreakpointConverter applies.
                newSuspendedTask.Properties.Add("WFPropertyBag", suspendedTask.SessionPropertyBag);
                newSuspendedTask.Properties.Add("ScopedPropertyBag", suspendedTask.ScopedPropertyBag);
                
                // The persistent bag and its work item and life cycle are only sent when a bag
                // exists, so clients test for "PersistPropertyBag".
                if (suspendedTask.PersistentPropertyBag != null)
                {
                    newSuspendedTask.Properties.Add("PersistPropertyBag", suspendedTask.PersistentPropertyBag);
                    newSuspendedTask.Properties.Add("PersistPropertyBagWorkItem", suspendedTask.PersistentPropertyBagWorkItem);
                    newSuspendedTask.Properties.Add("PersistPropertyBagLifeCycle", suspendedTask.PersistentPropertyBagLifeCycleID);
                }

                foreach (var clearance in suspendedTask.SecurityClearances)
                {
                    newSuspendedTask.SecurityClearances.Add(clearance);
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.ExecuteUnityScriptSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.ExecuteUnityScriptSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // These keys are read without a presence check. Convert.ToBoolean(null) gives
                // false, and Convert.ToString(null) gives an empty string.
                typedSuspendedTask.ScriptExecuteResult = Convert.ToBoolean(suspendedTask.Properties["ScriptExecResult"]);
                typedSuspendedTask.SessionPropertyBag = Convert.ToString(suspendedTask.Properties["WFPropertyBag"]);
                typedSuspendedTask.ScopedPropertyBag = Convert.ToString(suspendedTask.Properties["ScopedPropertyBag"]);
                if (suspendedTask.Properties.ContainsKey("PersistPropertyBag"))
                {
                    // The persistent bag changes only when the client returns its key. Otherwise
                    // the typed value stays.
                    typedSuspendedTask.PersistentPropertyBag = Convert.ToString(suspendedTask.Properties["PersistPropertyBag"]);
                }

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Approver pauses send the assigned and available users and roles. The client's assigned
        /// users and roles replace the typed lists on return.
        /// </summary>
        private class AddFirstApproversConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.AddFirstApproversSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.AddFirstApproversSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.AddFirstApprovers);
                // Users are sent as a concrete UserInfoList, and the reverse path casts
                // AssignedUsers back to that type. Every element must be a UserInfo.
                newSuspendedTask.Properties["AssignedUsers"] = new UserInfoList(suspendedTask.AssignedUsers.Cast<UserInfo>());
                newSuspendedTask.Properties["AvailableUsers"] = new UserInfoList(suspendedTask.AvailableUsers.Cast<UserInfo>());
                // Roles are sent as the typed task's own objects, without the UserInfoList
                // conversion applied to users.
                newSuspendedTask.Properties["AssignedRoles"] = suspendedTask.AssignedRoles;
                newSuspendedTask.Properties["AvailableRoles"] = suspendedTask.AvailableRoles;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.AddFirstApproversSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.AddFirstApproversSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Both assigned lists are then replaced without a presence check. The client must
                // return AssignedUsers as a UserInfoList and AssignedRoles as an ICoreObjectList
                // of approval roles, or the casts throw.
                typedSuspendedTask.Result = suspendedTask.Result;

                // Only the assigned users and roles come back. The available lists are for display
                // only.
                typedSuspendedTask.AssignedUsers = new Meldanix.Common.Core.CoreObjectList<IUserInfo>((UserInfoList)suspendedTask.Properties["AssignedUsers"]);
                typedSuspendedTask.AssignedRoles = (ICoreObjectList<Meldanix.Workflow.WAM.IApprovalRole>)suspendedTask.Properties["AssignedRoles"];

                return typedSuspendedTask;
            }
        }

        /// <summary>
        /// Packet pauses send the template's backing element and the packet options. Only the
        /// packet document handle comes back, and Result is not copied.
        /// </summary>
        private class GenerateDocumentPacketConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.GenerateDocumentPacketSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.GenerateDocumentPacketSuspendedTask)suspendedTaskIn;
                
                // The template model must be a PacketTemplateModel. Clients receive its
                // BackingElement rather than the model object.
                PacketTemplateModel templateModel = (PacketTemplateModel)suspendedTask.TemplateModel;
                // The template cast happens before Create, so a template model of the wrong type
                // fails before any generic task is built.
                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.GenerateDocumentPacket);
                newSuspendedTask.Properties.Add("TemplateModel", templateModel.BackingElement);
                newSuspendedTask.Properties.Add("PrimaryDocName", suspendedTask.PrimaryDocumentName);
                // OverrideKeywords is sent as stored and also decides, below, whether the keyword
                // values follow.
                newSuspendedTask.Properties.Add("OverrideKeywords", suspendedTask.OverrideKeywords);
                newSuspendedTask.Properties.Add("PrimaryDocId", suspendedTask.PrimaryDocumentID);
                newSuspendedTask.Properties.Add("AccessToken", suspendedTask.AccessToken);

                // Keyword values and their cache key are only sent when keywords are overridden.
                if (suspendedTask.OverrideKeywords)
                {
                    newSuspendedTask.Properties.Add("KeywordValues", suspendedTask.KeywordValues);
                    newSuspendedTask.Properties.Add("KeywordValuesCacheGuid", suspendedTask.KeywordValuesCacheGuid);
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.GenerateDocumentPacketSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.GenerateDocumentPacketSuspendedTask)suspendedTask.TypedSuspendedTask;

                // A missing handle converts to 0, because Convert.ToInt64(null) returns 0.
                typedSuspendedTask.PacketDocumentHandle = Convert.ToInt64(suspendedTask.Properties["PacketDocHandle"]);

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Keyset pauses send the keyset, the display columns and the candidate instances. On
        /// completion the selected instance ids come back, either as elements or as a string list.
        /// </summary>
        private class SelectKeysetConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.SelectKeysetSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.SelectKeysetSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.SelectKeyset);
                newSuspendedTask.Properties.Add("KeysetID", suspendedTask.KeysetID);
                newSuspendedTask.Properties.Add("PrimaryKeywordValue", suspendedTask.PrimaryKeywordValue);
                // The display columns are built by CreateSelectKeysetDisplayColumnsElementList,
                // which needs a non-null list.
                newSuspendedTask.Properties.Add("DisplayColumns", CreateSelectKeysetDisplayColumnsElementList(suspendedTask.DisplayColumns));
                newSuspendedTask.Properties.Add("AllowMultipleSelect", suspendedTask.AllowMultipleSelect);
                // Instances are sent twice: the raw objects, and an element view with localized
                // values for display.
                ElementList instances = KeysetInstanceToElementList(suspendedTask.KeysetInstances);
                newSuspendedTask.Properties.Add("KeysetRawData", suspendedTask.KeysetInstances);
                newSuspendedTask.Properties.Add("KeysetData", instances);

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.SelectKeysetSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.SelectKeysetSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = suspendedTask.Result;
                // Selections are only read on completion. The typed task then always gets a list,
                // which is empty when the client returned none.
                if (typedSuspendedTask.Result == SuspendedTaskResult.Completed)
                {
                    List<string> selectedInstanceIDs = new List<string>();
                    // Selected element instances take precedence over a plain id list. Each
                    // element must carry an InstanceID.
                    if (suspendedTask.Properties.ContainsKey("KeysetInstances"))
                    {
                        // The value must be an ElementList, or the cast throws.
                        ElementList keysetInstances = (ElementList)suspendedTask.Properties["KeysetInstances"];
                        for (int i = 0; i < keysetInstances.Count; i++)
                        {
                            // ToString is called on each InstanceID, so an element whose
                            // InstanceID is null throws NullReferenceException.
                            selectedInstanceIDs.Add((keysetInstances[i].Properties)["InstanceID"].ToString());
                        }
                    }
                    else if (suspendedTask.Properties.ContainsKey("SelectedInstanceIDs"))
                    {
                        // A value that is not a string sequence is ignored, which leaves the
                        // selection empty.
                        IEnumerable<string> instanceIds = suspendedTask.Properties["SelectedInstanceIDs"] as IEnumerable<string>;
                        if(instanceIds != null)
                        {
                            selectedInstanceIDs.AddRange(instanceIds);
                        }
                    }
                    // Any previous KeysetInstanceIDs are replaced. For example, two returned
                    // elements with InstanceID 7 and 9 give the string list "7", "9".
                    typedSuspendedTask.KeysetInstanceIDs = selectedInstanceIDs;
                }

                return typedSuspendedTask;
            }
            /// <summary>
            /// Null input gives an empty "Keysets" list rather than null.
            /// </summary>
            private static ElementList KeysetInfoListToElementList(IEnumerable<KeysetInfo> keySetInfoList)
            {
                Guard.DoNotVerify(keySetInfoList);
                ElementList rv = new ElementList("Keysets");

                if (keySetInfoList == null)
                {
                    return rv;
                }

                // Produces the same element shape as KeysetInstanceToElementList, but from
                // KeysetInfo, whose keywords already carry a type id, a type name and a localized
                // value.
                foreach (var instance in keySetInfoList)
                {
                    // The names differ on purpose: instance elements are named
                    // KeysetElementCollection, while the property holding their keywords is
                    // KeywordElementCollection, and the keyword list itself is named Keywords.
                    Element instanceElement = new Element("KeysetElementCollection");
                    ElementList keywords = new ElementList("Keywords");
                    foreach (var keyword in instance.Keywords)
                    {
                        Element keywordElement = new Element("Keywords");
                        // Each keyword element uses the keys ID, label and Value, the same keys
                        // the instance variant writes.
                        keywordElement["ID"] = keyword.KeyTypeID;
                        keywordElement["label"] = keyword.KeyTypeName;
                        keywordElement["Value"] = keyword.LocalizedValue;
                        keywords.Add(keywordElement);
                    }

                    instanceElement.Properties.Add("KeywordElementCollection", keywords);
                    instanceElement.Properties.Add("InstanceID", instance.InstanceID);

                    rv.Add(instanceElement);
                }

                return rv;
            }
            /// <summary>
            /// Null input gives an empty "Keysets" list. Each instance becomes an element holding
            /// its keywords and InstanceID.
            /// </summary>
            private static ElementList KeysetInstanceToElementList(IEnumerable<KeywordSetInstance> keySetInstances)
            {
                Guard.DoNotVerify(keySetInstances);
                ElementList rv = new ElementList("Keysets");

                if (keySetInstances == null)
                {
                    return rv;
                }

                // Instances are converted in enumeration order, and each instance's keywords in
                // their own order, so KeysetData lists them as the raw data does.
                foreach (var instance in keySetInstances)
                {
                    Element instanceElement = new Element("KeysetElementCollection");
                    ElementList keywordsList = new ElementList("Keywords");
                    foreach (var keyword in instance.Keywords)
                    {
                        Element keywordElement = new Element("Keywords");
                        // KeywordType must be non-null on each keyword, because both its ID and
                        // its Name are read.
                        keywordElement["ID"] = keyword.KeywordType.ID;
                        keywordElement["label"] = keyword.KeywordType.Name;
                        // This is the value to be passed to UX.
                        keywordElement["Value"] = keyword.GetLocalizedString();
                        keywordsList.Add(keywordElement);
                    }

                    instanceElement.Properties.Add("KeywordElementCollection", keywordsList);
                    instanceElement.Properties.Add("InstanceID", instance.InstanceID);

                    rv.Add(instanceElement);
                }

                return rv;
            }
            /// <summary>
            /// Builds one column element per keyword type. The id comes from the type, and both
            /// name and label hold NameLocalized.
            /// </summary>
            private static ElementList CreateSelectKeysetDisplayColumnsElementList(ICoreObjectList<Meldanix.Keywords.IKeywordType> keywordTypes)
            {
                // Enumerable.Cast throws ArgumentNullException on a null list, and every element
                // must be a Meldanix.Common.Core.Keywords.KeywordType.
                Guard.DoNotVerify(keywordTypes);
                ElementList columns = new ElementList("DisplayColumns");
                foreach (var keywordType in keywordTypes.Cast<Meldanix.Common.Core.Keywords.KeywordType>())
                {
                    var datatype = keywordType.DataType;
                    Element element = new Element("column");
                    element["id"] = keywordType.ID;
                    element["name"] = keywordType.NameLocalized;
                    // type carries the data type enum widened to long, alongside the boolean flags
                    // below.
                    element["type"] = (long)keywordType.DataType;
                    element["label"] = keywordType.NameLocalized;
                    // Only date, date-time, currency, long and integer columns are flagged from
                    // the data type. All other flags are fixed to false.
                    element["isdate"] = datatype == KeywordDataType.Date;
                    element["isdatetime"] = datatype == KeywordDataType.DateTime;
                    element["istime"] = false;
                    element["isicon"] = false;
                    element["isbool"] = false;
                    element["isCurrency"] = datatype == KeywordDataType.Currency;
                    element["isLong"] = datatype == KeywordDataType.Long;
                    element["isResource"] = false;
                    element["isSecondary"] = false;
                    element["IsScrollTipField"] = false;
                    element["HasToolTip"] = false;
                    element["isInteger"] = datatype == KeywordDataType.Integer;
                    element["ismarkup"] = false;
                    columns.Add(element);
                }

                return columns;
            }
        }
    
        /// <summary>
        /// Biometric pauses send the scanner settings and take back the captured data and the
        /// location where the scan was actually made.
        /// </summary>
        private class DisplayBiometricScannerConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayBiometricScannerSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayBiometricScannerSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayBiometricScanner);
                newSuspendedTask.Properties.Add("ScannerType", suspendedTask.ScannerType);
                newSuspendedTask.Properties.Add("Location", suspendedTask.Location);
                newSuspendedTask.Properties.Add("TemplateType", suspendedTask.TemplateType);
                newSuspendedTask.Properties.Add("CanUserChangeLocation", suspendedTask.CanUserChangeLocation);
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.DisplayBiometricScannerSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayBiometricScannerSuspendedTask)suspendedTask.TypedSuspendedTask;

                // Result is copied. Each of the two answers below is optional, and a missing key
                // keeps the typed value.
                typedSuspendedTask.Result = suspendedTask.Result;
                if (suspendedTask.Properties.ContainsKey("BiometricData"))
                {
                    // Biometric data must come back as a byte array, or this cast throws.
                    typedSuspendedTask.BiometricData = (byte[])suspendedTask.Properties["BiometricData"];
                }
                if (suspendedTask.Properties.ContainsKey("ActualLocation"))
                {
                    // The value must be a boxed int. It is unboxed and then widened, so a boxed
                    // long throws InvalidCastException.
                    typedSuspendedTask.ActualLocation = (long)(int)suspendedTask.Properties["ActualLocation"];
                }
                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Template pauses send the template id, the default document type, a combo switch and the
        /// keyword records. An imported document id comes back, read whatever the Result, and
        /// Result itself is not copied.
        /// </summary>
        private class CreateDocumentFromEDMDocumentTemplateConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.CreateDocumentFromEDMDocumentTemplateSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.CreateDocumentFromEDMDocumentTemplateSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.CreateDocumentFromEDMDocumentTemplate);
                newSuspendedTask.Properties.Add("TemplateDocID", suspendedTask.TemplateDocumentID);
                newSuspendedTask.Properties.Add("DefaultDocType", suspendedTask.DefaultDocumentTypeID);
                // The combo switch is the string "1" or "0", as in ImportDocumentConverter.
                newSuspendedTask.Properties.Add("DisableDocTypeCombo", suspendedTask.DisableDocumentTypeCombo ? "1" : "0");
                // KeywordRecords must be non-null here, or Cast throws.
                newSuspendedTask.Properties.Add("KeywordRecords", new KeywordRecordList(suspendedTask.KeywordRecords.Cast<KeywordRecord>()));

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }

            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.CreateDocumentFromEDMDocumentTemplateSuspendedTask 
                    typedSuspendedItem = (Meldanix.Workflow.SuspendedTasks.CreateDocumentFromEDMDocumentTemplateSuspendedTask)suspendedTask.TypedSuspendedTask;

                // RC does not know about return result codes, unfortunately. If this knowledge was propagated,
                // the ImportDocumentID could be propagated this way based on that result code.
                if (suspendedTask.Properties.ContainsKey("ImportedDocumentID"))
                {
                    // Convert.ToInt64 gives 0 for a null value stored under the key.
                    typedSuspendedItem.ImportedDocumentID = Convert.ToInt64(suspendedTask.Properties["ImportedDocumentID"]);
                }

                return typedSuspendedItem;
            }
        }
    
        /// <summary>
        /// Work item list pauses send the related items and take back the user's selection. Result
        /// is not copied.
        /// </summary>
        private class DisplayWorkItemListConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayWorkItemListSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayWorkItemListSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayWorkItemList);
                // Only RelatedDocuments is set, so the list to show travels in the common
                // related-document member rather than in Properties.
                newSuspendedTask.RelatedDocuments = suspendedTask.RelatedItems;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.DisplayWorkItemListSuspendedTask
                    typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayWorkItemListSuspendedTask)suspendedTask.TypedSuspendedTask;

                if (suspendedTask.Properties.ContainsKey("SelectedWorkItems"))
                {
                    // With "as", a value that is not an IEnumerable<IWorkItem> sets SelectedItems
                    // to null.
                    typedSuspendedTask.SelectedItems = suspendedTask.Properties["SelectedWorkItems"] as IEnumerable<IWorkItem>;
                }

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Sends the ids of the object and class to close. Nothing comes back.
        /// </summary>
        private class CloseWorkViewObjectConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.CloseWorkViewObjectSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.CloseWorkViewObjectSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.CloseWorkViewObject);
                newSuspendedTask.Properties["ObjectID"] = suspendedTask.ObjectID;
                newSuspendedTask.Properties["ClassID"] = suspendedTask.ClassID;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                return (Meldanix.Workflow.SuspendedTasks.CloseWorkViewObjectSuspendedTask)suspendedTask.TypedSuspendedTask;
            }
        }

        /// <summary>
        /// Like DisplayWorkViewObjectConverter without the display type, except that Result is
        /// copied back here.
        /// </summary>
        private class DisplayWorkViewObjectForInputConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectForInputSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectForInputSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.DisplayWorkViewObjectForInput);

                newSuspendedTask.Properties["ObjectID"] = suspendedTask.ObjectID;
                newSuspendedTask.Properties["ClassID"] = suspendedTask.ClassID;
                newSuspendedTask.Properties["ScreenID"] = suspendedTask.ScreenID;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                var typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.DisplayWorkViewObjectForInputSuspendedTask)suspendedTask.TypedSuspendedTask;
                // Result is the only answer read back for this kind.
                typedSuspendedTask.Result = suspendedTask.Result;
                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Password pauses send the prompt form and a retry flag. Result, the password and an
        /// equivalent value come back.
        /// </summary>
        private class VerifyPasswordConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.VerifyPasswordSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.VerifyPasswordSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.VerifyPassword);
                newSuspendedTask.Form = suspendedTask.HTML;
                // RetryingPassword is sent as stored and is not read back.
                newSuspendedTask.Properties["RetryingPassword"] = suspendedTask.RetryingPassword;
                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // resultST is the same object as the parameter. The alias copies nothing.
                SuspendedTask resultST = suspendedTask;
                Meldanix.Workflow.SuspendedTasks.VerifyPasswordSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.VerifyPasswordSuspendedTask)suspendedTask.TypedSuspendedTask;

                typedSuspendedTask.Result = resultST.Result;

                // Don't forget to sync user's updates to twin.
                if (resultST.Properties.ContainsKey("Password"))
                {
                    // ToString is called on the stored value, so a null under Password throws
                    // NullReferenceException instead of becoming an empty string.
                    typedSuspendedTask.Password = resultST.Properties["Password"].ToString();
                }
                if (resultST.Properties.ContainsKey("PasswordEquivalent"))
                {
                    typedSuspendedTask.PasswordEquivalent = resultST.Properties["PasswordEquivalent"].ToString();
                }

                return typedSuspendedTask;
            }
        }    

        /// <summary>
        /// Debug breakpoint pauses send the task, life cycle and queue identity. When debug
        /// information exists, the keyword read-only flag and the Base64 property bags also go out,
        /// and the client may return keywords and changed bags.
        /// </summary>
        private class BreakpointConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.Breakpoint);
                // These are the same keys and the same Type mapping as BreakpointConverter, so the
                // two should stay aligned.
                newSuspendedTask.Properties["ID"] = suspendedTask.TaskID;
                newSuspendedTask.Properties["Name"] = suspendedTask.TaskName;
                newSuspendedTask.Properties["LifeCycleID"] = suspendedTask.LifeCycleID;
                newSuspendedTask.Properties["LifeCycleName"] = suspendedTask.LifeCycleName;
                newSuspendedTask.Properties["QueueID"] = suspendedTask.QueueID;
                newSuspendedTask.Properties["QueueName"] = suspendedTask.QueueName;
                newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Standard;
                newSuspendedTask.Properties["TypeName"] = suspendedTask.TaskTypeName;
                // Type already holds Standard from the line above. This switch overwrites it, and
                // any enum value not listed also falls to Standard, so Type is always one of the
                // three workflow task types.
                switch(suspendedTask.TaskType)
                {
                    case Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Pull:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Pull;
                        break;
                    case Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.SubFlow:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.SubFlow;
                        break;
                    case Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Standard:
                    default:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Standard;
                        break;
                }

                // CanViewDebugInfo is 1 or 0. The debug keys below are only present when it is 1.
                newSuspendedTask.Properties["CanViewDebugInfo"] = suspendedTask.HasDebugInformation ? 1 : 0;
                if(suspendedTask.HasDebugInformation)
                {
                    newSuspendedTask.Properties["IsKeyReadOnly"] = suspendedTask.AreKeywordsReadOnly ? 1 : 0;
                    if (suspendedTask.SessionPropertyBagXml != null)
                    {
                        // The property bag XML is sent as Base64 of its UTF-8 bytes so markup and
                        // non-ASCII text survive the generic property form unchanged. For example,
                        // "<a/>" becomes "PGEvPg==". ConvertToTypedSuspendedTask reverses this and
                        // expects the client to answer in the same encoding.
                        newSuspendedTask.Properties["WFPropertyBag"] = Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(suspendedTask.SessionPropertyBagXml));
                    }
                    if (suspendedTask.ScopedPropertyBagXml != null)
                    {
                        // The scoped bag uses the same UTF-8 and Base64 encoding as the session
                        // bag.
                        newSuspendedTask.Properties["ScopedPropertyBag"] = Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(suspendedTask.ScopedPropertyBagXml));
                    }
                    // The persistent bag is only exposed when the task has a life cycle
                    // (LifeCycleID > 0). The return path checks the same condition, so the two
                    // must change together.
                    if(suspendedTask.LifeCycleID > 0 && suspendedTask.PersistentPropertyBagXml != null)
                    {
                        newSuspendedTask.Properties["PersistPropertyBag"] = Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(suspendedTask.PersistentPropertyBagXml));
                    }
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask)suspendedTask.TypedSuspendedTask;

                if(suspendedTask.Properties.ContainsKey("Keywords"))
                {
                    // Keywords must be a KeywordRecordList, or the cast throws. The list is then
                    // wrapped into a new CoreObjectList of IKeywordRecord.
                    KeywordRecordList keywordRecords = (KeywordRecordList)suspendedTask.Properties["Keywords"];
                    typedSuspendedTask.KeywordRecords = new Meldanix.Common.Core.CoreObjectList<Meldanix.Keywords.IKeywordRecord>(keywordRecords);
                }
                if(suspendedTask.Properties.ContainsKey("WFPropertyBag"))
                {
                    // The client's answer must be a Base64 string of UTF-8 text. A non-string
                    // value fails the cast, and malformed Base64 makes Convert.FromBase64String
                    // throw FormatException.
                    typedSuspendedTask.SessionPropertyBagChanges = System.Text.UTF8Encoding.UTF8.GetString(Convert.FromBase64String((string)suspendedTask.Properties["WFPropertyBag"]));
                }
                if (suspendedTask.Properties.ContainsKey("ScopedPropertyBag"))
                {
                    // The decoded text goes to ScopedPropertyBagChanges, a different member from
                    // the ScopedPropertyBagXml that was sent out.
                    typedSuspendedTask.ScopedPropertyBagChanges = System.Text.UTF8Encoding.UTF8.GetString(Convert.FromBase64String((string)suspendedTask.Properties["ScopedPropertyBag"]));
                }
                // Changes to the persistent bag are ignored when the task has no life cycle, even
                // if the client sent them. This matches the guard used when the bag was exposed.
                if (typedSuspendedTask.LifeCycleID > 0 && suspendedTask.Properties.ContainsKey("PersistPropertyBag"))
                {
                    typedSuspendedTask.PersistentPropertyBagChanges = System.Text.UTF8Encoding.UTF8.GetString(Convert.FromBase64String((string)suspendedTask.Properties["PersistPropertyBag"]));
                }

                return typedSuspendedTask;
            }
        }
    
        /// <summary>
        /// Step breakpoints send the same task, life cycle and queue keys as BreakpointConverter,
        /// but no debug data.
        /// </summary>
        private class StepBreakpointConverter : Converter
        {
            public override ISuspendedTask ConvertFromTypedSuspendedTask(ISession session, ISuspendedTask suspendedTaskIn)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(suspendedTaskIn, "suspendedTaskIn");
                Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask suspendedTask = (Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask)suspendedTaskIn;

                var newSuspendedTask = SuspendedTask.Create(session, suspendedTask.WorkItem, SuspendedTaskType.StepBreakpoint);
                newSuspendedTask.Properties["ID"] = suspendedTask.TaskID;
                newSuspendedTask.Properties["Name"] = suspendedTask.TaskName;
                newSuspendedTask.Properties["LifeCycleID"] = suspendedTask.LifeCycleID;
                newSuspendedTask.Properties["LifeCycleName"] = suspendedTask.LifeCycleName;
                newSuspendedTask.Properties["QueueID"] = suspendedTask.QueueID;
                newSuspendedTask.Properties["QueueName"] = suspendedTask.QueueName;
                newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Standard;
                newSuspendedTask.Properties["TypeName"] = suspendedTask.TaskTypeName;
                // The step task type is mapped onto BreakpointSuspendedTask.TaskTypeEnum values,
                // so Type uses one numbering for both breakpoint kinds. Any unlisted value becomes
                // Standard.
                switch(suspendedTask.TaskType)
                {
                    case Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask.TaskTypeEnum.Pull:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Pull;
                        break;
                    case Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask.TaskTypeEnum.SubFlow:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.SubFlow;
                        break;
                    case Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask.TaskTypeEnum.Standard:
                    default:
                        newSuspendedTask.Properties["Type"] = (int)Meldanix.Workflow.SuspendedTasks.BreakpointSuspendedTask.TaskTypeEnum.Standard;
                        break;
                }

                newSuspendedTask.TypedSuspendedTask = suspendedTask;

                return newSuspendedTask;
            }
            public override ISuspendedTask ConvertToTypedSuspendedTask(SuspendedTask suspendedTask)
            {
                Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
                // Step breakpoints return nothing from the client. The twin is handed back without
                // changes.
                Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask typedSuspendedTask = (Meldanix.Workflow.SuspendedTasks.StepBreakpointSuspendedTask)suspendedTask.TypedSuspendedTask;
                return typedSuspendedTask;
            }
        }
    }
}
