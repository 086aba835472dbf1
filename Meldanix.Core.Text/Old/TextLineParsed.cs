namespace Meldanix.Core.Text.Old
{
    /// <summary>
    /// Same signature as Meldanix.Core.Text.TextLineParsed but a distinct type. Instances don't
    /// convert between the two.
    /// </summary>
    public delegate void TextLineParsed(TextLineParsedArgs e);
}
