using System.Collections.Generic;

namespace Meldanix.Unity
{
	/// <summary>
	/// A collection of <see cref="DocumentHistoryItem"/> instances.
	/// </summary>
	/// <seealso cref="DocumentHistoryItem"/>
	public sealed class DocumentHistory : IndexedList<DocumentHistoryItem>
	{
		#region InjectedDependencies

		#region Application

		internal DocumentHistory() : base()
		{
		}

		#endregion Application

		#endregion
	}
	/// <summary>
	/// Represents a document-related action performed by a user.
	/// </summary>
	/// <seealso cref="DocumentHistory"/>
	public sealed class DocumentHistoryItem : HistoryItem
	{
		#region InjectedDependencies

		#region Application

		internal DocumentHistoryItem( Application app ) : base( app )
		{
		}

		#endregion Application

		#endregion
	}
	/// <summary>
	/// A collection of <see cref="DocumentWorkflowHistoryItem"/> instances.
	/// </summary>
	/// <seealso cref="DocumentWorkflowHistoryItem"/>
	public sealed class DocumentWorkflowHistory : IndexedList<DocumentWorkflowHistoryItem>
	{
		#region InjectedDependencies

		#region Application

		internal DocumentWorkflowHistory() : base()
		{
		}

		#endregion Application

		#endregion
	}
	/// <summary>
	/// Represents a document workflow-related action performed by a user.
	/// </summary>
	/// <seealso cref="DocumentWorkflowHistory"/>
	public sealed class DocumentWorkflowHistoryItem : WorkflowHistoryItem
	{
		#region InjectedDependencies

		#region Application

		internal DocumentWorkflowHistoryItem( Application app ) : base( app )
		{
		}

		#endregion Application

		#endregion
	}
	/// <summary>
	/// Used to provide search parameters for document history queries
	/// in the <see cref="Document.GetHistory(GetHistoryOptions)"/> method.
	/// </summary>
	/// <seealso cref="Document.GetHistory(GetHistoryOptions)"/>
	public class GetHistoryOptions : HistoryOptions
	{
		#region Constructors

		internal GetHistoryOptions() : base()
		{
		}

		#endregion
	}
	/// <summary>
	/// A collection of search parameters used by the <see
	/// cref="Document.GetWorkflowHistory(GetWorkflowHistoryOptions)"/> method
	/// to retrieve workflow history items about a document.
	/// </summary>
	/// <seealso cref="Document.GetWorkflowHistory(GetWorkflowHistoryOptions)"/>
	/// <seealso cref="DocumentWorkflowHistoryItem"/>
	public class GetWorkflowHistoryOptions : HistoryOptions
	{
		#region Fields

		#region Instance

		private Meldanix.Unity.Workflow.LifeCycle _lifeCycle;
		private Meldanix.Unity.Workflow.Queue _queue;

		#endregion

		#endregion

		#region Properties

		#region Instance

		/// <summary>
		/// Can be used to restrict the history items to a particular life
		/// cycle activity type.
		/// </summary>
		public Meldanix.Unity.Workflow.LifeCycle LifeCycle
		{
			get
			{
				return _lifeCycle;
			}
			set
			{
				// A filter can be set but not cleared; leaving it unset is the only way to have no
				// queue or life cycle filter.
				if( value == null )
				{
					throw ArgumentExceptions.ObjectNull( nameof( value ) );
				}
				_lifeCycle = value;
			}
		}

		/// <summary>
		/// Can be used to restrict the history items to a particular
		/// workflow queue.
		/// </summary>
		public Meldanix.Unity.Workflow.Queue Queue
		{
			get
			{
				return _queue;
			}
			set
			{
				if( value == null )
				{
					throw ArgumentExceptions.ObjectNull( nameof( value ) );
				}
				_queue = value;
			}
		}

		#endregion

		#endregion

		#region Constructors

		internal GetWorkflowHistoryOptions() : base()
		{
		}

		#endregion Constructors
	}
	/// <summary>
	/// Represents a document- or revision-related action performed by a user.
	/// </summary>
	/// <seealso cref="DocumentHistory"/>
	/// <seealso cref="RevisionHistory"/>
	public abstract class HistoryItem : UnityObject
	{
		#region Constructors

		internal HistoryItem( Application app ) : base( app )
		{
		}

		#endregion

		#region Properties

		#region Instance

		/// <summary>
		/// A description of the action taken.
		/// </summary>
		public string Action { get; internal set; }
		/// <summary>
		/// The date the action was logged.
		/// </summary>
		public System.DateTime LogDate { get; internal set; }
		/// <summary>
		/// A message associated with the action.
		/// </summary>
		public string Message { get; internal set; }
		/// <summary>
		/// Retrieves the <see cref="User"/> instance associated with this action.
		/// </summary>
		public User User
		{
			get
			{
				// LogUserID wins when present; UserID is used only when it is null.
				return Application.Core.GetUser(LogUserID ?? UserID, true);
			}
		}
		internal string LogAction { get; set; }
		internal string LogMessage { get; set; }
		internal long? LogUserID { get; set; }
		internal long UserID { get; set; }

		#endregion

		#endregion
	}
	/// <summary>
	/// An envelope for adding filters to the <see cref="Document.GetHistory(GetHistoryOptions)"/>
	/// and <see cref="Document.GetWorkflowHistory(GetWorkflowHistoryOptions)"/> methods. This
	/// must not be instantiated directly, but rather should be used through the
	/// <see cref="GetWorkflowHistoryOptions"/> and <see cref="GetHistoryOptions"/> classes.
	/// </summary>
	/// <seealso cref="Document.GetHistory(GetHistoryOptions)"/>
	/// <seealso cref="Document.GetWorkflowHistory(GetWorkflowHistoryOptions)"/>
	/// <seealso cref="GetWorkflowHistoryOptions"/>
	/// <seealso cref="GetHistoryOptions"/>
	public abstract class HistoryOptions
	{
		#region Fields

		#region Instance

		private System.Nullable<System.DateTime> _endDate;
		private System.Nullable<System.DateTime> _startDate;
		private User _user;

		#endregion

		#region Properties

		#region  Instance

		/// <summary>
		/// The end of the date range for which history should be retrieved.
		/// </summary>
		public System.Nullable<System.DateTime> EndDate {
			get {
				return _endDate;
			}
			set {
				// Null is rejected, so an unset date means no bound and a set one cannot be
				// cleared again.
				if (!value.HasValue)
				{
					throw ArgumentExceptions.ObjectNull(nameof(value));
				}
				_endDate = value;
			}
		}
		/// <summary>
		/// The beginning of the date range for which history should be retrieved.
		/// </summary>
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return _startDate;
			}
			set
			{
				if (!value.HasValue)
				{
					throw ArgumentExceptions.ObjectNull(nameof(value));
				}
				_startDate = value;
			}
		}
		/// <summary>
		/// The user who performed the actions in the history list.
		/// </summary>
		public User User
		{
			get
			{
				return _user;
			}
			set
			{
				// Null is rejected; to query all users, leave the property unset.
				if (value == null)
				{
					throw ArgumentExceptions.ObjectNull(nameof(value));
				}
				_user = value;
			}
		}

		#endregion

		#endregion

		#endregion

		#region Constructors

		internal HistoryOptions() : base()
		{
		}

		#endregion
	}
}
