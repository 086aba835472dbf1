using System.Collections.Generic;

namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// The test values of an expression's variables, keyed by the variable's text.
    /// </summary>
    internal class TestContextImpl : ITestContext
    {
        private readonly Dictionary<string, ITestVariable> _variables = new Dictionary<string, ITestVariable>();

        /// <summary>
        /// Values of an earlier context, taken over by the variables of the expression that have
        /// the same text.
        /// </summary>
        private readonly Dictionary<string, ITestVariable> _inherited = new Dictionary<string, ITestVariable>();

        public TestContextImpl()
        {
        }

        public TestContextImpl(IEnumerable<ITestVariable> variables)
        {
            Guard.VerifyArgumentNotNull(variables, nameof(variables));
            // A later variable with the same text replaces an earlier one.
            foreach (ITestVariable variable in variables)
                _variables[variable.Name] = variable;
        }

        public IDictionary<string, ITestVariable> Variables => _variables;

        public void AddInheritedVariables(IEnumerable<ITestVariable> variables)
        {
            foreach (ITestVariable variable in variables)
                _inherited[variable.Name] = variable;
        }

        /// <summary>
        /// Adds the variable a token names, once: with the inherited value when there is one, else
        /// with no value.
        /// </summary>
        public void Add(IVariableToken token)
        {
            Guard.VerifyArgumentNotNull(token, nameof(token));
            if (_variables.ContainsKey(token.Text))
                return;

            ITestVariable inherited;
            if (_inherited.TryGetValue(token.Text, out inherited))
                _variables.Add(token.Text, inherited.Clone(inherited.Source));
            else
                _variables.Add(token.Text, new TestVariable(token.Text, token.Variable?.TokenName ?? token.Name, null, TestVariableSource.Unknown));
        }
    }
}
