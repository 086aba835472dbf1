/*
 * Pairs a 64-bit identifier with a node path and a list of node values.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Capture.XMLImport {
    interface IMapping {
        Int64 UniqueID { get; set; }
        string NodePath { get; set; }
        List<string> NodeValues { get; set; }
    }
}
