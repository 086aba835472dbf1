/*
 * A variable token holding both the language variable it matched and a value supplied at
 * construction. Value returns that supplied value rather than the text, and Variable exposes the
 * variable definition through IVariableToken.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class VariableToken : TokenBase, IVariableToken
	{
		private readonly ILanguageVariable _variable;
		private readonly object _value;

		public VariableToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol, ILanguageVariable variable, object value )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
			_variable = variable;
			_value = value;
		}

		public override object Value => _value;

		public ILanguageVariable Variable => _variable;
	}
}
