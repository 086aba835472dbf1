// Stand-in for Datalogics.PDFL.LibraryException: the error the library raises.
using System;

namespace Datalogics.PDFL
{
    public class LibraryException : ApplicationException
    {
        public LibraryException() { }
        public LibraryException(string message) : base(message) { }
        public int ErrorCode { get; set; }
        public string ObjectName { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
