/*
 * Exposes a stored window-title row as a read-only ID and title text through the shared
 * data-object container. The constructor repeats the argument checks the base constructor has
 * already run.
 */
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
	internal class WindowTitle : WFCoreDataObjectContainer<windowtitle>, IWindowTitle
	{
		public WindowTitle( string dataSourceName, windowtitle dbWindowTitle ) : base( dataSourceName, dbWindowTitle )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( dbWindowTitle, "dbWindowTitle" );
		}

		#region Properties

		/// <summary>
		/// Gets the window title ID
		/// </summary>
		public long ID { get => dataObject.titlenum; }

		/// <summary>
		/// Gets the window titletext
		/// </summary>
		public string TitleText { get => dataObject.titletext; }

		#endregion
	}
}
