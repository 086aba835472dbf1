using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DataObject = Meldanix.Data.DataObject;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add association class command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVClass}" />
	/// <internal />
	public class AddAssociationClassCommand : AddCommandBase<WVClass>
	{
		/// <summary>
		/// The name of the association class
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
		/// The first class of the association class.
		/// </summary>
		private WVClass _firstClass;
		/// <summary>
		/// The second class of the association class.
		/// </summary>
		private WVClass _secondClass;
		/// <summary>
		/// The position at which it should be attached to the application's layout.
		/// </summary>
		/// <remarks>
		/// If <see langword="null" /> then we will return the location of the
		/// association class command itself when asked for our position.
		/// </remarks>
		private Point? _positionOnLayout;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddAssociationClassCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the association class.</param>
		/// <param name="toApplication">The application.</param>
		/// <param name="firstClass">The first class of the association class.</param>
		/// <param name="secondClass">The second class of the association class.</param>
		/// <param name="positionOnLayout">The position that it should be attached to on the application layout.</param>
		/// <remarks>
		/// If <paramref name="positionOnLayout" /> is <see langword="null" /> then we will return the location of the
		/// association class command itself when asked for our position.
		/// </remarks>
		/// <internal />
		public AddAssociationClassCommand(string name, WVApplication toApplication, WVClass firstClass, WVClass secondClass, Point? positionOnLayout)
			: base(RepositoryCommandType.WorkViewAddAssociationClass, true)
		{
			_name = name;
			_toApplication = toApplication;
			_firstClass = firstClass;
			_secondClass = secondClass;
			_positionOnLayout = positionOnLayout;
		}

		/// <summary>
		/// Creates the association class from the two end classes, then attaches it to the
		/// application at the requested layout position. The created class is kept in a field
		/// because serialization later reads its native attributes from it.
		/// </summary>
		protected override async Task<WVClass> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			_thisCls = await WVClass.CreateAssociationClassAsync(repository, _name, _firstClass, _secondClass, cancellation);
			// Attaching happens only after creation succeeds; if creation throws, the application
			// is left untouched.
			await _toApplication.AttachClassAsync(_thisCls, _positionOnLayout);
			return _thisCls;
		}

		/// <summary>
		/// Relies on ExecuteOverrideAsync having run first: _thisCls is set only there, so
		/// serializing an unexecuted command would dereference null.
		/// </summary>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WVClass repositoryItem, CancellationToken cancellation)
		{
			command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_toApplication.ID));

			// The association's own attributes are sent as data objects under "AssocAttributes",
			// so the server receives the attribute rows rather than just the class IDs.
			var attributes = (await _thisCls.GetNativeAttributesAsync(cancellation)).Select((WVAttribute a) => a.dataObject);
			command.AddDataObjects(attributes, "AssocAttributes");

			// Both end classes are sent by ID so the server can rebuild the association between
			// the same two classes.
			command.SetProperty(
				"FirstClassID",
				Utility.GetItemIDAsPropertyValue(_firstClass.ID));
			command.SetProperty(
				"SecondClassID",
				Utility.GetItemIDAsPropertyValue(_secondClass.ID));
		}
	}
}
