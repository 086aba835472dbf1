/*
 * A token for a matched function name; it keeps the language function passed in and reports its
 * matched text as Value.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class FunctionToken : TokenBase
	{
		private readonly ILanguageFunction _function;

		public FunctionToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol, ILanguageFunction function )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
			_function = function;
		}

		public override object Value => this.Text;
	}
}
