/*
 * Kinds of content a placeholder can hold. Text (3) and TEXT (4) are separate members, so any
 * lookup by name must be case-sensitive.
 */
namespace Meldanix.DocumentComposition.Shared
{
    public enum PlaceholderContents
    {
        PlainText = 0,
        FormattedText = 1,
        PlaceholderList = 2,
        Text = 3,
        TEXT = 4,
        Value = 5,
        ContentValue = 6,
        Empty = 7,
        Fragment = 8,
        StaticText = 9,
        DataSelection = 10,
        UserPrompt = 11,
        UserPropertySelection = 12,
        UnityForms = 13
    }
}
