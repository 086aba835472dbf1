using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail
{
	/// <summary>
	/// The task's settings are read from TaskConfiguration under their own names; a setting that
	/// is missing reads as false.
	/// </summary>
	public class Configuration : GenericTaskConfigurationBase
	{
		public Configuration() 
		{
		}

		public bool SaveAsNewDocument => GetFlag(nameof(SaveAsNewDocument));

		public bool InheritNotes => GetFlag(nameof(InheritNotes));

		public bool InheritKeywords => GetFlag(nameof(InheritKeywords));

		public bool InheritAllKeywords => GetFlag(nameof(InheritAllKeywords));

		public bool FillDocumentHandle => GetFlag(nameof(FillDocumentHandle));

		private bool GetFlag(string key)
		{
			return TaskConfiguration != null && TaskConfiguration.TryGetValue<bool>(key, out bool value) && value;
		}
	}
}
