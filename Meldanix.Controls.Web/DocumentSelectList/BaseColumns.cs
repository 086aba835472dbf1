namespace Meldanix.Controls.Web.DocumentSelectList
{
    /// <summary>
    /// Keys of the document select list's base columns (see DocumentSelectColumnCollection), read
    /// by name.
    /// </summary>
    internal enum BaseColumns
    {
        Name,
        DecoratedName
    }
}
