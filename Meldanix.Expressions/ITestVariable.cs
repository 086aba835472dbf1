namespace Meldanix.Expressions
{
    /// <summary>
    /// A variable of an expression under test, with the value the test gives it.
    /// </summary>
    public interface ITestVariable
    {
        /// <summary>
        /// The variable's text in the expression.
        /// </summary>
        string Name { get; }

        string TokenName { get; }

        object Value { get; }

        TestVariableSource Source { get; }

        void SetValue(object value);

        ITestVariable Clone(TestVariableSource source);
    }
}
