using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add standard class command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVClass}" />
	/// <internal />
	public class AddStandardClassCommand : AddCommandBase<WVClass>
	{
		/// <summary>
		/// The name of the class to be added.
		/// </summary>
		private string _name;
		/// <summary>
		/// The application this class will belong to.
		/// </summary>
		private WVApplication _toApplication;
		/// <summary>
		/// The position at which it should be attached to the application's layout.
		/// </summary>
		/// <remarks>
		/// If <see langword="null" /> then we will return the location of the
		/// standard class command itself when asked for our position.
		/// </remarks>
		private Point? _positionOnLayout;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddStandardClassCommand" /> class.
		/// </summary>
		/// <param name="name">The name of the class to be added.</param>
		/// <param name="toApplication">The application this class will belong to.</param>
		/// <param name="positionOnLayout">The position on the application
		/// layout. If <see langword="null" /> then we will return the location
		/// of the standard class command itself when asked for our position.</param>
		public AddStandardClassCommand(string name, WVApplication toApplication, Point? positionOnLayout = null)
			: base(RepositoryCommandType.WorkViewAddStandardClass, true)
		{
			_name = name;
			_toApplication = toApplication;
			_positionOnLayout = positionOnLayout;
		}

		protected override async Task<WVClass> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Creation runs before attachment, so a failed create never leaves the application
			// changed.
			WVClass cls = await WVClass.CreateStandardClassAsync(repository, _name, cancellation);
			await _toApplication.AttachClassAsync(cls, _positionOnLayout);
			return cls;
		}

		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WVClass repositoryItem, CancellationToken cancellation)
		{
			// Only the application ID is added here; the new class's own data is left to the base
			// serialization.
			command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_toApplication.ID));
			return Task.CompletedTask;
		}
	}
}
