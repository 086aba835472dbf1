using System;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Disposing the wrapper is expected to release the temporary file.
	/// </summary>
	public interface ITempFileWrapper : IDisposable
	{
		string FilePath { get; }
	}
}
