namespace Meldanix.Expressions.Core.Impl
{
    /// <summary>
    /// A variable of an expression under test.
    /// </summary>
    internal class TestVariable : ITestVariable
    {
        private object _value;

        public TestVariable(string name, string tokenName, object value, TestVariableSource source)
        {
            Name = name;
            TokenName = tokenName;
            _value = value;
            Source = source;
        }

        public string Name { get; }

        public string TokenName { get; }

        public object Value => _value;

        public TestVariableSource Source { get; }

        public void SetValue(object value)
        {
            _value = value;
        }

        public ITestVariable Clone(TestVariableSource source)
        {
            return new TestVariable(Name, TokenName, _value, source);
        }

        public override string ToString()
        {
            return _value == null ? Name + " = null" : string.Format("{0} = {1}", Name, _value);
        }
    }
}
