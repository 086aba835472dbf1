/*
 * Holds one file's checksum outcome: either the hash text, or an error message with the flag set.
 */
using System;

namespace Meldanix.Applications.Web.FileChecksum
{
    public class ChecksumResult
    {
        public Boolean errorOccurredFlag = false;
        public String checksum = "";
        public String errorMessage = "";
    }
}
