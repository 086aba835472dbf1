using System;

namespace Meldanix.PlatterManagement
{
	/// <summary>
	/// A wrapper class around a unique string ID for a temporary file.
	/// </summary>
	public class TemporaryFileKey : IComparable<TemporaryFileKey>, IEquatable<TemporaryFileKey>
	{
		private const string Delim = ":";

		private string _key = string.Empty;
		// Same as _key except _entireFile is not appended to the end.
		// Useful when comparing keys which could be either full or partial files
		private string _keyWithoutEntireFile = string.Empty;

		private TemporaryFileKey(string keyWithoutEntireFile, bool isEntireFile)
		{
			IsEntireFile = isEntireFile;

			_keyWithoutEntireFile = keyWithoutEntireFile;
			_key = $"{_keyWithoutEntireFile}{Delim}{IsEntireFile}";
		}

		private TemporaryFileKey(DGFileInfo fileInfo, bool isEntireFile)
		{
			IsEntireFile = isEntireFile;

			// The disk group and offset are not part of the key, so files that differ only in
			// those values share a key.
			_keyWithoutEntireFile = fileInfo.DocumentID + Delim +
									fileInfo.LogicalPlatterNum + Delim +
									fileInfo.Size + Delim +
									fileInfo.FilePath;
			_key = $"{_keyWithoutEntireFile}{Delim}{IsEntireFile}";
		}

		/// <summary>
		/// Create a TemporaryFileKey
		/// </summary>
		/// <param name="fileInfo"></param>
		/// <param name="isEntireFile">True means the file path contains the full file, false means it only contains part of it</param>
		/// <returns></returns>
		public static TemporaryFileKey Create(DGFileInfo fileInfo, bool isEntireFile = true)
		{
			return new TemporaryFileKey(fileInfo, isEntireFile);
		}

		/// <summary>
		/// True means the file path contains the full file, false means it only contains part of it.
		/// </summary>
		public bool IsEntireFile { get; private set; }

		/// <summary>
		/// Returns a new TemporaryFileKey built from the current one but with IsEntireFile set to isEntireFile
		/// </summary>
		/// <param name="isEntireFile"></param>
		/// <returns></returns>
		public TemporaryFileKey With(bool isEntireFile)
		{
			// Keeps the base key and only changes the trailing full-or-partial flag.
			return new TemporaryFileKey(_keyWithoutEntireFile, isEntireFile);
		}

		/// <summary>
		/// Returns a unique string identifier for this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return _key;
		}

		private void verifyKey()
		{
			if (string.IsNullOrWhiteSpace(_key))
			{
				throw new NullReferenceException("TemporaryFile.Key cannot be an empty or null unique identifier.");
			}
		}

		/// <summary>
		/// Equality ignores case but this hash does not, so keys that differ only in case compare
		/// equal yet can hash differently.
		/// </summary>
		public override int GetHashCode()
		{
			return _key.GetHashCode();
		}

		public bool Equals(TemporaryFileKey other)
		{
			verifyKey();
			other.verifyKey();
			// The trailing flag is already part of _key, so the IsEntireFile check repeats that
			// test.
			return _key.Equals(other._key, StringComparison.OrdinalIgnoreCase) && IsEntireFile == other.IsEntireFile;
		}

		/// <summary>
		/// Ordering is ordinal and case-sensitive, unlike Equals; a null other throws
		/// NullReferenceException.
		/// </summary>
		public int CompareTo(TemporaryFileKey other)
		{
			verifyKey();
			other.verifyKey();
			return string.CompareOrdinal(_key, other._key);
		}
	}
}
