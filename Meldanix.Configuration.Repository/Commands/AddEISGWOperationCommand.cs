using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to add a <see cref="EISGWOperation" /> to the <see cref="Repository" />.
	/// </summary>
	public class AddEISGWOperationCommand : AddCommandBase<EISGWOperation>
	{
		private EISGWWebService _eisGWWebService;
		/// <summary>
		/// Set only by execution; serializing before execution sends a null operation.
		/// </summary>
		private EISGWOperation _eisGWOperation;
		private IEnumerable<eisgwopitem> _operationItems;
		private string _canonicalOperationName;
		private string _displayName;
		// values corresponding to columns in gwopconditional table
		private long _objectId;
		private long _subobjectId;
		private long _objectType;
		private long _action;
		
		/// <summary>
		/// Adds a <see cref="EISGWOperation" /> to the <see cref="Repository" />.
		/// </summary>
		/// <param name="eisGWWebService">The GW WebService.</param>
		/// <param name="canonicalOperationName">Function name of the operation.</param>
		/// <param name="displayName">A friendly name for the operation.</param>
		/// <param name="objectID">Object id.</param>
		/// <param name="subobjectID">Sub-object id.</param>
		/// <param name="objectType">Object type.</param>
		/// <param name="action">Action type.</param>
		/// <param name="operationItem">The fields supported by GW for the operation.</param>
		public AddEISGWOperationCommand(EISGWWebService eisGWWebService, string canonicalOperationName, string displayName, long objectID, long subobjectID, long objectType, long action, IEnumerable<eisgwopitem> operationItem)
		  : base(RepositoryCommandType.AddEISGWWebOperation, true)
		{
			this._eisGWWebService = eisGWWebService;
			this._canonicalOperationName = canonicalOperationName;
			this._displayName = displayName;
			this._objectType = objectType;
			this._objectId = objectID;
			this._subobjectId = subobjectID;
			this._action = action;
			this._operationItems = operationItem;
		}

		#region Implementation
		/// <summary>
		/// Executes this command to add the <see cref="EISGWOperation" /> to the
		/// <see cref="Repository" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> to which to add the <see cref="EISGWOperation" />.</param>
		/// <param name="context">The execution context that can be used to store additional data.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The added item.</returns>
		protected override async Task<EISGWOperation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
		{
			// The create call takes object type before object ID and sub-object ID, which differs
			// from the constructor order.
			this._eisGWOperation = await Items.EISGWOperation.CreateAsync(repository, _eisGWWebService, _canonicalOperationName, _displayName, _objectType, _objectId, _subobjectId, _action, _operationItems, cancellation);

			// Attaching after creation links the new operation to its web service; the token is
			// not passed here.
			await this._eisGWWebService.AttachEISWebOperationAsync(this._eisGWOperation);
			
			return this._eisGWOperation;					
		}

		/// <summary>
		/// Serialize the command to be executed on the server.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The command data.</returns>
		// ReSharper disable once UnusedMember.Global
		public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);

			// Only the created operation object is sent, with no separate ID property.
			await command.AddDataObjectsAsync(this._eisGWOperation);

			return command;
		}
		#endregion
	}
}
