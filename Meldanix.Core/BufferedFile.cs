using System;
using System.IO;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is designed to tell when a string representing a value from a statement has reached an appropriate size, and return the correct string
    /// for the rest of the data on a specific record.  This class is really only used for sematic comparison of two statements.
    /// </summary>
    public class StatementObjectField
    {
        public string Destination;
        public string Raw_Value;
        public ulong InputLocation = 0;
        public StatementObjectField()
        {
            InputLocation = 0;
        }
        public void Initialize(string value, string destination, long lLine = 0, long lColumn = 0)
        {
            Raw_Value = value;
            Destination = destination;
            // Packs line and column into one sortable code: line 3, column 7 gives 300007. A
            // column of 100000 or more collides with the next line's codes.
            InputLocation = (ulong)(lLine * 100000 + lColumn);
        }
        public void UpdateValue(string value)
        {
            Raw_Value = value;
        }
        public long GetLongValue()
        {
            // Convert.ToInt64 throws FormatException on non-numeric text and returns 0 for a null
            // Raw_Value.
            return Convert.ToInt64(Raw_Value);
        }
        public char GetCharValue()
        {
            // Throws on an empty or null Raw_Value; the caller must ensure at least one character.
            return Raw_Value[0];
        }
        public string GetStrValue()
        {
            return Raw_Value;
        }
        public double GetFloatValue()
        {
            // Parsed with the current culture, so a decimal comma or point depends on the
            // machine's locale.
            return Convert.ToDouble(Raw_Value);
        }
        public ulong GetPositionCode()
        {
            return InputLocation;
        }
    }//end class StatementObjectField

    /// <summary>
    /// This class defines a set of buffers for reading a file from disk.  It doesn't read the file itself, the file is supposed to be passed into the
    /// Initialize function to fill the buffers.  To get the next character (from a system perfective) the GetBufferChar function is called by the
    /// GetUltraDataLine or GetStandardLine functions in the StatementParser class.
    /// </summary>
    public class StatementFileBuffer
    {
        private StreamReader Reader;
        private int Size;
        private string[] Buffer;
        private int[] BufferPos;
        private int[] BufferSize;
        private int Current;
        private int TotalBytesRead;
        private bool EOF_Flag;
        private int CurrentBufferPos;
        public StatementFileBuffer()
        {
            Reader = null;
            Current = 0;
            Size = 0;
            BufferPos = new int[2];
            BufferSize = new int[2];
            Buffer = new string[2];
            BufferPos[0] = 0;
            BufferPos[1] = 0;
            BufferSize[0] = 0;
            BufferSize[1] = 0;
            EOF_Flag = false;
        }
        /// <summary>
        /// Size is the number of characters still allowed to be read from sr; offset only seeds the
        /// running position reported back through CurrentBufferPos.
        /// </summary>
        public int Initialize(StreamReader sr, int offset, int size)
        {
            Reader = sr;
            Size = size;
            TotalBytesRead = 0; 
            EOF_Flag = false;
            int nRetVal = FillBuffer(0, offset);
            if (nRetVal == -1)
            {
                EOF_Flag = true;
            }
            return nRetVal;
        }

        /// <summary>
        /// The output of this function is the character being read at the latest position in the buffer.
        /// </summary>
        /// <param name="_char">The character thats being read.</param>
        /// <returns>0 when a character has been read, -1 once the end of the file has been reached, -2 when an error occured while reading.</returns>
        public int GetBufferChar(ref char _char)
        {
            int Retval = 0;
            TotalBytesRead++;
            // Serve from the active buffer while it still has unread characters; only when it is
            // drained is the other buffer refilled.
            if (BufferPos[Current] < BufferSize[Current])
            {
                _char = Buffer[Current][BufferPos[Current]];
                BufferPos[Current]++;
            }
            else if (!EOF_Flag)
            {
                // The idle buffer is refilled and then becomes the active one, so the two buffers
                // alternate in 5000-character chunks.
                Retval = FillBuffer(Current == 0 ? 1 : 0, CurrentBufferPos); //fill the one thats not being read from
                if (Retval != -1)
                {
                    // A -2 read error leaves _char untouched and returns -2, which ends the
                    // caller's read loop.
                    if (Retval == 0)
                    {
                        _char = Buffer[Current == 0 ? 1 : 0][BufferPos[Current == 0 ? 1 : 0]];
                        BufferPos[Current == 0 ? 1 : 0]++;
                        Current = Current == 0 ? 1 : 0; //toggle the current
                    }
                }
                else
                {
                    // -1 means the last chunk was just loaded: it is still consumed here and
                    // EOF_Flag makes the next drained call return -1 instead of reading again.
                    EOF_Flag = true;
                    // If that last chunk is empty there is nothing left to read, so -1 is
                    // returned at once.
                    if (BufferSize[Current == 0 ? 1 : 0] == 0)
                    {
                        Retval = -1;
                    }
                    else
                    {
                        Retval = 0;
                        _char = Buffer[Current == 0 ? 1 : 0][BufferPos[Current == 0 ? 1 : 0]];
                        BufferPos[Current == 0 ? 1 : 0]++;
                        Current = Current == 0 ? 1 : 0; //toggle the current
                    }
                }
            }
            else
            {
                Retval = -1;
            }

            return Retval;
        }
        /// <summary>
        /// This code is used to fill the buffer of the file that's being read from disk.
        /// </summary>
        /// <param name="buffernum">The buffer to read from disk (buffer # 0 or 1).</param>
        /// <param name="offset">A user input parameter noting the latest location in the file that's been read from disk.</param>
        /// <returns>-1 if EOF has been reached.  0 if no error has occured. -2 if an error occured while reading from disk.</returns>
        public int FillBuffer(int buffernum, int offset)
        {
            // Stays -2 when Size is already 0 or buffernum is not 0 or 1, so callers see an error
            // rather than EOF.
            int nRetVal = -2;
            if (Size > 0)
            {
                if (buffernum == 0 || buffernum == 1)
                {
                    nRetVal = 0;
                    int nCounter = 0;
                    // Each fill takes at most 5000 characters and subtracts them from the
                    // remaining Size, so Size reaching 0 marks the last chunk even if the stream
                    // holds more.
                    if (5000 > Size)
                    {
                        nCounter = Size;
                        Size = 0;
                    }
                    else
                    {
                        nCounter = 5000;
                        Size -= 5000;
                    }
                    char[] characterBuffer = new char[5000];

                    BufferSize[buffernum] = Reader.Read(characterBuffer, 0, nCounter);
                    CurrentBufferPos = offset + BufferSize[buffernum];
                    // The text holds exactly the characters read, so its length matches
                    // BufferSize even when the file contains a '\0'.
                    Buffer[buffernum] = new string(characterBuffer, 0, BufferSize[buffernum]);
                    BufferPos[buffernum] = 0;
                    if (BufferSize[buffernum] != nCounter)
                    {
                        // A short read before end of stream is retried once after one second; a
                        // second short read reports -2.
                        if (Reader.EndOfStream)
                        {
                            nRetVal = -1;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1000);
                            int nFirst = BufferSize[buffernum];

                            BufferSize[buffernum] = nFirst + Reader.Read(characterBuffer, nFirst, nCounter - nFirst);
                            CurrentBufferPos = offset + BufferSize[buffernum];
                            Buffer[buffernum] = new string(characterBuffer, 0, BufferSize[buffernum]);
                            BufferPos[buffernum] = 0;
                            if (BufferSize[buffernum] != nCounter)
                            {
                                nRetVal = -2;
                            }
                        }
                    }
                    // Checked last so a fully consumed Size overrides a 0 result with -1, telling
                    // GetBufferChar this is the final chunk.
                    if (Size < 1)
                    {
                        nRetVal = -1;
                    }
                } //end if
            } //end if
            return nRetVal;
        }//end FillBuffer

    }//end class StatementFileBuffer
}
