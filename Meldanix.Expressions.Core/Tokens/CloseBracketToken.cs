/*
 * A closing-bracket token whose Value is its matched text, unchanged; all other data comes from
 * TokenBase.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class CloseBracketToken : TokenBase
	{
		public CloseBracketToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
		}

		public override object Value => this.Text;
	}
}
