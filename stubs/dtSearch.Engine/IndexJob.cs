// Stand-in for the dtSearch Engine's IndexJob, DataSource, IndexInfo and JobErrorInfo: an index
// job creates the index folder, removes the listed documents, adds what its data source hands in
// (a document of the same name is replaced) and compresses away removed documents.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace dtSearch.Engine
{
    public class JobErrorInfo : IDisposable
    {
        private readonly List<(int Code, string Message)> _errors = new List<(int, string)>();

        public int Count => _errors.Count;

        /// <summary>The message of error i, or an empty string when there is none.</summary>
        public string Message(int i) => i >= 0 && i < _errors.Count ? _errors[i].Message : string.Empty;

        /// <summary>The code of error i, or 0 when there is none.</summary>
        public int Code(int i) => i >= 0 && i < _errors.Count ? _errors[i].Code : 0;

        public bool HasErrorCode(ErrorCodes code) => _errors.Any(e => e.Code == (int)code);

        /// <summary>Lets the error list go; it holds no handle in this stand-in.</summary>
        public void Dispose() => _errors.Clear();

        internal void Add(ErrorCodes code, string message)
        {
            _errors.Add(((int)code, message));
            Server.Log("Error " + (int)code + ": " + message);
        }
    }

    public class IndexInfo
    {
        public long DocCount { get; set; }
        public long WordCount { get; set; }
        public long Fragmentation { get; set; }
        public long ObsoleteCount { get; set; }
    }

    /// <summary>Hands documents to an index job one at a time.</summary>
    public abstract class DataSource
    {
        public string DocName { get; set; }
        public string DocDisplayName { get; set; }
        public DateTime DocModifiedDate { get; set; }
        public DateTime DocCreatedDate { get; set; }
        public string DocText { get; set; }
        public string DocFields { get; set; }
        public bool DocIsFile { get; set; }
        public bool HaveDocBytes { get; set; }
        public byte[] DocBytes { get; set; }
        public Stream DocStream { get; set; }

        /// <summary>Whether the document handed in last could not be indexed.</summary>
        public bool WasDocError { get; set; }

        /// <summary>Why the document handed in last could not be indexed.</summary>
        public string DocError { get; set; }

        /// <summary>The id the index gave the document handed in last.</summary>
        public int DocId { get; set; }

        public abstract bool GetNextDoc();

        public abstract bool Rewind();
    }

    public class IndexJob : IDisposable
    {
        private volatile bool _abort;

        public StringCollection StoredFields { get; set; } = new StringCollection();
        public bool ActionCreate { get; set; }
        public bool ActionAdd { get; set; }
        public bool ActionCompress { get; set; }
        public bool ActionRemoveListed { get; set; }
        public string ToRemoveListName { get; set; }
        public string IndexPath { get; set; }
        public IndexingFlags IndexingFlags { get; set; }
        /// <summary>
        /// AutoCommitIntervalMB, MaxMemToUseMB and TempFileDir are never read in this stub, while
        /// the engine uses them for committing, memory use and temporary files during indexing.
        /// </summary>
        public int AutoCommitIntervalMB { get; set; }
        public int MaxMemToUseMB { get; set; }
        public DataSource DataSourceToIndex { get; set; }
        public string TempFileDir { get; set; }
        public JobErrorInfo Errors { get; private set; } = new JobErrorInfo();

        /// <summary>Stops the job before the next document.</summary>
        public void AbortThreadImmediate()
        {
            _abort = true;
        }

        public static IndexInfo GetIndexInfo(string indexPath)
        {
            if (!StoredIndex.Exists(indexPath))
            {
                return new IndexInfo();
            }
            StoredIndex index;
            lock (StoredIndex.LockFor(indexPath))
            {
                index = StoredIndex.Load(indexPath);
            }
            return new IndexInfo
            {
                DocCount = index.Documents.Count,
                WordCount = index.Documents.SelectMany(d => d.Segments).SelectMany(s => s.Words).Distinct().LongCount(),
                Fragmentation = index.ObsoleteCount > 0 ? 1 : 0,
                ObsoleteCount = index.ObsoleteCount
            };
        }

        /// <summary>Runs the actions that are set; false when any error was reported.</summary>
        public bool Execute()
        {
            Errors = new JobErrorInfo();
            if (string.IsNullOrWhiteSpace(IndexPath))
            {
                Errors.Add(ErrorCodes.dtsErrorIndexNotFound, "No index path was given.");
                return false;
            }
            Server.Log("IndexJob " + IndexPath);
            try
            {
                lock (StoredIndex.LockFor(IndexPath))
                {
                    StoredIndex index;
                    if (ActionCreate)
                    {
                        // Of the indexing flags only dtsIndexNoOverwrite is read here; the others,
                        // such as multithreaded indexing and auto-commit, change nothing, while
                        // the engine acts on them.
                        if (StoredIndex.Exists(IndexPath) && IndexingFlags.HasFlag(IndexingFlags.dtsIndexNoOverwrite))
                        {
                            Errors.Add(ErrorCodes.dtsErrorIndexAlreadyExists, "An index already exists in " + IndexPath);
                            return false;
                        }
                        index = new StoredIndex { Path = IndexPath };
                    }
                    else if (StoredIndex.Exists(IndexPath))
                    {
                        index = StoredIndex.Load(IndexPath);
                    }
                    else
                    {
                        Errors.Add(ErrorCodes.dtsErrorIndexNotFound, "No index was found in " + IndexPath);
                        return false;
                    }

                    if (ActionRemoveListed && !string.IsNullOrWhiteSpace(ToRemoveListName))
                    {
                        removeListed(index);
                    }
                    if (ActionAdd && DataSourceToIndex != null)
                    {
                        addDocuments(index);
                    }
                    // Compressing only clears the count of removed documents, while the engine's
                    // compress rewrites the index to reclaim the space that removed and replaced
                    // documents took.
                    if (ActionCompress)
                    {
                        index.ObsoleteCount = 0;
                    }
                    index.Save();
                }
            }
            catch (IOException e)
            {
                Errors.Add(ErrorCodes.dtsErrorIndexInUse, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Errors.Add(ErrorCodes.dtsErrorCantOpenFile, e.Message);
            }
            return Errors.Count == 0;
        }

        /// <summary>Each line names a document; a line ">N" names the document whose id is N.</summary>
        private void removeListed(StoredIndex index)
        {
            foreach (string raw in File.ReadAllLines(ToRemoveListName))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int removed;
                if (line.StartsWith(">", StringComparison.Ordinal) && int.TryParse(line.Substring(1), out int docId))
                {
                    removed = index.Documents.RemoveAll(d => d.DocId == docId);
                }
                else
                {
                    removed = index.Documents.RemoveAll(d => string.Equals(d.Name, line, StringComparison.OrdinalIgnoreCase));
                }
                index.ObsoleteCount += removed;
            }
        }

        private void addDocuments(StoredIndex index)
        {
            DataSource source = DataSourceToIndex;
            source.Rewind();
            while (!_abort && source.GetNextDoc())
            {
                source.WasDocError = false;
                source.DocError = null;
                try
                {
                    StoredDocument doc = read(source);
                    index.ObsoleteCount += index.Documents.RemoveAll(d => string.Equals(d.Name, doc.Name, StringComparison.OrdinalIgnoreCase));
                    doc.DocId = index.NextDocId++;
                    index.Documents.Add(doc);
                    source.DocId = doc.DocId;
                }
                catch (Exception e)
                {
                    source.WasDocError = true;
                    source.DocError = e.Message;
                    source.DocId = 0;
                }
            }
            if (_abort)
            {
                Errors.Add(ErrorCodes.dtsErrorUserExitCalled, "The index job was stopped.");
            }
        }

        private StoredDocument read(DataSource source)
        {
            var doc = new StoredDocument
            {
                Name = source.DocName ?? string.Empty,
                Created = source.DocCreatedDate,
                Modified = source.DocModifiedDate
            };
            var body = new StoredSegment();
            body.Words.AddRange(Tokenizer.Words(documentText(source)));
            doc.Segments.Add(body);

            // DocFields holds "name\tvalue\t" pairs; a name starting with '*' is stored but kept
            // out of the searchable text.
            string[] parts = (source.DocFields ?? string.Empty).Split('\t');
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                string rawName = parts[i].Trim();
                if (rawName.Length == 0)
                {
                    continue;
                }
                string name = rawName.TrimStart('*');
                string value = parts[i + 1];
                if (StoredFields != null && (StoredFields.Contains("*") || StoredFields.Cast<string>().Any(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase))))
                {
                    doc.Fields[name] = value;
                }
                if (!rawName.StartsWith("*", StringComparison.Ordinal))
                {
                    var segment = new StoredSegment { Field = name };
                    segment.Words.AddRange(Tokenizer.Words(value));
                    doc.Segments.Add(segment);
                }
            }
            return doc;
        }

        /// <summary>The document's text, from DocText, DocBytes, DocStream or the named file.</summary>
        internal static string documentText(DataSource source)
        {
            if (!string.IsNullOrEmpty(source.DocText))
            {
                return source.DocText;
            }
            byte[] bytes = null;
            if (source.HaveDocBytes && source.DocBytes != null)
            {
                bytes = source.DocBytes;
            }
            else if (source.DocStream != null)
            {
                using (var ms = new MemoryStream())
                {
                    source.DocStream.CopyTo(ms);
                    bytes = ms.ToArray();
                }
            }
            else if (source.DocIsFile && File.Exists(source.DocName))
            {
                bytes = File.ReadAllBytes(source.DocName);
            }
            return bytes == null ? string.Empty : TextOf(bytes);
        }

        /// <summary>Decodes text (UTF-8 unless a byte order mark says otherwise); markup loses its tags.</summary>
        internal static string TextOf(byte[] bytes)
        {
            string text;
            using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                text = reader.ReadToEnd();
            }
            // Only text that starts with '<' is treated as markup, by turning its tags into
            // spaces; any other bytes, such as a word-processor or PDF file, are decoded as plain
            // text, while the engine's file parsers would extract the text of such formats.
            if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                text = System.Net.WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            }
            return text;
        }

        public void Dispose() { }
    }
}
