using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Scanning
{
	/// <summary>
	/// Represents a timer action instance.
	/// </summary>
	public class TimerAction : CoreDataObjectContainerDataSourceBased<sptimeraction>, ITimerAction
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TimerAction"/> class.
		/// </summary>
		public TimerAction() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TimerAction"/> class.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		public TimerAction( sptimeraction dataObject ) : base( dataObject )
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the action identifier.
		/// </summary>
		/// <value>
		/// The action identifier.
		/// </value>
		public long ActionID
		{
			get
			{
				return dataObject.sptimeractionnum;
			}
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <value>
		/// The name of the action.
		/// </value>
		public string ActionName
		{
			get
			{
				return dataObject.sptimeractionname;
			}
		}

		/// <summary>
		/// Gets the type of the parent.
		/// </summary>
		/// <value>
		/// The type of the parent.
		/// </value>
		public TimerActionParentType ParentType
		{
			get
			{
				// The raw stored number is cast straight to the enum, so an unknown value passes
				// through unchecked.
				return (TimerActionParentType)(dataObject.parenttype);
			}
		}

		/// <summary>
		/// Gets the parent identifier.
		/// </summary>
		/// <value>
		/// The parent identifier.
		/// </value>
		public long ParentID
		{
			get
			{
				return dataObject.parentnum;
			}
		}

		/// <summary>
		/// Gets the type of the timer action.
		/// </summary>
		/// <value>
		/// The type of the timer action.
		/// </value>
		public TimerActionType TimerActionType
		{
			get
			{
				return (TimerActionType)(dataObject.actiontype);
			}
		}

		/// <summary>
		/// Gets the display order.
		/// </summary>
		/// <value>
		/// The display order.
		/// </value>
		public long DisplayOrder
		{
			get
			{
				return dataObject.displayorder;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="TimerAction"/> is active.
		/// </summary>
		/// <value>
		///   <c>true</c> if active; otherwise, <c>false</c>.
		/// </value>
		public bool Active
		{
			get
			{
				// Only a stored value of exactly 1 counts as active; any other value is inactive.
				return (dataObject.active == 1);
			}
		}

		/// <summary>
		/// Gets the obblob number.
		/// </summary>
		/// <value>
		/// The obblob number.
		/// </value>
		public long OBBlobNum
		{
			get
			{
				return dataObject.obblobnum;
			}
		}

		#endregion
	}
}
