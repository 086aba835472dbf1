namespace Meldanix.Unity.WorkView
{
  /// <summary>When using a group of parameters, you can use this to specify the grouping.</summary>
  public enum Grouping : long
  {
    /// <summary>No parenthesis are wrapped around the condition(s).</summary>
    NoParenthesis,

    /// <summary>An open parenthesis is placed before the condition.</summary>
    OpenParenthesis,

    /// <summary>A close parenthesis is placed after the condition.</summary>
    CloseParenthesis,
  }
}
