using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// A base type converter to convert DisconnectedObject sub-classes to their string descriptions. Specially used for the debugger visualizer
    /// </summary>
    sealed class DisconnectedObjectConverter : GenericConverter<DisconnectedObject>
    {
        protected override string GenerateFormattedDescriptionString(DisconnectedObject disconnectedObject, CultureInfo culture)
        {
            // Shows only the Name, so objects that share a name look identical.
            return disconnectedObject.Name;
        }
    }
}
