/*
 * Tags a private PDFManager method as the handler for one command. StreamInput asks the dispatcher
 * to open the input file and pass it as a stream.
 */
using System;
using Meldanix.Rendering.Common;

namespace Meldanix.Rendering.PDFService
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PDFProxyCommandAttribute : Attribute
    {
        public PDFCommand Command { get; set; }
        public bool StreamInput { get; set; }

        public PDFProxyCommandAttribute()
        {
            Command = PDFCommand.None;
            StreamInput = false;
        }
    }
}
