namespace Meldanix.Expressions.Core.Impl
{
    internal class LanguageFunctionParameter : ILanguageFunctionParameter
    {
        public LanguageFunctionParameter(string name, bool isOptional)
        {
            Name = name;
            IsOptional = isOptional;
        }

        public string Name { get; }

        public bool IsOptional { get; }

        public override string ToString()
        {
            return IsOptional ? "[" + Name + "]" : Name;
        }
    }
}
