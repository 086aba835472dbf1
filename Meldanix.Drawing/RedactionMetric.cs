namespace Meldanix.Drawing;

/// <summary>
/// Members have no explicit values, so changing their order changes any value that has already been
/// stored.
/// </summary>
public enum RedactionMetric
{
    Pixels,
    Inches,
    Centimeters,
    // The Canvas document service's redactions give their location normalized to the page.
    Normalized
}
