/*
 * Searches the text of one stored document component for a literal pattern within a byte range. It
 * answers with the hit count followed by the byte offsets of the hits. The component is resolved
 * through the DMS data access, and its text stream is fetched with a session borrowed from the
 * shared pool. The finally block gives back both the session and the stream whatever happens.
 */
namespace Meldanix.ServiceHandler.ArchiveLink
{
   using System;
   using System.IO;
   using System.Text;
   using System.Text.RegularExpressions;

   using Meldanix.Core;
   using Meldanix.Services;
   using Meldanix.SAPIntegration.Common.Data;
   using Meldanix.Types;

   public class ALMSearch
   {
      public static void Execute( Request request, Response response )
      {
         // Get all the required request parameters
         System.Collections.Hashtable parameters = request.Parameters.Values;
         string repository = (string)parameters["contRep"];
         string docId = (string)parameters["docId"];
         string pattern = (string)parameters["pattern"];
         string componentId = (string)parameters["compId"];
         string pVersion = (string)parameters["pVersion"];

         // Optional parameters
         int fromOffset = 0;
         // -1 means no upper bound; after seeking it is replaced by the stream length.
         int toOffset = -1;
         // One hit by default; a larger request is cut down to the number of matches found.
         int numResults = 1;
         // Any value other than exactly "n" makes the search case sensitive.
         string caseSensitive = "n";
         RegexOptions options = RegexOptions.None;
         String message = "";
         int offset = 0;
         if ( parameters.Contains("fromOffset") )
         {
            fromOffset = Convert.ToInt32((string)parameters["fromOffset"]);
         }
         if ( parameters.Contains("toOffset") )
         {
            toOffset = Convert.ToInt32((string)parameters["toOffset"]);
         }
         if ( parameters.Contains("numResults") )
         {
            numResults = Convert.ToInt32((string)parameters["numResults"]);
         }
         if ( parameters.Contains("caseSensitive") )
         {
            caseSensitive = (string)parameters["caseSensitive"];
         }

         // Get the onbase generated docid
         DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
         // A component id that is not on the document gives null and is reported as
         // DocumentNotFound.
         DocumentComponentInfo comp = da.GetDocument(docId).Components[componentId];

         if ( comp == null )
         {
            throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "Component not found.");
         }

         Session session = null;
         Stream textProvider = null;

         Pool<Session> pool = ALServiceAgent.GetPool( DataAccess.ConfigInfo );

         // Get a session from the pool
         try
         {
            session = pool.Acquire();

            textProvider = ALDocHelpers.GetTextDocStream(session, comp.OnBaseDocId);

            // Keep the requested range within the text stream
            int streamLength = Convert.ToInt32(textProvider.Length);
            // Offsets past the end are pulled back to the stream length; a toOffset of -1 is not
            // touched by these checks.
            if ( fromOffset > streamLength )
            {
               fromOffset = streamLength;
            }
            if ( toOffset > streamLength )
            {
               toOffset = streamLength;
            }

            // A backwards range (fromOffset greater than toOffset) is searched right to left from
            // the lower offset. For example, fromOffset 50 and toOffset 10 seek to 10 and list the
            // hits nearest 50 first.
            if ( fromOffset > toOffset && toOffset != -1 )
            {
               options |= RegexOptions.RightToLeft;
               textProvider.Seek(toOffset, SeekOrigin.Begin);
               offset = toOffset;
            }
            else
            {
               offset = fromOffset;
               textProvider.Seek(fromOffset, SeekOrigin.Begin);
            }

            if ( caseSensitive == "n" )
            {
               options |= RegexOptions.IgnoreCase;
            }
            if ( toOffset == -1 )
            {
               toOffset = Convert.ToInt32(textProvider.Length);
            }

            // The range includes both ends, so fromOffset 10 and toOffset 50 read 41 bytes from
            // byte 10; ReadBytes returns fewer bytes when the stream ends first.
            int readlen = Convert.ToInt32(Math.Abs(toOffset - fromOffset)) + 1;

            byte[] bytesread = new BinaryReader(textProvider).ReadBytes(readlen);
            ASCIIEncoding encode = new ASCIIEncoding();
            // ASCII decoding yields one character per byte, so match indexes stay equal to byte
            // positions within the range.
            string text = encode.GetString(bytesread);  // Search only in correct stream bytes

            // Escaping makes the pattern match literally, not as a regular expression.
            pattern = Regex.Escape(pattern);

            MatchCollection matches = Regex.Matches(text, pattern,options);  // Search the substring in requested range

            if ( numResults > matches.Count )
            {
               numResults = matches.Count;
            }
            message = Convert.ToString(numResults) + ";";
            for ( int i = 0; i < numResults; i++ )
            {
               Match match = matches[i];
               // Match indexes are relative to the range that was read, so the seek offset is
               // added back. A hit at index 3 after seeking to 10 is reported as 13, giving a body
               // such as "1;13;".
               message += Convert.ToString(match.Index + offset) + ";";   // Starting byte of hit
            }
            response.Parameters.Add(new Parameter("content-type", "text/plain"));
            response.Parameters.Add(new Parameter("body",
               System.Text.Encoding.ASCII.GetBytes(message)));
         }
         catch ( Exception ex )
         {
            throw ex;
         }
         finally
         {
            if ( session != null )
            {
               pool.Release(session);
            }
            // close textprovider stream
            // it was opened in ALDocHelpers.getTextDocStream(session,comp.OnBaseDocId) call
            if ( textProvider != null )
            {
               textProvider.Close();
            }
         }
      }
   }
}
