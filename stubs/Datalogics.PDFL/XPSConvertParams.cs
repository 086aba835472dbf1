// Stand-in for Datalogics.PDFL.XPSConvertParams: the options of an XPS conversion. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class XPSConvertParams : IDisposable
    {
        public XPSConvertParams(string settingsPath) { SettingsPath = settingsPath; }
        public string SettingsPath { get; set; }
        public void Dispose() { }
    }
}
