/*
 * Moves file data by Guid: Download returns a stream and Upload takes one.
 */
using System;
using System.IO;

namespace Meldanix.Types
{
    public interface IHandleOwnFileTransfer
    {
        System.IO.Stream Download(Guid id);
        void Upload(Guid id, System.IO.Stream data);
    }
}
