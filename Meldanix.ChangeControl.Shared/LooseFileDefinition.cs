using System;
using System.IO;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Stores the GUID, FileName, and FullPath of a File
	/// destination.
	/// </summary>
	public class LooseFileDefinition : IEquatable<LooseFileDefinition>
	{
		/// <summary>
		/// Creates a new instance of the class "LooseFileDefinition".
		/// </summary>
		public LooseFileDefinition(Guid objectGuid, string filePath) : this(objectGuid, Path.GetFileName(filePath), filePath) { }

		// Kept separate from object guid for backwards compatibility, as they were never required to be identical.
		private string _destination = string.Empty;
		/// <summary>
		/// The name is stored separately from the path and may differ from its file name part.
		/// </summary>
		public LooseFileDefinition(Guid objectGuid, string name, string filePath)
		{
			ObjectGuid = objectGuid;
			FilePath = filePath;
			FileName = name;
		}

		/// <summary>
		/// The GUID of the file.
		/// </summary>
		public Guid ObjectGuid { get; }
		/// <summary>
		/// The name of the file. Practically speaking, not used.
		/// </summary>
		public string FileName { get; }
		/// <summary>
		/// The source of the file.
		/// </summary>
		public string FilePath { get; }

		/// <summary>
		/// Checks whether the file reference has a destination specified.
		/// </summary>
		public bool TryGetDestination(out string destinationPath)
		{
			// The out value is always set, and is an empty string when no destination was given.
			destinationPath = _destination;
			if (_destination.IsNotNullOrEmpty())
				return true;
			return false;
		}

		/// <summary>
		/// Sets the destination path for the file.
		/// </summary>
		public void SetDestination(string destinationPath) => _destination = System.IO.Path.GetFullPath(destinationPath);

		/// <inheritdoc />
		public bool Equals(LooseFileDefinition other)
			=> other != null && ObjectGuid == other.ObjectGuid && FileName.Equals(other.FileName);
		/// <inheritdoc />
		public override bool Equals(object obj)
			=> Equals(obj as LooseFileDefinition);
		/// <inheritdoc />
		public override int GetHashCode() => ObjectGuid.GetHashCode();
	}
}
