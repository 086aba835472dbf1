using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// Provides operations for handling the external files under the new file system methodology rather.  This
    /// requires that all associated files are tied directly into the definition.
    /// </summary>
    public interface IFileDefinition
    {
        /// <summary>
        /// Copies the files that are associated with the given <paramref name="instance"/>.
        /// </summary>
        /// <param name="instance">The instance to copy files for.</param>
        /// <param name="package">The overall package.</param>
        /// <exception cref="ExternalFileException">If there are any file errors preventing the copying of the files.</exception>
        void TransferFiles(TypeInstance instance, IPackageItemView package);

        /// <summary>
        /// Gets the list of valid files that were copied for the given instance.
        /// </summary>
        /// <param name="instance">The instance to get files for.</param>
        /// <param name="package">The package being imported.</param>
        /// <returns>A list of files.</returns>
        IEnumerable<ExternalFile> GetValidFiles(TypeInstance instance, IPackageItemView package);

        /// <summary>
        /// Gets the list of invalid files, with explanations, that failed to be copied for the given instance.
        /// <para></para>
        /// If a file could not be properly determined, such as if there was a misconfiguration in the definition of
        /// this type, the relative path will be used to explain the issue.
        /// </summary>
        /// <param name="instance">The instance to get files for.</param>
        /// <param name="package">The package being imported.</param>
        /// <returns>A list of files with reasons why they were invalid.</returns>
        IEnumerable<InvalidFile> GetInvalidFiles(TypeInstance instance, IPackageItemView package);
    }
}
