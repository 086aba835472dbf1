using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ServiceModel;

// 1031 - catch general exceptions instead of specific exceptions (see TraceError)
// 1062 - validate parameters (ignore the fact that this is no longer a static method which CA1062 suggests support validating)
#pragma warning disable CA1031, CA1062

namespace Meldanix.Scanning
{
    /// <summary>
    /// Helper extensions related to the Scan.IT assembly.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Run the process asynchronously.
        /// </summary>
        /// <param name="process">The process to run.</param>
        /// <param name="token">A cancellation token.</param>
        /// <returns>A task that completes after the process exits.</returns>
        public static Task RunAsync(this Process process, CancellationToken token = default)
        {
            if (process == null)
            {
                throw new ArgumentNullException(nameof(process));
            }

            var tcs = new TaskCompletionSource();

            // Without this setting the process never raises Exited, and the task would never
            // complete.
            process.EnableRaisingEvents = true;
            // Runs on a thread-pool thread. An exit during cancellation counts as cancelled, not
            // completed.
            process.Exited += (sender, e) =>
            {
                if (token.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.TrySetCompleted();
                }
            };

            // The handler is attached before Start so an exit right away is not missed.
            process.Start();
            return WaitForCancellationAsync(process, tcs, token);
        }

        private static async Task WaitForCancellationAsync(Process process, TaskCompletionSource tcs, CancellationToken token)
        {
            if (process == null)
            {
                throw new ArgumentNullException(nameof(process));
            }

            if (tcs == null)
            {
                throw new ArgumentNullException(nameof(tcs));
            }

            // When cancelled, the process is first asked to close its main window. Kill is used
            // only when it has no window or the close message cannot be sent.
            using (token.Register(() =>
            {
                if (!process.CloseMainWindow())
                {
                    process.Kill();
                }

                // Try-set is used because the Exited handler may race to complete the same task.
                tcs.TrySetCanceled();
            }))
            {
                await tcs.Task.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Take items from the collection one by one, but stop after yielding the first item that doesn't match the predicate.
        /// </summary>
        /// <typeparam name="T">The element type of the collection.</typeparam>
        /// <param name="source">The collection.</param>
        /// <param name="predicate">The predicate to break on.</param>
        /// <returns>The resulting collection.</returns>
        public static IEnumerable<T> TakeWhileInclusive<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            RContract.RequiresNotNull(source, nameof(source));
            RContract.RequiresNotNull(predicate, nameof(predicate));

            foreach (var item in source)
            {
                // Each item is yielded before the predicate is tested, so the first failing item
                // is also included.
                yield return item;

                if (!predicate(item))
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Take the specified number of elements from the end of the collection.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="source">The collection (must be a counted collection).</param>
        /// <param name="count">The number of elements to keep from the end of the collection.</param>
        /// <returns>A collection containing the last elements of the source collection.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="count"/> is negative.</exception>
        /// <exception cref="ArgumentException">The <paramref name="source"/> has fewer items than the requested count.</exception>
        public static IEnumerable<T> TakeLast<T>(this IReadOnlyCollection<T> source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            // Throwing here, instead of returning fewer items, makes the caller's count a strict
            // requirement.
            if (source.Count < count)
            {
                throw new ArgumentException($"The source has fewer items than the count.");
            }

            // Example: with Count 5 and count 2, three items are skipped and the last two are
            // returned. A count of 0 gives an empty sequence.
            return source.Skip(source.Count - count);
        }

        /// <summary>
        /// Given a list, assign all items that match <paramref name="previous"/> to <paramref name="current"/>.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="previous">The previous value to replace.</param>
        /// <param name="current">The new value to assign.</param>
        /// <remarks>The list determines what is considered "equal".</remarks>
        public static void ReplaceAll<T>(this IList<T> list, T previous, T current)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            // Note that Contains() will just short-circuit to true if it finds a single instance,
            // here we try to iterate (possibly multiple times) over the entire list and update all of the relevant items.
            // We rely on "Contains" semantics ignoring reference equality.

            for (var index = list.IndexOf(previous); index >= 0; index = list.IndexOf(previous))
            {
                // The search starts again from index 0 after each replacement. If current equals
                // previous under the list's equality, this loop never ends.
                list[index] = current;
            }
        }

        /// <summary>
        /// Add all of the items in the range to the collection.
        /// </summary>
        /// <typeparam name="T">The element type of both.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="range">The collection of items to add.</param>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> range)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }
            else if (collection.IsReadOnly)
            {
                // Checked before range is read, so a read-only collection fails even when range is
                // null.
                throw new ArgumentException("The collection is read-only.", nameof(collection));
            }

            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            // Items are added one by one, so a failure partway leaves the earlier items in the
            // collection.
            foreach (var item in range)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Remove the specified key from the <see cref="ConcurrentDictionary{TKey, TValue}"/> and ignore the returned value.
        /// </summary>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dictionary">The instance.</param>
        /// <param name="key">The key.</param>
        /// <returns><see langword="true"/> if <paramref name="key"/> was found and removed from <paramref name="dictionary"/>.</returns>
        public static bool TryRemove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            return dictionary.TryRemove(key, out var _);
        }

        /// <summary>
        /// Add the element to the dictionary if the key is not already in use, otherwise throw. This is useful for GUID keys because there is almost no chance of collision for GUIDs.
        /// </summary>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="dictionary"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">A GUID collision has been found.</exception>
        public static void AddOrThrow<TValue>(this ConcurrentDictionary<Guid, TValue> dictionary, Guid key, TValue value)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            // A failing add throws instead of overwriting, so an existing entry is never replaced.
            if (!dictionary.TryAdd(key, value))
            {
                throw new InvalidOperationException("Guid collision! This should never happen.");
            }
        }

        /// <summary>
        /// Get the target value, or primarily return the existing <paramref name="dictionary"/>'s value for the specified <paramref name="key"/>;
        /// or, if the key is not found, generate a new a value using the factory method.
        /// This method is thread-safe if the backing <paramref name="dictionary"/> is thread-safe.
        /// </summary>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="valueFactory">The factory method for generating values for missing keys.</param>
        /// <returns>The value for the specified key.</returns>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        {
            RContract.RequiresNotNull(dictionary, nameof(dictionary));
            RContract.RequiresNotNull(key, nameof(key));
            RContract.RequiresNotNull(valueFactory, nameof(valueFactory));

            // If this is a thread-safe dictionary, just do it the fast way.
            var cdict = dictionary as ConcurrentDictionary<TKey, TValue>;
            if (cdict != null)
            {
                // ConcurrentDictionary may call the factory more than once under contention, but
                // only one value is stored and returned.
                return cdict.GetOrAdd(key, valueFactory);
            }

            // Unfortunately this is racy.
            if (!dictionary.TryGetValue(key, out var token))
            {
                token = valueFactory(key);
                dictionary.Add(key, token);
            }

            return token;
        }

        /// <summary>
        /// Remove the element from the dictionary, or throw if it does not exist.
        /// </summary>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>The removed value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dictionary"/> is <see langword="null"/>.</exception>
        /// <exception cref="KeyNotFoundException"><paramref name="key"/> is not found in the <paramref name="dictionary"/>.</exception>
        public static TValue RemoveOrThrow<TValue>(this ConcurrentDictionary<Guid, TValue> dictionary, Guid key)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            // A missing key is treated as a caller error, not as a normal result.
            if (!dictionary.TryRemove(key, out var value))
            {
                throw new KeyNotFoundException();
            }

            return value;
        }

        /// <summary>
        /// Acquire a lock on the current <see cref="SemaphoreSlim"/> instance.
        /// </summary>
        /// <param name="semaphore">The semaphore instance.</param>
        /// <param name="token">A token for cancelling the semaphore wait.</param>
        /// <returns>An token that should be disposed for releasing the lock.</returns>
        public static async Task<IDisposable> EnterAsync(this SemaphoreSlim semaphore, CancellationToken token = default(CancellationToken))
        {
            if (semaphore == null)
            {
                throw new ArgumentNullException(nameof(semaphore));
            }

            // If the wait is cancelled, this throws before a release token is created, so nothing
            // is released by mistake.
            await semaphore.WaitAsync(token).ConfigureAwait(false);
            // Disposing the returned token releases one slot. Because ActiveDisposal clears its
            // action, a second dispose of the same boxed token does nothing.
            return new ActiveDisposal(() => semaphore.Release());
        }

        /// <summary>
        /// Acquire a lock on the current <see cref="SemaphoreSlim"/> instance.
        /// </summary>
        /// <param name="semaphore">The semaphore instance.</param>
        /// <param name="token">A token for cancelling the semaphore wait.</param>
        /// <returns>An token that should be disposed for releasing the lock.</returns>
        public static IDisposable Enter(this SemaphoreSlim semaphore, CancellationToken token = default(CancellationToken))
        {
            if (semaphore == null)
            {
                throw new ArgumentNullException(nameof(semaphore));
            }

            // This blocks the calling thread; use EnterAsync in async code.
            semaphore.Wait(token);
            return new ActiveDisposal(() => semaphore.Release());
        }

        /// <summary>
        /// Trace an error, including a human-readable summary of the exception.
        /// </summary>
        /// <param name="tracer">The tracer.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="extraInfo">An extra user description of what the error pertains to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="tracer"/> or <paramref name="exception"/> are <see langword="null"/>.</exception>
        public static void TraceError(this TraceSource tracer, Exception exception, string extraInfo = "")
        {
            if (tracer == null)
            {
                throw new ArgumentNullException(nameof(tracer));
            }

            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            var error = "";
            if (!string.IsNullOrWhiteSpace(extraInfo))
            {
                error += extraInfo + Environment.NewLine;
            }

            // Don't use ex.Message, because that uses the thread culture which will not be available in many Microservice use-cases.
            error += exception.ToString();

            // The exception's HResult is used as the event id, so events can be filtered by error
            // code.
            tracer.TraceEvent(TraceEventType.Error, exception.HResult, error);
        }

        /// <summary>
        /// Copy a potentially filtering stream data stream to another stream.
        /// </summary>
        /// <param name="source">The instance with content.</param>
        /// <param name="target">The instance to copy to (position modified).</param>
        /// <param name="bufferSize">The size of the buffer.</param>
        /// <param name="bytesCopiedProgress">An optional progress object to report the number of bytes copied.</param>
        /// <remarks>based on: http://stackoverflow.com/a/1080445 </remarks>
        public static void CopyTo(this Stream source, Stream target, int bufferSize = 4096, IProgress<long> bytesCopiedProgress = null, CancellationToken token = default(CancellationToken))
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            var bytesCopied = 0L;

            var bytesRead = 0;
            var buffer = new byte[bufferSize];
            // Cancellation is checked only after a read returns, so a blocking Read is not
            // interrupted.
            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                token.ThrowIfCancellationRequested();
                target.Write(buffer, 0, bytesRead);
                bytesCopied += bytesRead;
                if (bytesCopiedProgress != null)
                {
                    // The report is the running total, not the size of this chunk; for example
                    // 4096, 8192, then 10000 for a 10000-byte source.
                    bytesCopiedProgress.Report(bytesCopied);
                }
            }
        }

        /// <summary>
        /// Copy the byte array in chunks to the target stream.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="array">The array to to copy</param>
        /// <param name="chunkSize">The size to write chunks in.</param>
        /// <param name="bytesCopiedProgress">An optional progress object to report the number of bytes copied.</param>
        /// <param name="token">An optional object for observing cancellation requests.</param>
        public static void WriteArray(this Stream target, byte[] array, int chunkSize = 4096, IProgress<long> bytesCopiedProgress = null, CancellationToken token = default(CancellationToken))
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (chunkSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(chunkSize));
            }

            var bytesCopied = 0L;
            for (var start = 0; start < array.Length; start += chunkSize)
            {
                token.ThrowIfCancellationRequested();

                // Only the last chunk is made shorter. Example: a 10000-byte array with chunk size
                // 4096 writes 4096, 4096, then 1808.
                if (start + chunkSize > array.Length)
                {
                    chunkSize = array.Length - start;
                }

                target.Write(array, start, chunkSize);
                bytesCopied += chunkSize;
                if (bytesCopiedProgress != null)
                {
                    bytesCopiedProgress.Report(bytesCopied);
                }
            }
        }

        /// <summary>
        /// Read all of the remaining bytes in the file to a byte array.
        /// </summary>
        /// <param name="file">The file to open.</param>
        /// <returns>The complete data array.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="file"/> is <see langword="null"/>.</exception>
        /// <exception cref="IOException">Thrown for error while reading.</exception>
        public static byte[] ReadToEnd(this FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // FileShare.Read lets other readers open the file but blocks writers while it is being
            // read.
            using (var fileStream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return fileStream.ReadToEnd();
            }
        }

        /// <summary>
        /// Read the remaining contents of the stream into a byte array.
        /// </summary>
        /// <param name="stream">The stream to read.</param>
        /// <returns>The remaining bytes in the stream.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="stream"/> is <see langword="null"/>.</exception>
        /// <exception cref="IOException">Thrown for error while reading.</exception>
        public static byte[] ReadToEnd(this Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (!stream.CanRead)
            {
                throw new ArgumentException("The stream must be readable.", nameof(stream));
            }

            // Length - Position calculates the number of remaining bytes.
            var length = Convert.ToInt32(stream.Length - stream.Position);

            var result = new byte[length];
            var readCount = 0;

            // Can't set num; need to keep it in scope.
            // https://stackoverflow.com/questions/17047024/why-is-there-a-need-to-declare-a-variable-inside-a-while-loop-separately-do-it
            var num = 0;

            // Stream.Read() is allowed to return prematurely.
            // Keep track of the number of bytes read and keep trying to fill out the buffer until all bytes are read (should be exactly once).
            while ((num = stream.Read(result, readCount, length - readCount)) > 0)
            {
                readCount += num;
            }

            // This fails if the stream ended before the expected number of bytes arrived.
            RContract.Assert<InvalidOperationException>(() => readCount == length);
            return result;
        }

        /// <summary>
        /// Create a single-element sequence of the supplied element.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="thing">The element.</param>
        /// <returns>A single-element sequence containing <paramref name="thing"/></returns>
        public static IEnumerable<T> AsEnumerable<T>(this T thing)
        {
            // A null element still gives a one-item sequence containing null.
            yield return thing;
        }

        /// <summary>
        /// Given a nested collection of collections, flatten them into a single collection of all elements.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="items">The nested collection.</param>
        /// <returns>The flattened collection of elements.</returns>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> items)
        {
            if (items == null)
            {
                // A null input returns null, not an empty sequence, unlike the other helpers that
                // throw.
                return null;
            }

            return items.SelectMany(sub => sub);
        }
    }
}
