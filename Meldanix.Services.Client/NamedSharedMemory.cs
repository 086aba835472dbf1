using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// A string kept in a named block of shared memory, so that every process that opens the same
    /// name reads and writes the same text. The block holds the text's length in bytes followed by
    /// the text in UTF-8.
    /// </summary>
    internal sealed class NamedSharedMemory : IDisposable
    {
        private const int Capacity = 1024 * 1024;
        private readonly MemoryMappedFile _file;
        private bool _isDisposed;

        public NamedSharedMemory(string name)
        {
            _file = MemoryMappedFile.CreateOrOpen(name, Capacity);
        }

        /// <summary>Gets the stored text; an empty string when nothing has been stored.</summary>
        public string GetString()
        {
            using (MemoryMappedViewAccessor view = _file.CreateViewAccessor())
            {
                int length = view.ReadInt32(0);
                if (length <= 0 || length > Capacity - sizeof(int))
                {
                    return string.Empty;
                }
                byte[] bytes = new byte[length];
                view.ReadArray(sizeof(int), bytes, 0, length);
                return Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>Replaces the stored text.</summary>
        public void SetString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            if (bytes.Length > Capacity - sizeof(int))
            {
                throw new InternalBufferOverflowException("The text does not fit in the shared memory block.");
            }
            using (MemoryMappedViewAccessor view = _file.CreateViewAccessor())
            {
                view.WriteArray(sizeof(int), bytes, 0, bytes.Length);
                view.Write(0, bytes.Length);
            }
        }

        public void Dispose()
        {
            if (!_isDisposed)
            {
                _file.Dispose();
                _isDisposed = true;
            }
        }
    }
}
