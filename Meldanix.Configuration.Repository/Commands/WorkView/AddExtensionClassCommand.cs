using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add extension class command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVClass}" />
	/// <internal />
	public class AddExtensionClassCommand : AddCommandBase<WVClass>
	{
		/// <summary>
		/// The name of the class to add.
		/// </summary>
		private string _name;
		/// <summary>
		/// The WVClass that is actually part of the repository
		/// </summary>
		private WVClass _thisCls;
		/// <summary>
		/// The application this class belongs to.
		/// </summary>
		private WVApplication _toApplication;
		/// <summary>
		/// The class to which this one will be added as an extension.
		/// </summary>
		private WVClass _extendClass;
		/// <summary>
		/// The position at which it should be attached to the application's layout.
		/// </summary>
		/// <remarks>
		/// If <see langword="null" /> then we will return the location of the
		/// extension class command itself when asked for our position.
		/// </remarks>
		private Point? _positionOnLayout;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddExtensionClassCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the class.</param>
		/// <param name="toApplication">The application.</param>
		/// <param name="extendClass">The class to be extended.</param>
		/// <param name="positionOnLayout">The position to add the class
		/// on the application layout. If <see langword="null" /> then we will
		/// return the location of the extension class command itself when asked
		/// for our position.</param>
		public AddExtensionClassCommand(string name, WVApplication toApplication, WVClass extendClass, Point? positionOnLayout = null)
			: base(RepositoryCommandType.WorkViewAddExtensionClass, true)
		{
			_name = name;
			_toApplication = toApplication;
			_extendClass = extendClass;
			_positionOnLayout = positionOnLayout;
		}

		/// <summary>
		/// The new class is kept in _thisCls because serialization reads its native attributes for
		/// external bases.
		/// </summary>
		protected override async Task<WVClass> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			_thisCls = await WVClass.CreateExtensionClassAsync(repository, _name, _extendClass, cancellation);
			await _toApplication.AttachClassAsync(_thisCls, _positionOnLayout);
			return _thisCls;
		}

		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WVClass repositoryItem, CancellationToken cancellation)
		{
			command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_toApplication.ID));
			// For an external base class, the local extend ID is sent as None, the base ID goes in
			// a separate property, and only the attributes that reference the base class are
			// included.
			if (_extendClass.IsExternalClass)
			{
				command.SetProperty("ExtendClassID", Utility.GetItemIDAsPropertyValue(ItemID.None));
				command.SetProperty("ExtendsExternalClassID", Utility.GetItemIDAsPropertyValue(_extendClass.ID));

				var attributes = _thisCls.NativeAttributes.Select((WVAttribute a) => a.dataObject);
				// Filters on the related class's database ID, so only attributes pointing at the
				// extended class are sent.
				command.AddDataObjects(attributes.Where((rmattribute a) => a.relatedclassid == _extendClass.ID.DatabaseID), "Attributes");
			}
			else
			{
				// A non-external base class needs only its ID; no attribute data is sent.
				command.SetProperty("ExtendClassID", Utility.GetItemIDAsPropertyValue(_extendClass.ID));
			}
			return Task.CompletedTask;
		}
	}
}
