using System;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Command to add a <see cref="EISGWOnRampOptions" /> to the <see cref="Repository" />
	/// </summary>
	public class AddEISGWOnRampOptionsCommand : AddCommandBase<Items.EISGWOnRampOptions>
	{		
		private ItemID _eisGWOperationID;
		private ItemID _msgItemLifeCycleID;
		private bool _isMsgPropertiesSupported;
		private ItemID _normalizeScriptID;
		private ItemID _nonXmlMessageItemTypeID;
		private ItemID _xmlMessageItemTypeID;
		/// <summary>
		/// The default is empty; whether the name is blank decides which create path runs.
		/// </summary>
		private string _onRampName = string.Empty;
		private long _objectID;
		private EISCategoryName _eisCategoryName;
		private AutoConverterType _onRampAutoTransform;
		private bool _useAutoTransform;
		
		/// <summary>
		/// Adds a <see cref="EISGWOnRampOptions" /> to the <see cref="Repository" />.
		/// </summary>
		/// <param name="eisGWOperationID">The GW webservice operation to add the on-ramp to.</param>
		/// <param name="msgItemLifeCycleID">The message life cycle.</param>
		/// <param name="isMsgPropertiesSupported">Whether message properties are to be supported.</param>
		/// <param name="normalizeScriptID">The normalize script ID.</param>
		/// <param name="nonXmlMessageItemTypeID">The non-xml message item type.</param>
		/// <param name="xmlMessageItemTypeID">The xml message item type.</param>
		/// <param name="onRampName">The on-ramp option name.</param>
		/// <param name="objectID">Object id for on-ramp option.</param>
		/// <param name="eiscategoryName">Object category name for on-ramp option.</param>
		/// <param name="useAutoTransform">Determine whether to use auto transform or not.</param>
		/// <param name="onRampAutoTransform">Define the on-ramp auto transform type.</param>		
		public AddEISGWOnRampOptionsCommand(ItemID eisGWOperationID, ItemID msgItemLifeCycleID, bool isMsgPropertiesSupported = false, ItemID normalizeScriptID = null, ItemID nonXmlMessageItemTypeID = null, ItemID xmlMessageItemTypeID = null, string onRampName = "", long objectID = 0, EISCategoryName eiscategoryName = EISCategoryName.None, bool useAutoTransform = false, AutoConverterType onRampAutoTransform = AutoConverterType.None)
		  : base(RepositoryCommandType.AddEISGWOnRampOptions, true)
		{
			// Null IDs become ItemID.None, so the create calls never receive null for these.
			this._eisGWOperationID = eisGWOperationID ?? ItemID.None;
			this._msgItemLifeCycleID = msgItemLifeCycleID ?? ItemID.None;
			this._isMsgPropertiesSupported = isMsgPropertiesSupported;
			this._normalizeScriptID = normalizeScriptID ?? ItemID.None;
			this._nonXmlMessageItemTypeID = nonXmlMessageItemTypeID ?? ItemID.None;
			this._xmlMessageItemTypeID = xmlMessageItemTypeID ?? ItemID.None;
			// Stored as given; a null name counts as blank and takes the operation-attached path.
			this._onRampName = onRampName;
			this._objectID = objectID;
			this._eisCategoryName = eiscategoryName;
			this._onRampAutoTransform = onRampAutoTransform;
			this._useAutoTransform = useAutoTransform;
		}

		#region Implementation
		/// <summary>
		/// Executes this command to add the <see cref="EISGWOnRampOptions" /> to the
		/// <see cref="Repository" />.
		/// </summary>
		/// <param name="repository">The <see cref="Repository" /> to which to add the <see cref="EISGWOnRampOptions" />.</param>
		/// <param name="context">The execution context that can be used to store additional data.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The added item.</returns>
		protected override async Task<EISGWOnRampOptions> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
		{
			EISGWOnRampOptions onrampOption;
			// A blank name creates options bound to the operation and attaches them to it. A named
			// import process with a positive object ID uses the object-linked form. Any other name
			// creates standalone options.
			if (String.IsNullOrWhiteSpace(_onRampName))
			{
				onrampOption = await Items.EISGWOnRampOptions.CreateAsync(repository, _eisGWOperationID, _msgItemLifeCycleID, _normalizeScriptID, _nonXmlMessageItemTypeID, _onRampAutoTransform, _useAutoTransform, cancellation);

				// The lookup is awaited through Result with no cancellation, so it blocks until
				// the operation is found. A missing operation makes this call throw.
				await Items.EISGWOperation.FromIDAsync(repository, _eisGWOperationID, System.Threading.CancellationToken.None).Result.AttachEISOnRampOptionsAsync(onrampOption, cancellation);
			}
			else if (_objectID > 0 &&
		  _eisCategoryName == EISCategoryName.ImportProcess /* this is required for EISOnRampForImportProcess */)
			{
				// This path ignores the normalize script, the non-XML type and the auto-transform
				// settings.
				onrampOption = await Items.EISGWOnRampOptions.CreateAsync(repository, _eisGWOperationID, _msgItemLifeCycleID, _isMsgPropertiesSupported, _xmlMessageItemTypeID, _onRampName, _objectID, _eisCategoryName, cancellation);
			}
			else
			{
				// The operation ID is not used here, so these options are not attached to any
				// operation.
				onrampOption = await Items.EISGWOnRampOptions.CreateAsync(repository, _msgItemLifeCycleID, _isMsgPropertiesSupported, _normalizeScriptID, _nonXmlMessageItemTypeID, _xmlMessageItemTypeID, _onRampName, _onRampAutoTransform, _useAutoTransform, cancellation);
			}

			return onrampOption;
		}

		#endregion
	}
}
