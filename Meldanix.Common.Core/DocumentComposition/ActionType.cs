namespace Meldanix.Common.Core.DocumentComposition {
    /// <summary>
    /// What a field clause inserts when its condition holds. The composer, the condition trace and
    /// the template dependency check name the same actions differently; no caller or data shows the
    /// stored numbers, so each action takes one and its other names alias it.
    /// </summary>
    public enum ActionType {
        None = 0,
        NullContents = 1,
        Null = NullContents,
        InsertNothing = NullContents,
        StaticText = 2,
        InsertStaticText = StaticText,
        StaticClauseText = StaticText,
        Placeholder = 3,
        ValueField = Placeholder,
        InsertPlaceholder = Placeholder,
        Fragment = 4,
        NestedText = Fragment,
        InsertFragment = Fragment,
        Template = Fragment,
        DefaultText = 5,
        Field = 6,
        SourcePlaceholder = Field,
    }
}
