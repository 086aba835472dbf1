/*
 * A streamed file with a Guid, a name and a settable StreamingType, plus a list of such files.
 */
using System;
using System.Collections;

namespace Meldanix.Public {
    
	#region IStreamedFile
    public interface IStreamedFile
    {
        Guid Id { get; }
        string Name { get; }
        Meldanix.Types.StreamingType StreamingType { get; set; }
    }
	#endregion

	#region IStreamedFileList
    public interface IStreamedFileList : IList
    {
        /// <summary>
        /// Narrows the object indexer of IList to IStreamedFile, read-only.
        /// </summary>
        IStreamedFile this[ int i ] { get; }
    }
	#endregion
}
