/*
 * Declares a note type: its ID, its name and an auto-name string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface INoteTypeAdapter
    {
        string AutoNameString { get; }
        long ID { get; }
        string Name { get; }
    }
}
