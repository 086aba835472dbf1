using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for working with Document Folders.
	/// </summary>
	/// <remarks>
	/// Document Folder information available through the Unity API primarily resides in the attributes of the class <strong>Document Folder</strong>.
	/// </remarks>
	public sealed class DocumentFolder : UnityObject
	{
		/// <summary>
		/// Gets the Unity ID of this Document Folder in the WorkView system.
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// Gets the name of this Document Folder.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Internal key map ID. It is not exposed publicly.
		/// </summary>
		internal long KeyMapID { get; set; }

		/// <summary>
		/// Fields are set by library code after construction.
		/// </summary>
		internal DocumentFolder(Meldanix.Unity.Application app) :
			base(app)
		{
		}
	}
}
