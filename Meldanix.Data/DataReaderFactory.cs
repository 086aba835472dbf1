using System.Collections.Concurrent;
using System.Data;

namespace Meldanix.Data
{
    /// <summary>
    /// The data reader type
    /// </summary>
    public enum DataReaderType
    {
        /// <summary>
        /// Specifies a <see cref="PagedDataReader"/> should be constructed to wrap the given data reader.
        /// </summary>
        PagedDataReader = 1,
        /// <summary>
        /// Specifies a <see cref="PagedDataReader"/> should be constructed to wrap the given data reader,
        /// and attempts to read rows into memory for extremely long-running queries at a lower priority.
        /// </summary>
        LowPriorityPagedDataReader = 2,
        /// <summary>
        /// Specifies the data reader is returned unchanged.
        /// </summary>
        Default = 3
    }

    /// <summary>
    /// The settings used by
    /// <see cref="DataReaderFactory"/> to construct a data reader.
    /// </summary>
    public sealed class DataReaderSettings
    {
        /// <summary>
        /// Returns the data reader type.
        /// </summary>
        public DataReaderType ReaderType { get; set; }
        /// <summary>
        /// Sets the default count for synchronous reads.
        /// Defaults to 2000.
        /// </summary>
        public int SynchronousReadCount { get; set; } = 2000;
        /// <summary>
        ///  Sets the default size of each in-memory chunk of rows.
        ///  Defaults to 8000.
        /// </summary>
        public int ChunkSize { get; set; } = 8000;
        /// <summary>
        /// Sets whether the chunks are compressed.
        /// Defaults to false.
        /// </summary>
        public bool CompressChunks { get; set; }
        /// <summary>
        /// Sets the default max size of total results that can be retrieved.
        /// Defaults to int.MaxValue.
        /// </summary>
        public int MaximumResults { get; set; } = int.MaxValue;
    }

    /// <summary>
    /// Data reader wrapping factory that wraps a given data reader
    /// with a custom paged reader.
    /// </summary>
    public static class DataReaderFactory
    {
        /// <summary>
        /// Settings are keyed by data source name, ignoring case. The first settings stored for a
        /// name stay in place.
        /// </summary>
        static ConcurrentDictionary<string, DataReaderSettings> _settings
                    = new ConcurrentDictionary<string, DataReaderSettings>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Try to add settings to the data reader factory for the given data source name.
        /// The method will return silently if the settings for the data source name already
        /// have been set.
        /// </summary>
        /// <param name="dsname">The data source name.</param>
        /// <param name="settings">The settings to be used when creating a reader for the data source name.</param>
        public static void AddSettings(string dsname, DataReaderSettings settings)
        {
            Guard.StringIsNotNullOrEmpty(dsname, nameof(dsname));
            Guard.VerifyArgumentNotNull(settings);

            // The ContainsKey check and TryAdd are not atomic, but TryAdd still keeps only one
            // entry. A losing caller's settings are dropped without any error.
            if (!_settings.ContainsKey(dsname))
            {
                _settings.TryAdd(dsname, settings);
            }
        }

        /// <summary>
        /// Creates a data reader by wrapping a given data reader.
        /// </summary>
        /// <param name="dsname">The data source name used to acquire cache-able settings.</param>
        /// <param name="reader">The data reader to wrap.</param>
        /// <param name="overridenMaxResults">Used to override the configuration default which will be used if this parameter is null.</param>
        public static IDataReader Create(string dsname, IDataReader reader, int? overridenMaxResults = null)
        {
            Guard.StringIsNotNullOrEmpty(dsname, nameof(dsname));
            Guard.VerifyArgumentNotNull(reader);

            DataReaderSettings settings = null;
            // A data source with no registered settings gets defaults. These are cached, so a
            // later AddSettings call for that name has no effect.
            if (!_settings.TryGetValue(dsname, out settings))
            {
                settings = new DataReaderSettings();
                _settings.TryAdd(dsname, settings);
            }

            // A ReaderType of 0 is not a named member and is the default for new settings. It
            // selects the synchronous sliding-window reader, which ignores CompressChunks and
            // MaximumResults.
            if (settings.ReaderType == 0)
            {
                return new PagedDataReader(reader, settings.SynchronousReadCount, settings.ChunkSize);
            }
            else if (settings.ReaderType == DataReaderType.PagedDataReader
                        || settings.ReaderType == DataReaderType.LowPriorityPagedDataReader)
            {
                // A caller-supplied limit takes priority over the configured MaximumResults.
                int maxResults = (overridenMaxResults.HasValue)
                                    ? overridenMaxResults.Value : settings.MaximumResults;
                return new PagedDataReader(reader, settings.SynchronousReadCount, settings.ChunkSize,
                                            settings.CompressChunks, maxResults,
                                            settings.ReaderType == DataReaderType.LowPriorityPagedDataReader);
            }
            else return reader;
        }
    }
}
