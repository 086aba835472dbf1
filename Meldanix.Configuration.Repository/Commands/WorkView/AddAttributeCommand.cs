using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add WorkView attribute command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVAttribute}" />
	/// <internal />
	public class AddAttributeCommand : AddCommandBase<WVAttribute>
	{
		/// <summary>
		/// The name of the attribute.
		/// </summary>
		private string _name;
		/// <summary>
		/// Data type of the attribute, passed unchanged to WVAttribute.CreateAsync.
		/// </summary>
		private AttributeType _dataType;
		/// <summary>
		/// The length of the attribute.
		/// </summary>
		private long _length;
		/// <summary>
		/// ID of the related class for class-association attributes; passed straight through when
		/// the attribute is created.
		/// </summary>
		private ItemID _relatedClsID;
		/// <summary>
		/// The class the new attribute is attached to; its ID is the only property serialized.
		/// </summary>
		private WVClass _class;
		/// <summary>
		/// The mask identifier.
		/// </summary>
		private long _maskId;
		/// <summary>
		/// The mask flags.
		/// </summary>
		private long _maskFlags;
		/// <summary>
		/// The attribute flags.
		/// </summary>
		private long _flags;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddAttributeCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the attribute.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="length">The length of the attribute.</param>
		/// <param name="relatedClsID">The related class ID (class association).</param>
		/// <param name="toClass">The class to add the attribute to.</param>
		/// <param name="maskId">The mask identifier.</param>
		/// <param name="maskFlags">The mask flags.</param>
		/// <param name="flags">The attribute flags.</param>
		public AddAttributeCommand(string name, AttributeType dataType, long length, ItemID relatedClsID, WVClass toClass, long maskId = 0, long maskFlags = 0, long flags = 0)
			: base(RepositoryCommandType.WorkViewAddAttribute, true)
		{
			_name = name;
			_dataType = dataType;
			_length = length;
			_relatedClsID = relatedClsID;
			_class = toClass;
			_maskId = maskId;
			_maskFlags = maskFlags;
			_flags = flags;
		}

		/// <summary>
		/// Reports the command as removable when its target class is being deleted, since the
		/// attribute cannot be attached to a class that no longer exists. A null class skips this
		/// check and defers to the base rule.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (_class != null && removeIDList.Contains(_class.ID))
			{
				return true;
			}
			return base.RemoveDeletedItems(removeIDList);
		}

		protected override async Task<WVAttribute> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The two empty strings fill positional arguments of CreateAsync that this command
			// never sets.
			var attribute = await WVAttribute.CreateAsync(
				repository,
				_name,
				_dataType,
				_length,
				_relatedClsID,
				_maskId,
				string.Empty,
				string.Empty,
				_maskFlags,
				_flags);
			// Attaching after creation means a failed create never leaves a half-attached
			// attribute on the class.
			await _class.AttachAttributeAsync(attribute, cancellation: cancellation).ConfigureAwait(false);
			return attribute;
		}

		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WVAttribute repositoryItem, CancellationToken cancellation)
		{
			// Only the owning class ID is added here; the attribute's own data is left to the base
			// serialization.
			command.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_class.ID));
			return Task.CompletedTask;
		}
	}
}
