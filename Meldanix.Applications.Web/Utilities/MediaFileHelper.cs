using System;
using System.Text.RegularExpressions;

namespace Meldanix.Applications.Web.Utilities
{
  public class MediaFileHelper
  {
    /// <summary>
    /// Reads the HTTP Range header value and return the starting position and end position of the byte range (file) requested
    /// </summary>
    /// <param name="httpRangeHeader">Value returned from the HTTP header which is in the format of "1000-2000" where the first number
    /// is the starting position in the file and the last number is the end position in the file.</param>
    /// <param name="fileLength">length of the file</param>
    /// <param name="startPosition">out param</param>
    /// <param name="endPosition">out param</param>
    public static void findRangeHeaderValues(string httpRangeHeader, long fileLength, out long startPosition, out long endPosition)
    {
      startPosition = 0;
      endPosition = fileLength;

      if (!String.IsNullOrEmpty(httpRangeHeader))
      {
        //Regex object to extract the start and end positions of the file which is in the format of "start" - "end"
        Regex pattern = new Regex(@"(\d+)?-(\d+)?");
        Match rangeRequest = pattern.Match(httpRangeHeader);

        //did Regex find a match?
        if (rangeRequest.Success)
        {
          long rangeEnd = 0;
          //does the range request define a start and end position?
          if (!String.IsNullOrEmpty(rangeRequest.Groups[2].Value) && rangeRequest.Groups[2].Value != "0")
          {
            rangeEnd = Convert.ToInt64(rangeRequest.Groups[2].Value);
          }
          else
          {
            //return the last byte of the file
            rangeEnd = fileLength - 1;
          }

          long startOfRange = 0;
          //does the rangeRequest start position exist?
          if (String.IsNullOrEmpty(rangeRequest.Groups[1].Value))
          {
            //Case where "-#" is sent which literally means 'last theseNumberOfBytes of the file'
            startOfRange = fileLength - rangeEnd;
            rangeEnd = fileLength - 1;
          }
          else
          {
            startOfRange = Convert.ToInt64(rangeRequest.Groups[1].Value);
          }
          startPosition = startOfRange;
          endPosition = rangeEnd;
        }
      }
    }
  }
}
