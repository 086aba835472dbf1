namespace Meldanix.Drawing;

/// <summary>
/// Win32 stock object numbers, as GetStockObject takes them.
/// </summary>
public enum StockObject
{
    White_Brush = 0,
    Black_Brush = 4,
}
