/*
 * Logging sink that store operations call with a format string and its values.
 */
using System;

namespace Meldanix.ObjectStorage
{
    public interface IOStoreLogger
    {
        void WriteError(String message, params object[] formatValues);
        void WriteMessage(String message, params object[] formatValues);
    }
}
