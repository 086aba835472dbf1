using System;
using System.IO;
using System.Text;

namespace Meldanix.MultipartForm
{
    public class MPFStateReader
    {
        #region public functions
        // All the real work is done here.  this function acts as a state machine for help holding the:
        // Boundary header, MPF headers, and MPF body(s).
        // lots of recursion going on here.  first, it will try to find the boundary line.
        // after that, may move to the MPF header mode, may stay for additional request.
        // after the header mode, the data appears to be complete for that body, so it will auto move
        // toward the body mode.  there, it will read as many bytes as it's told using the Content-length hdr.
        // when that content-length number gets chewed up, it's time to write a new file
        // to do that, call this recursively.
        public static void ProcessCurrentData(ref MPFParseToken currentToken, byte[] currentData)
        {
            MPFParseToken.ReaderState mType = currentToken.State;
            switch (mType)
            {
                case MPFParseToken.ReaderState.LookingForBoundary:
                    ProcessBoundary(ref currentToken, currentData);
                    break;
                case MPFParseToken.ReaderState.InPartHeader:
                    ProcessHeaders(ref currentToken, currentData);
                    break;
                case MPFParseToken.ReaderState.InPartBody:
                    byte[] pBytes = currentToken.WriteData(currentData);

					// if there is more data to be handled, call this method again
					// the state will have been switched to LookingForBoundary
                    if (pBytes.Length > 0)
					{
						currentToken.State = MPFParseToken.ReaderState.LookingForBoundary;
						ProcessCurrentData(ref currentToken, pBytes);
                    }
					break;
            }
        }
        #endregion

        #region boundary handler
        // This code will find the section break.  Once it's found, this should be ready to process the header info.
        private static void ProcessBoundary(ref MPFParseToken currentToken, byte[] currentData)
        {
            bool lineComplete = false;
            string line = "";

            using (MemoryStream dataStream = new MemoryStream(currentData))
            {
                using (BinaryReader reader = new BinaryReader(dataStream))
                {
                    while ((line = FinishSplitLine(ref currentToken, reader, ref lineComplete) ?? getNextLine(reader, ref lineComplete)) != null)
                    {
                        line = currentToken.CurrentLine + line;
                        currentToken.CurrentLine = line;
                        if (lineComplete == true)
                        {
                            currentToken.CurrentLine = "" ;
                        }
                        else
                        {
                            currentToken.CurrentLine = line;
                        }

                        if (line.StartsWith("--" + currentToken.Form.Boundary + "--"))
                        {
                            currentToken.State = MPFParseToken.ReaderState.Complete;
                            break;
                        }
                        else if (lineComplete && line.StartsWith("--" + currentToken.Form.Boundary))
                        {
                            int remainingLength = Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Position);

                            // set the state
                            currentToken.State = MPFParseToken.ReaderState.InPartHeader;

                            // build a new object
                            currentToken.CurrentPart = new MultipartFormPart();

                            if (remainingLength > 0)
                            {
                                // get the remaining bytes
                                byte[] restOfData = reader.ReadBytes(remainingLength);

                                // recursion time!  call this method on the rest of the bytes.
                                ProcessCurrentData(ref currentToken, restOfData);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region part header processing
        // completes a carried line whose \r ended the previous chunk and whose \n starts this one
        private static string FinishSplitLine(ref MPFParseToken currentToken, BinaryReader reader, ref bool lineComplete)
        {
            string pending = currentToken.CurrentLine;
            if (pending != null && pending.EndsWith("\r") && reader.PeekChar() == '\n')
            {
                reader.ReadChar();
                currentToken.CurrentLine = pending.Substring(0, pending.Length - 1);
                lineComplete = true;
                return "";
            }
            return null;
        }

        private static string ReadLineSafe(ref MPFParseToken currentToken, BinaryReader reader, ref bool lineComplete)
        {
            string line = FinishSplitLine(ref currentToken, reader, ref lineComplete) ?? getNextLine(reader, ref lineComplete);
            line = currentToken.CurrentLine + line;

            if (lineComplete == false)
            {
                currentToken.CurrentLine = line;
            }
            else
            {
                currentToken.CurrentLine = "" ;
            }

            return line;
        }

        //process all the headers in the part
        private static void ProcessHeaders(ref MPFParseToken currentToken, byte[] currentData)
        {
            using (MemoryStream currentStream = new MemoryStream(currentData))
            {
				using(BinaryReader reader = new BinaryReader(currentStream))
				{
                    bool lineComplete = false;
                    string line = ReadLineSafe(ref currentToken, reader, ref lineComplete);

                    //keep reading till we reach a blank we found a break in the headers
                    while (line.Length != 0 && lineComplete)
                    {
                        HeaderItem item = ParseHeaderLine(line);
                        if (item.Name.ToUpper().CompareTo(MultipartForm.Strings.CONTENTTYPE) == 0)
                        {
                            currentToken.CurrentPart.ContentType = item.Values.Keys[0];
                        }
                        else if (item.Name.ToUpper().CompareTo(MultipartForm.Strings.CONTENTLENGTH) == 0)
                        {
                            currentToken.CurrentPart.ContentLength = Convert.ToInt32(item.Values.Keys[0]);
                        }
                        else
                        {
                            currentToken.CurrentPart.Headers.Add(item.Name, item);
                        }

                        line = ReadLineSafe(ref currentToken, reader, ref lineComplete);
                    }

                    //only process the end of the header got reached
                    if (lineComplete)
                    {
                        // add the finished part to the form
                        currentToken.Form.AddPart(currentToken.CurrentPart);

                        // ready for the next step
                        currentToken.State = MPFParseToken.ReaderState.InPartBody;

                        // read the end of the data
                        int remainingLength = Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Position);
                        byte[] pBytes = reader.ReadBytes(remainingLength);

                        // set up the file for the next step
                        currentToken.NewWriter();

                        ProcessCurrentData(ref currentToken, pBytes);
                    }
				}
           }
        }
        #endregion

        #region read helper methods (private)
        private const Char EOF_CHAR = '\uFFFF';
        private static char[] colonDelimiter = { ':' };
        private static char[] semicolonDelimiter = { ';' };
        private static char[] equalDelimiter = { '=' };
        private static HeaderItem ParseHeaderLine(string line)
        {
            HeaderItem item = null;
            if (line.Length == 0)
            {
                return item;
            }

            string[] nvArr = line.Split(colonDelimiter, 2);
            if (nvArr.Length < 1)
            {
                throw new Exception("Malformed header line.");
            }

            item = new HeaderItem();

            item.Name = nvArr[0];

            if (nvArr.Length > 1)
            {
                string[] parts = nvArr[1].Split(semicolonDelimiter);

                foreach (string part in parts)
                {
                    string[] pair = part.Split(equalDelimiter);
                    string name = "";
                    string val = "";

                    if (pair.Length != 0)
                    {
                        name = pair[0];

                        if (pair.Length > 1)
                        {
                            val += pair[1];
                        }
                    }

                    item.Values.Add(name.Trim(), val.Trim());
                }
            }
            return item;
        }

        // MUST have \r\n combination at the end of the line to terminate it
        private static string getNextLine(BinaryReader reader, ref bool IsLineComplete)
        {
            StringBuilder tempString = new StringBuilder();

            bool bOverFlow = false;
            IsLineComplete = true;
            try
            {
                while (true)
                {
                    Char ch = reader.ReadChar();
                    if (ch == '\r')
                    {
                        Char nextChar = (Char)reader.PeekChar();
                        if (nextChar == '\n')
                        {
                            nextChar = reader.ReadChar();
                            break;
                        }
                    }
                    tempString.Append(ch);
                }
            }
            catch (EndOfStreamException)
            {
                bOverFlow = true;
                IsLineComplete = false;
            }

            // Return null string only if the stream is empty and has been exhausted
            //       Otherwise it will return the last remaining token to be sent in the stream
            if (tempString.Length == 0)
            {
                if (bOverFlow == true)
                {
                    return null;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return tempString.ToString();
            }
        }
        #endregion
    }
}
