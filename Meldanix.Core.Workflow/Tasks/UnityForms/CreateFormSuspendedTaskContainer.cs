/*
 * Wraps a DisplayUnityFormSuspendedTask and exposes its form settings through internal properties
 * that read and write straight through to that one task instance. Values set here are therefore
 * the values the task carries when it is handed on through SuspendedTask. Whichever constructor is
 * used fixes the wrapped task for the container's lifetime.
 */
using Meldanix.Workflow.SuspendedTasks;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
	internal class CreateFormSuspendedTaskContainer
	{
		internal CreateFormSuspendedTaskContainer(Session session, Meldanix.Workflow.IWorkItem content)
		{
			_suspendedTask = new DisplayUnityFormSuspendedTask(content);
		}

        /// <summary>
        /// Wraps an existing task, so changes made through this container are seen by every other
        /// holder of that same task.
        /// </summary>
        internal CreateFormSuspendedTaskContainer (DisplayUnityFormSuspendedTask suspendedTask)
        {
            _suspendedTask = suspendedTask;
        }

        internal bool AllowDiscardAndCancel
		{
			get
			{
				return _suspendedTask.AllowDiscardAndCancel;
			}
			set
			{
				_suspendedTask.AllowDiscardAndCancel = value;
			}
		}

		internal bool AllowDiscardAndContinue
		{
			get
			{
				return _suspendedTask.AllowDiscardAndContinue;
			}
			set
			{
				_suspendedTask.AllowDiscardAndContinue = value;
			}
		}

		internal string LanguageID
		{
			get
			{
				return _suspendedTask.LanguageID;
			}
			set
			{
				_suspendedTask.LanguageID = value;
			}
		}

		internal long FormID
		{
			get
			{
				return _suspendedTask.FormID;
			}
			set
			{
				_suspendedTask.FormID = value;
			}
		}

		internal string InstanceID
		{
			get
			{
				return _suspendedTask.InstanceID;
			}
			set
			{
				_suspendedTask.InstanceID = value;
			}
		}

		internal long RevisionNumber
		{
			get
			{
				return _suspendedTask.RevisionNumber;
			}
			set
			{
				_suspendedTask.RevisionNumber = value;
			}
		}

		/// <summary>
		/// Read-only here: the submitted data comes from the task itself and cannot be set through
		/// this container.
		/// </summary>
		internal string SubmittedData
		{
			get
			{
				return _suspendedTask.SubmittedData;
			}
		}

		internal DisplayUnityFormSuspendedTask SuspendedTask
		{
			get
			{
				return _suspendedTask;
			}
		}

		private readonly DisplayUnityFormSuspendedTask _suspendedTask;
	}
}
