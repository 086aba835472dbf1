using Meldanix.Canvas.Automation;
using Meldanix.Localization;
using Meldanix.Workflow.Shared;
using System;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This class serves as a context for producing a Canvas-formatted, workflow-context URI which can open a workflow
    /// item (work item, or life cycle) in the Canvas browser.
    /// </summary>
    public sealed class WorkflowUPOPTokenFormatterContext : UPOPTokenFormatterContext
    {
        public WorkflowUPOPTokenFormatterContext(ILifeCycle lifeCycle, IQueue queue, IWorkItem workitem)
        {
            // Any of the three may be null; every property below falls back to 0 or the default
            // WorkItemType instead of throwing.
            Guard.DoNotVerify(lifeCycle);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(workitem);
            LifeCycle = lifeCycle;
            Queue = queue;
            WorkItem = workitem;
        }

        private ILifeCycle LifeCycle { get; set; }

        private IQueue Queue { get; set; }

        private IWorkItem WorkItem { get; set; }

        /// <summary>
        /// A missing life cycle or queue gives ID 0, which still goes into the built URI.
        /// </summary>
        public long LifeCycleID => LifeCycle?.ID ?? 0;

        public long QueueID => Queue?.ID ?? 0;

        public WorkItemType ContentType => WorkItem?.WorkItemType ?? default;

        public long ID => WorkItem?.ID ?? 0;

        public long ClassID => WorkItem?.ClassID ?? 0;

        /// <summary>
        /// Attempts to cast the current context as the context of the entered type
        /// </summary>
        /// <typeparam name="T">the type to be cast to</typeparam>
        public override T Cast<T>()
        {
            Type type = typeof(T);

            // if the current context is of the type being assessed then return it
            if (type == typeof(WorkflowUPOPTokenFormatterContext))
            {
                // Asking for this exact type returns the instance itself, so the Formatter it
                // holds stays the same.
                return (T)Convert.ChangeType(this, type);
            }

            // if the context is a workview item and the mode is in use then
            // cast and return a context of the type including the workview ID
            if (type == typeof(WorkviewUPOPTokenFormatterContext))
            {
                // A workview token built on a workflow context only resolves when the work item is
                // itself a workview object and the mode is UseUPopItem; otherwise default (null)
                // is returned and the formatter yields an empty link or name.
                if(ContentType == WorkItemType.WorkView && Formatter.Mode == UPopTokenMode.UseUPopItem)
                {
                    var context = (UPOPTokenFormatterContext)Convert
                        .ChangeType(
                            new WVObjectByIDUPOPTokenFormatterContext(
                                ClassID, 
                                ID, 
                                WorkItem == null ? string.Empty : WorkItem.NameLocalized), 
                            typeof(WVObjectByIDUPOPTokenFormatterContext));

                    // The new context is not passed through SetContext, so the formatter must be
                    // copied by hand; without it GetUri and GetLinkName on the new context would
                    // fail reading Formatter.
                    context.Formatter = Formatter;
                    return (T)context;
                }
                return default;
            }

            // if not, return the default of T. This will be filtered in the GetUri or GetLinkName methods.
            return default;
        }

        /// <summary>
        /// Evaluates the TokenType, Mode, and ContentType of the Formatter and resolves the link URI appropriately.
        /// </summary>
        /// <returns>string: the UPOP link for the given token type, mode, and content type, empty string if there is a problem</returns>
        public override string GetUri()
        {
            string linkURI = string.Empty;

            if (Formatter.TokenType == UPopTokenType.Workflow)
            {
                switch (Formatter.Mode)
                {
                    case UPopTokenMode.PopupItem:
                    case UPopTokenMode.PopupItemLinkText:
                        // The link for the Canvas Client is based on the life cycle
                        linkURI = new OpenWorkflowLifecycleAction(LifeCycleID, QueueID).ResolveUri();
                        break;
                    // UseUPopItem is not handled here, so a workflow token in that mode gives an
                    // empty link.
                    case UPopTokenMode.UseUPopItemLinkText:
                        linkURI = new OpenItemInWorkflowAction(ID, ContentType.ToString(), ClassID, LifeCycleID, QueueID).ResolveUri();
                        break;
                }
            }

            return linkURI;
        }

        /// <summary>
        /// Evaluates the TokenType, Mode, and ContentType of the Formatter and resolves the link display name appropriately.
        /// </summary>
        /// <returns>string: the UPOP link name for the given token type, mode, and content type, empty string if there is a problem</returns>
        public override string GetLinkName()
        {
            string linkText = string.Empty;

            if (Formatter.TokenType == UPopTokenType.Workflow)
            {
                switch (Formatter.Mode)
                {
                    case UPopTokenMode.PopupItem:
                    case UPopTokenMode.PopupItemLinkText:
                        // With no queue the name stays empty even though GetUri still builds a
                        // link with QueueID 0.
                        if (Queue != null)
                        {
                            // UPOP Format [x/y] where x is the queue label and y is the queue name
                            linkText = Strings.GetString("STR_UC_GI_CODE_FORMAT", Strings.GetString("STR_RC_QUEUE"), Queue.NameLocalized);
                        }
                        break;
                    case UPopTokenMode.UseUPopItemLinkText:
                        if (Queue != null && WorkItem != null)
                        {
                            var workItemName = WorkItem.NameLocalized;
                            // An unnamed workview item falls back to a name built from its object
                            // and class IDs so the link text is never blank.
                            if (WorkItem.WorkItemType == WorkItemType.WorkView && string.IsNullOrEmpty(WorkItem.NameLocalized))
                            {
                                workItemName = Strings.GetString("STR_UC_WV_OBJ_WITH_ID_CLASSID", ID, ClassID);
                            }

                            // UPOP Format [x/y] where x is role queue name and y is the work item name
                            linkText = Strings.GetString("STR_UC_GI_CODE_FORMAT", Queue.NameLocalized, workItemName);
                        }
                        break;
                }
            }

            return linkText;
        }
    }
}
