/*
 * Wraps an rmscreenaction data object for the data source it came from. The constructor hands the
 * object to the base container and then checks and stores the source name. The ID properties read
 * their values straight from the wrapped object.
 */
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	public class ScreenAction : BasicDataObjectContainer<rmscreenaction>,
                     IScreenAction
	{
		#region ctor
		public ScreenAction( string dataSourceName, rmscreenaction dataObject )
			: base( dataObject )
		{
			// Runs after the base constructor has taken the data object, and before DataSourceName
			// is assigned.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			DataSourceName = dataSourceName;
            }
		#endregion
            
		#region IScreenAction Members
		public string DataSourceName
		{
			get;
			// A private setter, so the name can only change inside this class.
			private set;
		}

		#region IScreenAction Members
		/// <summary>
		/// Read from DataObject on every call rather than copied, so they follow any later change
		/// to the wrapped object.
		/// </summary>
		public long ID { get { return DataObject.screenactionid; } }
		public long ScreenID { get { return DataObject.screenid; } }
		public long SequenceID { get { return DataObject.sequenceid; } }
		public long ActionID { get { return DataObject.actionid; } }
		public long ViewID { get { return DataObject.viewid; } }
		#endregion

		#endregion    
	}
}
