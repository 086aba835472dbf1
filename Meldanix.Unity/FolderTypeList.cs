namespace Meldanix.Unity
{
	/// <summary>
	/// A list of folder types.
	/// </summary>
	public class FolderTypeList : SearchableIndexedList<FolderType>
	{
		/// <summary>
		/// Null when built with the parameterless constructor.
		/// </summary>
		internal Application Application { get; }

		internal FolderTypeList()
		{
		}

		internal FolderTypeList(Application application)
		{
			this.Application = application;
		}
	}
}
