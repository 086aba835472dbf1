// Stand-in for the dtSearch Engine's FileConverter: reads the input document as text and writes
// it as HTML with the search item's hits wrapped in the BeforeHit / AfterHit markup (%%ThisHit%%,
// %%PrevHit%% and %%NextHit%% become hit numbers counted from 1).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace dtSearch.Engine
{
    public class FileConverter : IDisposable
    {
        /// <summary>The type ids the converter reports: markup or plain text.</summary>
        internal const int TypeHtml = 1;
        internal const int TypeText = 2;

        private SearchResultsItem _item;
        private byte[] _input;

        /// <summary>
        /// The cache is ignored here, while in the dtSearch engine it keeps indexes open between
        /// uses.
        /// </summary>
        public void SetIndexCache(IndexCache cache) { }

        public void SetInputItem(SearchResults results, int n)
        {
            _item = results != null && results.GetNthDoc(n) ? results.CurrentItem : null;
        }

        public Stream InputStream { get; set; }
        public string InputFile { get; set; }
        public int InputTypeId { get; set; }
        public int DetectedTypeId { get; private set; }
        public ConvertFlags Flags { get; set; }
        public string OutputFile { get; set; }
        public bool OutputToString { get; set; }
        public string OutputString { get; private set; }
        public string BeforeHit { get; set; }
        public string AfterHit { get; set; }
        public string HtmlHead { get; set; }
        public JobErrorInfo Errors { get; private set; } = new JobErrorInfo();

        public bool Execute()
        {
            Errors = new JobErrorInfo();
            try
            {
                if (_input == null)
                {
                    if (InputStream != null)
                    {
                        using (var ms = new MemoryStream())
                        {
                            InputStream.CopyTo(ms);
                            _input = ms.ToArray();
                        }
                    }
                    else if (!string.IsNullOrEmpty(InputFile))
                    {
                        _input = File.ReadAllBytes(InputFile);
                    }
                    else
                    {
                        Errors.Add(ErrorCodes.dtsErrorCantOpenFile, "No input document was given.");
                        return false;
                    }
                }

                string text = IndexJob.TextOf(_input);
                string raw = Encoding.UTF8.GetString(_input);
                // The detected type is only markup or text, judged by a leading '<'; InputTypeId
                // and Flags are never read, and the output below is always the decoded text inside
                // a pre block, without the document's own formatting, which the engine keeps when
                // it converts a document to HTML.
                DetectedTypeId = raw.TrimStart().StartsWith("<", StringComparison.Ordinal) ? TypeHtml : TypeText;

                if (string.IsNullOrEmpty(OutputFile) && !OutputToString)
                {
                    return true;
                }
                string html = toHtml(text);
                if (OutputToString)
                {
                    OutputString = html;
                }
                if (!string.IsNullOrEmpty(OutputFile))
                {
                    File.WriteAllText(OutputFile, html, Encoding.UTF8);
                }
                return true;
            }
            catch (IOException e)
            {
                Errors.Add(ErrorCodes.dtsErrorCantOpenFile, e.Message);
                return false;
            }
        }

        private string toHtml(string text)
        {
            var hits = new HashSet<int>(_item?.Hits ?? new int[0]);
            int hitCount = hits.Count;
            var sb = new StringBuilder();
            sb.Append("<html><head>").Append(HtmlHead ?? string.Empty).Append("</head><body><pre>");
            int position = 0;
            int offset = 0;
            int hitNumber = 0;
            foreach (Match m in Tokenizer.Matches(text))
            {
                sb.Append(WebUtility.HtmlEncode(text.Substring(position, m.Index - position)));
                string word = WebUtility.HtmlEncode(m.Value);
                if (hits.Contains(offset))
                {
                    hitNumber++;
                    sb.Append(mark(BeforeHit, hitNumber, hitCount)).Append(word).Append(mark(AfterHit, hitNumber, hitCount));
                }
                else
                {
                    sb.Append(word);
                }
                position = m.Index + m.Length;
                offset++;
            }
            sb.Append(WebUtility.HtmlEncode(text.Substring(position)));
            sb.Append("</pre></body></html>");
            return sb.ToString();
        }

        private static string mark(string markup, int hit, int count)
        {
            return (markup ?? string.Empty)
                .Replace("%%ThisHit%%", hit.ToString())
                .Replace("%%PrevHit%%", Math.Max(1, hit - 1).ToString())
                .Replace("%%NextHit%%", Math.Min(count, hit + 1).ToString());
        }

        public void Dispose() { }
    }
}
