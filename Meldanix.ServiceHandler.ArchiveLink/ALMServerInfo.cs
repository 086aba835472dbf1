/*
 * Answers an ArchiveLink server-information request with the server status, vendor, version, UTC
 * time and date, plus one entry per content repository, either as plain text or as an HTML page.
 * Execute picks the renderer from the resultAs value, and getServerInfo fills a ServerInfo
 * snapshot. renderText or renderHtml then appends that snapshot and the repository entries to one
 * StringBuilder, which is sent as ASCII bytes. Each renderer loads the repositories from the DMS
 * data source. With a contRep value only that repository is listed and an unknown name raises
 * InvalidParameters; otherwise each entry of the SAP repository list is listed.
 */
namespace Meldanix.ServiceHandler.ArchiveLink
{
   using System;
   using System.Text;
   using System.Text.RegularExpressions;

   using Meldanix.Core;
   using Meldanix.SAPIntegration.Common.Data;
   using Meldanix.Types;

   public class ALMServerInfo
   {
      /// <summary>
      /// Snapshot of the values rendered for one request; every field holds a string already
      /// formatted for output.
      /// </summary>
      private struct ServerInfo
      {
         /// <summary>
         /// Names written as status text; the renderers write Running for the server and for each
         /// repository.
         /// </summary>
         public enum Status
         {
            Running,
            Stopped,
            Error,
            active,
            duplicate,
            failed_to_takeover,
            saved_not_activate,
            taken_over,
         }

         public string serverStatus;
         public string serverVendorId;
         /// <summary>
         /// serverVersion and serverBuild appear only in the HTML page; the text line leaves them
         /// out.
         /// </summary>
         public string serverVersion;
         public string serverBuild;
         public string serverTime;
         public string serverDate;
         public string serverStatusDescription;
         /// <summary>
         /// Set to a fixed string by getServerInfo and reported as the interface version,
         /// independent of the pVersion sent by the caller.
         /// </summary>
         public string pVersion;
      }

      public static void Execute( Request request, Response response )
      {
         // Get all the required request parameters
         System.Collections.Hashtable parameters = request.Parameters.Values;

         // When called by SAP, one of two exclusive exists, contRep or resultAs
         string repository = null;
         // contRep is optional; null later means that all SAP repositories are listed.
         if ( parameters.ContainsKey("contRep") )
         {
            repository = (string)parameters["contRep"];
         }
         string pVersion = (string)parameters["pVersion"];
         // Without resultAs the reply is plain text.
         string resultType = "ascii";
         if ( parameters.ContainsKey("resultAs") )
         {
            resultType = (string)parameters["resultAs"];
         }
         string responseType = resultType;

         StringBuilder s = new StringBuilder( 128 );
         ServerInfo info = getServerInfo();

         // The comparison ignores case, so "html" and "Html" both select the HTML page. Any other
         // value, including an empty one, raises InvalidParameters before anything is rendered.
         if ( resultType.ToUpper().CompareTo("ASCII") == 0 )
         {
            responseType = "text/plain";
            renderText(info, s, repository);
         }
         else if ( resultType.ToUpper().CompareTo("HTML") == 0 )
         {
            responseType = "text/html";
            renderHtml(info, s, repository);
         }
         else
         {
            throw new ArchiveLinkException(ArchiveLinkStatus.InvalidParameters, "Unknown content type");
         }

         // The body is encoded as ASCII, so characters outside ASCII in repository names or
         // descriptions are sent as '?'.
         response.Parameters.Add(new Parameter("body",
            System.Text.Encoding.ASCII.GetBytes(s.ToString())));
         response.Parameters.Add(new Parameter("content-type",
            responseType));
      }

      private static ServerInfo getServerInfo()
      {
         // Time and date come from one UTC reading, so both fields describe the same instant.
         DateTime dt = DateTime.Now.ToUniversalTime();

         ServerInfo info = new ServerInfo();

         info.pVersion = "0047";
         info.serverStatus = ServerInfo.Status.Running.ToString();
         info.serverVendorId = "Meldanix Software";
         string version, main;
         GetVersionInfo(out version, out main);
         info.serverVersion = main;
         info.serverBuild = version;
         // Produces HH:mm:ss and yyyy-MM-dd; the same value is passed three times so each
         // placeholder picks its own part.
         info.serverTime = string.Format("{0:HH}:{1:mm}:{2:ss}", dt, dt, dt);
         info.serverDate = string.Format("{0:yyyy}-{1:MM}-{2:dd}", dt, dt, dt);
         info.serverStatusDescription = "The server is currently running.";
         return info;
      }

      /// <summary>
      /// Splits the core version of the configured data source into a main version and a build
      /// number. Commas are first turned into dots, then the positions of the dots decide the
      /// split.
      /// </summary>
      private static void GetVersionInfo(out string buildNumber, out string mainVersion)
      {
         string LSVersion = SystemProperties.GetSystemProperties( DataAccess.ConfigInfo["datasource"] ).CoreVersion;
         LSVersion = LSVersion.Replace( ',', '.' );
         Regex rx = new Regex( @"\." );
         MatchCollection matches = rx.Matches( LSVersion );
         if ( matches.Count > 2 )
         {
            buildNumber = LSVersion.Substring( matches[2].Index + 1 );
            mainVersion = LSVersion.Substring( 0, matches[1].Index );
         }
         else
         {
            // The version is ambigious
            mainVersion = LSVersion;
            // With two dots or fewer, such as "20.1.2", the whole string is the main version and
            // the build is reported as "1".
            buildNumber = "1";
         }
      }

      /// <summary>
      /// Writes one CRLF-terminated text line for a repository, with status Running and an empty
      /// status description.
      /// </summary>
      private static void renderRepositoryInfo(RepositoryInfo repository, StringBuilder builder)
      {
         builder.AppendFormat("contRep=\"{0}\";contRepDescription=\"{1}\";contRepStatus=\"{2}\";contRepStatusDescription=\"{3}\"\r\n",
            repository.Name,
            repository.Description,
            ServerInfo.Status.Running.ToString(),
            "");
      }

      /// <summary>
      /// Text form: one line of quoted name=value pairs separated by semicolons for the server,
      /// then one such line per repository.
      /// </summary>
      private static void renderText(ServerInfo info, StringBuilder builder, string contRep)
      {
         builder.AppendFormat("serverStatus=\"{0}\";serverVendorId=\"{1}\";serverTime=\"{2}\";serverDate=\"{3}\";serverStatusDescription=\"{4}\";pVersion=\"{5}\"\r\n",
            info.serverStatus,
            info.serverVendorId,
            info.serverTime,
            info.serverDate,
            info.serverStatusDescription,
            info.pVersion);

         // The repository list is fetched again on each call.
         RepositoryInfoList repositories = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]).GetRepositories();

         if ( contRep != null )
         {
            // Looks the repository up by the contRep name; null means that name is unknown.
            RepositoryInfo repository = repositories.Find(contRep);
            if ( repository == null )
            {
               throw new ArchiveLinkException(ArchiveLinkStatus.InvalidParameters, "Content repository does not exist.");
            }
            renderRepositoryInfo(repository, builder);
         }
         else
         {
            // With no contRep, each entry of getsapRepositoryInfoList is rendered in list order.
            foreach ( RepositoryInfo repository in repositories.getsapRepositoryInfoList() )
            {
               renderRepositoryInfo(repository, builder);
            }
         }
      }

      /// <summary>
      /// Writes one HTML table row; odd row numbers get the bglight background so that rows
      /// alternate.
      /// </summary>
      private static void renderRepositoryHtml(RepositoryInfo repository, StringBuilder builder, int rowCount)
      {
         if ( rowCount % 2 != 0 )
         {
            builder.Append("<tr class='bglight'>");
         }
         else
         {
            builder.Append("<tr>");
         }
         builder.AppendFormat("<td>{0}</td>",
               repository.Name);
         builder.AppendFormat("<td>{0}</td>",
               repository.Description);
         builder.AppendFormat("<td>{0}</td>",
               ServerInfo.Status.Running.ToString());
         // The status description cell is "None" here, whereas the text form leaves it empty.
         builder.AppendFormat("<td>{0}</td>",
               "None");
         builder.Append("</tr>");
      }

      /// <summary>
      /// Builds a full HTML page: an inline style sheet, a heading, then an outer table holding a
      /// table with one row of server values and a table of repository rows.
      /// </summary>
      private static void renderHtml(ServerInfo info, StringBuilder builder, string contRep)
      {
         // The style sheet defines the classes used below: bgmedium for header rows, bglight for
         // alternating rows, default for table text, headingBlackBold for headings and the
         // gradient class for the body.
         builder.Append("<html><head>");
         builder.Append("<style type=\"text/css\">");
         builder.Append(Environment.NewLine);
         builder.Append("div"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: normal;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 10px;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica, Sans-Serif;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: #000000;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append(".bgmedium"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: normal;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 10px;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: #000000;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica;"); builder.Append(Environment.NewLine);
         builder.Append("BACKGROUND-COLOR: #95A5BA;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append(".default"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: normal;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 10px;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica, Sans-Serif;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: #000000;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append(".headingBlackBold"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: bold;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 12px;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: Black;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append(".bglight"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: normal;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 10px;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: #000000;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica;"); builder.Append(Environment.NewLine);
         builder.Append("BACKGROUND-COLOR: #D7DCE4;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append(".bggradiantvertnonbold"); builder.Append(Environment.NewLine);
         builder.Append("{"); builder.Append(Environment.NewLine);
         builder.Append("filter:progid:DXImageTransform.Microsoft.Gradient(gradientType=0, startColorstr=#FFFFFFFF, endColorstr=#FFD7DCE4);"); builder.Append(Environment.NewLine);
         builder.Append("FONT-WEIGHT: normal;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-SIZE: 10px;"); builder.Append(Environment.NewLine);
         builder.Append("COLOR: #000000;"); builder.Append(Environment.NewLine);
         builder.Append("FONT-FAMILY: Verdana, Arial, Helvetica;"); builder.Append(Environment.NewLine);
         builder.Append("border-bottom:1px white solid;"); builder.Append(Environment.NewLine);
         builder.Append("}"); builder.Append(Environment.NewLine);
         builder.Append("</style>");
         builder.Append(Environment.NewLine);
         builder.Append("</head><body class='bggradiantvertnonbold'>");

         // The heading is absolutely positioned at the top left, and the tables go in a second
         // positioned block 56px further down.
         string header = @"<DIV class=""headingBlackBold"" style=""DISPLAY: inline; Z-INDEX: 108; LEFT: 8px; WIDTH: 304px; POSITION: absolute; TOP: 8px; HEIGHT: 40px"" ms_positioning=""FlowLayout""><P>Server Status:</P></DIV>";
         builder.Append(header);

         builder.Append(@"<DIV style=""DISPLAY: inline; Z-INDEX: 102; LEFT: 8px; POSITION: absolute; TOP: 56px; HEIGHT: 19px"" ms_positioning=""FlowLayout"">");
         builder.Append("<table class='default' cellspacing='2' cellpadding='2' border='0'>");
         builder.Append("<tr><td>"); // start

         // Server table: a bgmedium header row, then one row of values in the same column order.
         builder.Append(@"<table cellspacing='2' cellpadding='2' class='default' border=""0"">");
         builder.Append("<tr class='bgmedium'>");
         builder.Append("<td><b>Status</b></td>");
         builder.Append("<td><b>Vendor</b></td>");
         builder.Append("<td><b>Server Version</b></td>");
         builder.Append("<td><b>Build</b></td>");
         builder.Append("<td><b>Server Time</b></td>");
         builder.Append("<td><b>Server Date</b></td>");
         builder.Append("<td><b>Status Description</b></td>");
         builder.Append("<td><b>Interface Version</b></td>");
         builder.Append("</tr>");

         builder.Append("<tr>");
         builder.AppendFormat("<td>{0}</td>",
            info.serverStatus);
         builder.AppendFormat("<td>{0}</td>",
            info.serverVendorId);
         builder.AppendFormat("<td>{0}</td>",
            info.serverVersion);
         builder.AppendFormat("<td>{0}</td>",
            info.serverBuild);
         builder.AppendFormat("<td>{0}</td>",
            info.serverTime);
         builder.AppendFormat("<td>{0}</td>",
            info.serverDate);
         builder.AppendFormat("<td>{0}</td>",
            info.serverStatusDescription);
         builder.AppendFormat("<td>{0}</td>",
            info.pVersion);
         builder.Append("</tr>");
         builder.Append("</table>");
         builder.Append("</td></tr>"); // end
         builder.Append("<td><td>");


         builder.Append("<tr><td>"); // start
         // The repository table starts here; its rows are appended after the heading markup that
         // follows.
         builder.Append(@"<table rules=""all"" cellspacing='2' class='default' cellpadding='2' border=""0"">");
         builder.Append("<tr class='bgmedium'>");
         builder.Append("<td><b>Repository</b></td>");
         builder.Append("<td><b>Description</b></td>");
         builder.Append("<td><b>Status</b></td>");
         builder.Append("<td><b>Status Description</b></td>");
         builder.Append("</tr>");
         builder.Append(@"<br><div class=""headingBlackBold"">Repository Information:</div><br><br>");

         // Repositories are loaded the same way as in renderText, so the two forms list the same
         // entries.
         RepositoryInfoList repositories = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]).GetRepositories();

         if ( contRep != null )
         {
            RepositoryInfo repository = repositories.Find(contRep);
            if ( repository == null )
            {
               throw new ArchiveLinkException(ArchiveLinkStatus.InvalidParameters, "Content repository does not exist.");
            }
            // A single requested repository is rendered as row 0 and so gets the plain background.
            renderRepositoryHtml(repository, builder, 0);
         }
         else
         {
            int count = 0;
            foreach ( RepositoryInfo repository in repositories.getsapRepositoryInfoList() )
            {
               // The post-increment passes 0, 1, 2 and so on, so the first row is plain and the
               // second, fourth and later even-positioned rows get bglight.
               renderRepositoryHtml(repository, builder, count++);
            }
         }
         // Closes the repository table, then the outer cell and row, then the outer table, in that
         // order.
         builder.Append("</table>");
         builder.Append("</td></tr>"); // end
         builder.Append("</table>");
         builder.Append("</body></html>");
      }
   }
}
