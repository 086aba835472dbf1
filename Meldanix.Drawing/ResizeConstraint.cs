namespace Meldanix.Drawing;

/// <summary>
/// The long base type matches ResizeMethod.
/// </summary>
public enum ResizeConstraint : long
{
    None = 0L,
    ReduceOnly = 1L,
    EnlargeOnly = 2L,
    BestFit = 3,
    // The thumbnail viewer's name: both sides fit within the extent.
    BothSides = BestFit,
    // The Canvas viewer's name: the image fits within the given size.
    MaxSize = BestFit,
}
