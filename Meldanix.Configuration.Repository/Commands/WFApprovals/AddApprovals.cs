/*
 * Defines the command that creates an approval process and the commands that attach items to a
 * process or detach them: document types, business fields held as keyword types, user groups,
 * approval users and Unity form fields. Each attach or detach command stores the process and its
 * target and applies the change through a method on WFApprovalProcess when executed. Each reports
 * the process and its parents as dirty, and each matches a deletion only when the process itself
 * is in the removal list. Serialization writes the process ID plus whatever identifies the target,
 * and it completes at once through Task.FromResult.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Services.Client;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    /// <summary>
    /// Command to add an approval process.
    /// </summary>
    public class AddProcessCommand : AddCommandBase<WFApprovalProcess>
    {
        //inputs
        private string _name;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        public AddProcessCommand(string name) : base(RepositoryCommandType.WFApprovalsAddProcess, true)
        {
            // The name is only stored here; nothing is created until ExecuteOverrideAsync runs.
            _name = name;            
        }

        /// <summary>
        /// Creates the process under the stored name, and the created process is the result this
        /// override hands back to AddCommandBase.
        /// </summary>
        protected override Task<WFApprovalProcess>  ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return WFApprovalProcess.CreateAsync(repository, _name, cancellation);
        }
    }

    /// <summary>
    /// Command to add a document type attachment to an approval process.
    /// </summary>
    public class AddDocTypeToProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private DocumentType _documentType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="process"></param>
        /// <param name="documentType"></param>
        public AddDocTypeToProcessCommand(WFApprovalProcess process, DocumentType documentType) : base(RepositoryCommandType.WFApprovalsAddProcessDocumentType, CommandScope.None)
        {
            // These process commands use CommandScope.None and do not override LifeCycleID, unlike
            // the queue command.
            _process = process;
            _documentType = documentType;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The process, not the document type, is reported with its parents as changed.
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Deleting the document type alone does not make this return true; only the process ID
            // is checked.
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Returns the process's task directly without awaiting it, so the caller that awaits
            // ExecuteAsync sees any failure.
            return _process.AttachDocumentTypeAsync(_documentType);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // IDs are converted with Utility.GetItemIDAsPropertyValue here, whereas the role
            // commands write DatabaseID values directly.
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("DocumentTypeID", Utility.GetItemIDAsPropertyValue(_documentType.ID));
            // Nothing needs awaiting to build the payload, so Task.FromResult wraps the finished
            // data.
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to remove a document type attachment from an approval process.
    /// </summary>
    public class RemoveDocTypeFromProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private DocumentType _documentType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="process"></param>
        /// <param name="documentType"></param>
        public RemoveDocTypeFromProcessCommand(WFApprovalProcess process, DocumentType documentType) : base(RepositoryCommandType.WFApprovalsRemoveProcessDocumentType, CommandScope.None)
        {
            _process = process;
            _documentType = documentType;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Mirrors AddDocTypeToProcessCommand with the same dirty set, deletion check and
            // payload keys; only the command type and the DetachDocumentTypeAsync call differ.
            return _process.DetachDocumentTypeAsync(_documentType);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // The payload keys match the attach command, so only the command type distinguishes
            // attach from detach.
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("DocumentTypeID", Utility.GetItemIDAsPropertyValue(_documentType.ID));
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to attach business field to a process.
    /// </summary>
    public class AddBusFieldToProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        /// <summary>
        /// The business field is held as a KeywordType, and its ID is serialized under
        /// KeywordTypeID.
        /// </summary>
        private KeywordType _keywordType;

        public AddBusFieldToProcessCommand(WFApprovalProcess process, KeywordType keywordType) : base(RepositoryCommandType.WFApprovalsAddProcessBusinessField, CommandScope.None)
        {
            _process = process;
            _keywordType = keywordType;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // As with document types, only the process is checked, so deleting the keyword type
            // alone yields false.
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // AttachBusinessField is synchronous, so the change is already applied when the
            // completed task is returned.
            _process.AttachBusinessField(_keywordType);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("KeywordTypeID", Utility.GetItemIDAsPropertyValue(_keywordType.ID));
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to detach business field from a process.
    /// </summary>
    public class RemoveBusFieldFromProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private KeywordType _keywordType;

        public RemoveBusFieldFromProcessCommand(WFApprovalProcess process, KeywordType keywordType) : base(RepositoryCommandType.WFApprovalsRemoveProcessBusinessField, CommandScope.None)
        {
            _process = process;
            _keywordType = keywordType;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Synchronous detach, paired with AddBusFieldToProcessCommand; both send the same
            // ProcessID and KeywordTypeID keys.
            _process.DetachBusinessField(_keywordType);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("KeywordTypeID", Utility.GetItemIDAsPropertyValue(_keywordType.ID));
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to attach user group to an approval process
    /// </summary>
    public class AddUserGroupToProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private UserGroup _userGroup;
        
        /// <summary>
        /// Constructor. Add a user group to an approval process
        /// </summary>
        /// <param name="process"></param>
        /// <param name="userGroup"></param>
        public AddUserGroupToProcessCommand(WFApprovalProcess process, UserGroup userGroup) : base(RepositoryCommandType.WFApprovalsAddProcessUserGroup, CommandScope.None)
        {
            _process = process;
            _userGroup = userGroup;
        }
        
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Returns the process's attach task without awaiting it; the user group is neither
            // reported dirty nor checked in RemoveDeletedItems.
            return _process.AttachUserGroupAsync(_userGroup);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult(data);
        }
    }
        
    /// <summary>
    /// Command to add an approval user to an approval process.
    /// </summary>
    public class AddApprUserToProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        /// <summary>
        /// Typed only as RepositoryItem rather than a specific class, so the payload records its
        /// RepositoryItemType beside its ID.
        /// </summary>
        private RepositoryItem _approvalUser;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="process"></param>
        /// <param name="approvalUser"></param>
        public AddApprUserToProcessCommand(WFApprovalProcess process, RepositoryItem approvalUser) : base(RepositoryCommandType.WFApprovalsAddApprovalUserToProcess, CommandScope.None)
        {
            _process = process;
            _approvalUser = approvalUser;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _process.AttachAprovalUserAsync(_approvalUser);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            // The item type is cast to long so it is stored as a numeric property next to
            // ApprUserID.
            data.SetProperty("ApprType", (long)_approvalUser.RepositoryItemType);
            data.SetProperty("ApprUserID", Utility.GetItemIDAsPropertyValue(_approvalUser.ID));
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to remove an approval user from an approval process.
    /// </summary>
    public class RemoveApprUserFromProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private RepositoryItem _approvalUser;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RemoveApprUserFromProcessCommand(WFApprovalProcess process, RepositoryItem approvalUser) : base(RepositoryCommandType.WFApprovalsRemoveApprovalUserFromProcess, CommandScope.None)
        {
            _process = process;
            _approvalUser = approvalUser;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Detach counterpart of AddApprUserToProcessCommand; it sends the same ProcessID,
            // ApprType and ApprUserID keys, so both paths carry the user's item type.
            return _process.DetachApprovalUserAsync(_approvalUser);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("ApprType", (long)_approvalUser.RepositoryItemType);
            data.SetProperty("ApprUserID", Utility.GetItemIDAsPropertyValue(_approvalUser.ID));
            return Task.FromResult(data);
        }

    }

    /// <summary>
    /// Command to attach Unity form field to a process.
    /// </summary>
    public class AddUnityFormFieldToProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        /// <summary>
        /// The form field is named by a numeric form type and a string field key, both held as
        /// plain values rather than as a repository item.
        /// </summary>
        private Int64 _formType;
        private String _formField;

        public AddUnityFormFieldToProcessCommand(WFApprovalProcess process, Int64 formType, String formField) : base(RepositoryCommandType.WFApprovalsAddProcessUnityFormField, CommandScope.None)
        {
            _process = process;
            _formType = formType;
            _formField = formField;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the process ID is checked, because the form type and field key are plain values
            // with no ItemID held here.
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Synchronous, like the business-field commands, so a completed task is returned after
            // the call.
            _process.AttachUnityFormField(_formType, _formField);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            // The form type and field key are written as raw values, not through
            // Utility.GetItemIDAsPropertyValue, because they are not ItemIDs.
            data.SetProperty("FormTypeID", _formType);
            data.SetProperty("FormFieldKey", _formField);
            return Task.FromResult(data);
        }
    }

    /// <summary>
    /// Command to detach Unity form field from a process.
    /// </summary>
    public class RemoveUnityFormFieldFromProcessCommand : CommandBase, ICommandInternal
    {
        private WFApprovalProcess _process;
        private Int64 _formType;
        private String _formField;

        public RemoveUnityFormFieldFromProcessCommand(WFApprovalProcess process, Int64 formType, String formField) : base(RepositoryCommandType.WFApprovalsRemoveProcessUnityFormField, CommandScope.None)
        {
            _process = process;
            _formType = formType;
            _formField = formField;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_process, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_process.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Detach is called with the same form type and field key pair the attach command uses,
            // and the FormTypeID and FormFieldKey payload keys are shared too.
            _process.DetachUnityFormField(_formType, _formField);
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("ProcessID", Utility.GetItemIDAsPropertyValue(_process.ID));
            data.SetProperty("FormTypeID", _formType);
            data.SetProperty("FormFieldKey", _formField);
            return Task.FromResult(data);
        }
    }
}
