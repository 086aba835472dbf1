#region Using Directives

using Meldanix.Canvas.Automation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

#endregion

namespace Meldanix.Unity
{
    /// <summary>
    /// Contains utility methods for common operations.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// 64 KiB chunk size for stream copies.
        /// </summary>
        internal const int BufferSize = 65536;

        #region Public Methods


        /// <summary>
        /// Creates and returns a <see cref="Meldanix.Unity.DocumentQuery" /> based upon the supplied retrieval control
        /// XML.
        /// </summary>
        /// <param name="app">
        /// The <see cref="Meldanix.Unity.Application" /> on which to operate.
        /// </param>
        /// <param name="xmlString">
        /// The retrieval control conforming to the Meldanix.Unity.DocumentQuery schema.
        /// </param>
        /// <returns>
        /// The <see cref="Meldanix.Unity.DocumentQuery" /> constructed from the specified retrieval control, or
        /// <c>null</c> if the specified value for the
        /// <paramref name="xmlString">
        /// xmlString
        /// </paramref>
        /// parameter is not a valid representation of a DocumentQuery object, or if it is <c>null</c>, empty, or whitespace.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the specified value for the
        /// <paramref name="app">
        /// app
        /// </paramref>
        /// parameter is <c>null</c>.
        /// </exception>
        public static DocumentQuery CreateDocumentQueryFromRetrievalControlXml(Application app, string xmlString)
        {
            // Check app
            if (app == null)
            {
                // Validated before the string check, so a null app throws even when the XML is
                // empty.
                throw ArgumentExceptions.ObjectNull("app");
            }

            //Catch null or whitespace strings
            if (string.IsNullOrEmpty(xmlString) || xmlString.Trim().Length == 0)
            {
                // Null, empty or whitespace-only XML gives null rather than an exception.
                return null;
            }

            //Catch other invalid strings
            try
            {
                // Any parse or validation failure inside FromXml is swallowed and reported as
                // null.
                return DocumentQuery.FromXml(app, xmlString);
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Creates a UPOP inside a data stream that contains a call to the OnBase ShowDocument feature, and the
        /// specified document ID.
        /// </summary>
        /// <param name="documentID">
        /// The OnBase document to display.
        /// </param>
        /// <returns>
        /// A data stream containing XML to make the proper UPOP call for ShowDoc.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the supplied
        /// <paramref name="documentID">
        /// documentID
        /// </paramref>
        /// is less than 1.
        /// </exception>
        [Obsolete("Use ShowDocumentGenerator instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PageData CreateUpopFile(long documentID)
        {
          // Document IDs start at 1, so zero and negative values are rejected before anything is
          // serialized.
          if(documentID < 1L)
          {
            throw ArgumentExceptions.Custom("documentID", "The specified document ID is invalid.");
          }

          //Create the UPOP 'ShowDoc' action
          var showDoc = new ShowDocumentAction { DocId = documentID };

          //Put the action into an actions file
          var actionsFile = new UpopAutomationFile();
          actionsFile.AddAction(showDoc);
          // The signature is computed only after every action has been added. Adding an action
          // later would leave a stale signature.
          actionsFile.UpdateSignature();

          //Serialize and save it to a stream
          var serializer = new XmlSerializer(typeof(UpopAutomationFile));
          var output = new MemoryStream();
          try
          {
            serializer.Serialize(output, actionsFile);
            output.Flush();
            // The stream is rewound so consumers read from the start.
            output.Position = 0;

            // The returned PageData takes over the stream. It is disposed here only when
            // serialization fails.
            return new PageData(output, "upop");
          }
          catch(Exception)
          {
            //Dispose of the stream and rethrow the exception
            output.Dispose();
            throw;
          }
        }

        /// <summary>
        /// Returns the XML document that can be consumed by the OnBase Retrieval Control Automation Object.
        /// </summary>
        /// <param name="documentQuery">
        /// The document query to convert.
        /// </param>
        /// <returns>
        /// The XML document that can be consumed by the OnBase Retrieval Control Automation Object.
        /// </returns>
        public static string GetDocumentSelectControlXml(DocumentQuery documentQuery)
        {
            // Check document query
            if (documentQuery == null)
            {
                throw ArgumentExceptions.ObjectNull("documentQuery");
            }
            return documentQuery.GetXml();
        }


        /// <summary>
        /// Writes the contents of the given stream to a file at the specified location.
        /// </summary>
        /// <param name="stream">
        /// A stream containing the data to write to a file.
        /// </param>
        /// <param name="filepath">
        /// A string containing the full path to the file to write.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the specified value for the
        /// <paramref name="stream">
        /// stream
        /// </paramref>
        /// parameter is <c>null</c>.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the specified value for the
        /// <paramref name="filepath">
        /// filepath
        /// </paramref>
        /// parameter is <c>null</c> or empty.
        /// </exception>
        public static void WriteStreamToFile(Stream stream, string filepath)
        {
            // Check stream
            if (stream == null)
            {
                throw ArgumentExceptions.ObjectNull("stream");
            }

            // Check filepath
            if (string.IsNullOrEmpty(filepath))
            {
                throw ArgumentExceptions.StringNullOrEmpty("filepath", filepath);
            }

            // Write the file
            using (Stream fileStream = File.Open(filepath, FileMode.Create, FileAccess.Write, FileShare.Write))
            using (stream)
            {
                var buffer = new byte[BufferSize];
                int count;
                // Read returns 0 only at end of stream. A short read is written out as its actual
                // count.
                while((count = stream.Read(buffer, 0, BufferSize)) > 0)
                {
                    fileStream.Write(buffer, 0, count);
                }
            }
        }

    #endregion

        #region Internal Methods
        /// <summary>
        /// Joins the extensions with '|', with no separator at the ends. For example, "tif", "pdf"
        /// gives "tif|pdf". An empty list gives "".
        /// </summary>
        internal static string CheckFileExtensionsAndFlatten(IEnumerable<PageData> pageDataList)
        {
      var sb = new StringBuilder(32);
      var first = true;

      foreach(PageData pd in pageDataList)
      {
        if(!first)
        {
          sb.Append('|');
        }
        else
        {
          first = false;
        }

        sb.Append(pd.Extension);
      }

      return sb.ToString();
        }

        /// <summary>
        /// Returns the extension without its leading dot and trailing whitespace. "a/b.TIF" gives
        /// "TIF". A null path gives null, and a path without an extension gives "".
        /// </summary>
        internal static string GetPageDataExtension(string path)
        {
            string extension = Path.GetExtension(path);
            if (string.IsNullOrEmpty(extension))
            {
                return extension;
            }
            return extension.TrimStart('.').TrimEnd();
        }


        /// <summary>
        /// A flag counts as set only when all of its bits are set. A flag of 0 is therefore always
        /// reported as set.
        /// </summary>
        internal static bool IsFlagSet<T>(long bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        internal static bool IsFlagSet<T>(ulong bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToUInt64(null));
        }

        /// <summary>
        /// Both sides are widened to long before masking, so enums of any underlying integer type
        /// compare the same way.
        /// </summary>
        internal static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
        }

        /// <summary>
        /// A field is invalid when its name starts with one of the reserved OB prefixes, in any
        /// letter case. For example, "obKey1" is rejected. The regex is not anchored at the end, so
        /// longer names with the prefix are rejected too.
        /// </summary>
        internal static bool IsValidEFormField(string field)
        {
            return !OnBaseReserverNamesRegEx.IsMatch(field);
        }


        internal static Meldanix.Types.StreamedFileList PrepareAndUploadStream(Application app, IEnumerable<PageData> pdList)
        {
      return app.CoreContext.CoreServiceAccess.PrepareStreams(pdList);
        }


        /// <summary>
        /// Returns the combined value as a long and does not modify bitField. For example, 0b0101
        /// with flag 0b0010 on gives 0b0111, and with flag 0b0001 off gives 0b0100.
        /// </summary>
        internal static long SetFlag<T>(T bitField, T flag, bool on) where T : struct, IConvertible
        {
            return SetFlag(bitField.ToInt64(null), flag, on);
        }

        private static bool IsFlagSet(ulong bitField, ulong flag)
        {
            return ((bitField & flag) == flag);
        }

        private static bool IsFlagSet(long bitField, long flag)
        {
      return ((bitField & flag) == flag);
        }


        private static long SetFlag<T>(long bitField, T flag, bool on) where T : struct, IConvertible
        {
            return (on ? (bitField | flag.ToInt64(null)) : (bitField & ~flag.ToInt64(null)));
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Anchored only at the start, so this is a prefix match.
        /// </summary>
        private static readonly Regex OnBaseReserverNamesRegEx = new Regex("^OB(Btn|Dataset|DocumentDate|FromDate|ToDate|Property|RevisionComment|DocumentType|Key)", RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
        #endregion
    }
}
