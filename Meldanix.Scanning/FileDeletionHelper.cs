using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.ServiceModel;

// 1062 - validate parameters (ignore the fact that this is no longer a static method which CA1062 suggests support validating)
#pragma warning disable CA1308, CA1062

namespace Meldanix.Scanning
{
    /// <summary>
    /// A helper class for file-deletion-related operations.
    /// </summary>
    public static class FileDeletionHelper
    {
        /// <summary>
        /// A default callback to use.
        /// </summary>
        private static readonly Func<object, Task> _nullCallback = _ => Task.CompletedTask;

        /// <summary>
        /// A comparison helper to handle comparison of paths with trailing slashes.
        /// </summary>
        private sealed class FileSystemPathComparer : IEqualityComparer<FileSystemInfo>
        {
            /// <inheritdoc />
            public bool Equals(FileSystemInfo x, FileSystemInfo y)
            {
                // Two nulls are equal through the reference check; exactly one null is unequal.
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                else if (x == null != (y == null))
                {
                    return false;
                }
                else
                {
                    // Paths are compared without regard to case, so C:\a\ and c:\A count as the
                    // same entry.
                    return string.Equals(GetComparablePath(x), GetComparablePath(y), StringComparison.OrdinalIgnoreCase);
                }
            }

            /// <inheritdoc />
            public int GetHashCode(FileSystemInfo obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                // The trimmed path is hashed with case-sensitive string hashing, while Equals
                // ignores case. Paths that differ only in case can get different hashes, so they
                // may not be matched.
                return GetComparablePath(obj).GetHashCode();
            }

            /// <summary>
            /// Gets a comparable path by removing trailing path slashes.
            /// </summary>
            /// <param name="fs">The path-containing instance.</param>
            /// <returns>The path without trailing slashes.</returns>
            private static string GetComparablePath(FileSystemInfo fs)
            {
                RContract.RequiresNotNull(fs, nameof(fs));
                // Example: "C:\scans\" and "C:\scans" both become "C:\scans".
                return fs.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Delete the file asynchronously.
        /// </summary>
        /// <param name="files">The files to delete.</param>
        /// <param name="onFileDeleted">
        /// An optional callback for when each file is deleted.
        /// The callback is always invoked at most once for each file instance, but not all files may be deleted.
        /// </param>
        /// <param name="onReadOnlyFileSkipped">
        /// An optional callback for when a read-only file is skipped.
        /// The callback is always invoked at most once for each file instance.
        /// </param>
        /// <param name="logger">An optional logger to use.</param>
        /// <returns>A task that completes when the file is deleted.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="files"/> is <see langword="null"/>.</exception>
        public static async Task DeleteFilesAsync(
            IEnumerable<FileInfo> files,
            Func<FileInfo, Task> onFileDeleted = null,
            Func<FileInfo, Task> onReadOnlyFileSkipped = null,
            ILogger logger = null)
        {
            RContract.RequiresNotNull(files, nameof(files));

            // No need to trigger the callback for read-only files.
            onFileDeleted = onFileDeleted ?? _nullCallback;
            onReadOnlyFileSkipped = onReadOnlyFileSkipped ?? _nullCallback;

            IEqualityComparer<FileInfo> comparer = new FileSystemPathComparer();

            var tasks = new List<Task<FileInfo>>();

            // Duplicate paths are removed so each file is deleted, and reported, only once.
            foreach (var file in files.Distinct(comparer))
            {
                // Read-only files are skipped instead of having the flag cleared, so they are
                // never deleted here.
                if (file.IsReadOnly)
                {
                    logger?.WriteWarning($"Cannot delete read-only file {file}");
                    await onReadOnlyFileSkipped(file).ConfigureAwait(false);
                }
                else
                {
                    // Deletions for all files start before any of them is awaited, so they run at
                    // the same time. The continuation reports which file finished.
                    tasks.Add(file.DeleteAsync().ContinueWith(t =>
                    {
                        // This rethrows the delete error without wrapping, so the IOException
                        // filter below still catches it.
                        t.GetAwaiter().GetResult();
                        return file;
                    }));
                }
            }

            // Results are awaited in the order they started. Exceptions other than IOException
            // propagate and skip callbacks for the remaining files.
            foreach (var task in tasks)
            {
                try
                {
                    var file = await task.ConfigureAwait(false);
                    logger?.WriteMessage($"Deleted file {file}");
                    await onFileDeleted(file).ConfigureAwait(false);
                }
                catch (IOException ex)
                {
                    logger?.WriteWarning("Failed to delete file: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Asynchronously deletes a file.
        /// </summary>
        /// <param name="file">The file to delete.</param>
        /// <returns>A task that completes after the file is deleted.</returns>
        private static async Task DeleteAsync(this FileInfo file)
        {
            RContract.RequiresNotNull(file, nameof(file));

            // Delete does not throw for a file that does not exist, and the loop below waits until
            // the file is actually gone.
            file.Delete();

            // Unlike directories, deleting a file doesn't block.
            // While testing, the concurrency issue did not arise with files, but do it here anyway for consistency.
            while (file.Exists)
            {
                // The file is polled every 10 ms with no limit, so a file that never disappears
                // keeps this task waiting forever.
                await Task.Delay(TimeSpan.FromSeconds(0.01)).ConfigureAwait(false);
                file.Refresh();
            }
        }

        /// <summary>
        /// Delete empty directories along the file paths.
        /// </summary>
        /// <param name="files">The files to delete.</param>
        /// <param name="excludedDirectories">Any directories to not delete even if they are empty.</param>
        /// <param name="onDirectoryDeleted">
        /// An optional callback for when each directory is deleted.
        /// The callback is always invoked at most once for each directory instance, but not all directories may be deleted.
        /// </param>
        /// <param name="logger">An optional logger to use.</param>
        /// <returns>A task that completes after the deletion process is completed.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="files"/> is <see langword="null"/>.</exception>
        public static async Task DeleteEmptyContainingDirectoriesAsync(
            IEnumerable<FileInfo> files,
            IReadOnlyCollection<DirectoryInfo> excludedDirectories,
            Func<DirectoryInfo, Task> onDirectoryDeleted = null,
            ILogger logger = null)
        {
            RContract.RequiresNotNull(files, nameof(files));

            onDirectoryDeleted = onDirectoryDeleted ?? _nullCallback;
            IEqualityComparer<DirectoryInfo> comparer = new FileSystemPathComparer();
            // A null exclusion list means no directory is excluded.
            excludedDirectories = excludedDirectories ?? new DirectoryInfo[0];

            // Go from deepest to shallowest so that child directories are handled before their parents.
            var directories = files.Select(file => file.Directory).Distinct(comparer).Except(excludedDirectories, comparer).OrderByDescending(dir => GetDirectoryDepth(dir));

            foreach (var directory in directories)
            {
                try
                {
                    // Because we did a custom image save there may be a Thumbs.db in every directory.
                    // Stop deleting if there is another file, and just delete the Thumbs.db.
                    var contents = directory.GetFileSystemInfos();
                    // If the one entry is a Thumbs.db file, it is deleted so the folder becomes
                    // empty. Any other single entry is left in place, and the Delete below then
                    // fails.
                    if (contents.Length == 1)
                    {
                        // might be the Thumbs.db file; double-check that its name is Thumbs.db before deleting.
                        var file = contents.OfType<FileInfo>().SingleOrDefault();
                        if (string.Equals(file?.Name, "Thumbs.db", StringComparison.OrdinalIgnoreCase))
                        {
                            await file.DeleteAsync().ConfigureAwait(false);
                        }
                    }

                    // The non-recursive Delete throws IOException for a directory that still has
                    // contents, so that directory is skipped with a warning.
                    directory.Delete();
                    logger?.WriteMessage($"Deleted folder {directory}");
                    await onDirectoryDeleted(directory).ConfigureAwait(false);
                }
                catch (IOException ex)
                {
                    logger?.WriteWarning("Failed to delete folder: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Get the depth of a directory (the root has a depth of 1).
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <returns>The depth of the directory.</returns>
        private static long GetDirectoryDepth(DirectoryInfo directory)
        {
            // Example: for C:\a\b, the depths are C:\ = 1, a = 2 and b = 3, so b is handled before
            // a.
            var depth = 0L;
            while (directory != null)
            {
                ++depth;
                directory = directory.Parent;
            }

            return depth;
        }
    }
}
