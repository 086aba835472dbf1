/*
 * Exposes read-only lists of the characters that are not allowed in file names, paths and folder
 * names.
 */
using System.Collections.ObjectModel;

namespace Meldanix.ShareBaseSdk
{
    internal interface IInvalidCharService
    {
        ReadOnlyCollection<char> InvalidFileNameChars { get; }

        ReadOnlyCollection<char> InvalidPathChars { get; }

        ReadOnlyCollection<char> InvalidFolderNameChars { get; }
    }
}
