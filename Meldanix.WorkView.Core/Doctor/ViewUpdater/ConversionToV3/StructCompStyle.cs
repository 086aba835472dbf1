/*
 * Named style value for a component being converted to V3, built on ComponentStyle with a new
 * rmcomponentstyles record; StructComp.SetStyle sets Component when adding it.
 */
using FenteLor;
using Meldanix.WorkView.Core.Solutions;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    /// <summary>
    /// Intermediary platform for intermediary solution
    /// </summary>
    internal class StructCompStyle : ComponentStyle
    {
        public StructCompStyle(string dataSourceName, string name, string value) : base(dataSourceName, new rmcomponentstyles())
        {
            Name = name;
            Value = value;
        }

        public StructComp Component { get; set; }
    }
}
