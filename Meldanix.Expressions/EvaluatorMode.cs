namespace Meldanix.Expressions
{
    /// <summary>
    /// What an evaluation is done for.
    /// </summary>
    public enum EvaluatorMode
    {
        /// <summary>A real evaluation.</summary>
        Evaluate,
        /// <summary>A test run with the values of a test context.</summary>
        Test,
        /// <summary>A test run started from a user interface.</summary>
        TestWithUI,
        /// <summary>A check that the expression parses and runs, with dummy variable values.</summary>
        Validate,
        /// <summary>Only the shapes of the tokens are wanted: no variable value is fetched.</summary>
        Scan,
        /// <summary>The expression is only split into tokens.</summary>
        Tokenize,
        /// <summary>Asked for by an editor's tooltip.</summary>
        DesignTimeTooltip,
        /// <summary>Asked for by an editor's prompt list.</summary>
        DesignTimeIntelliprompt,

        /// <summary>The name some callers use for <see cref="Evaluate"/>.</summary>
        Normal = Evaluate,
        /// <summary>The name some callers use for <see cref="Validate"/>.</summary>
        Validation = Validate,
        /// <summary>The name some callers use for <see cref="Validate"/>.</summary>
        Check = Validate,
        /// <summary>The name some callers use for <see cref="Test"/>.</summary>
        Preview = Test,
    }
}
