/*
 * A multiplication operator token; Value returns the matched operator text unchanged, with
 * positions held by TokenBase.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class OperatorMultiplyToken : TokenBase
	{
		public OperatorMultiplyToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
		}

		public override object Value => this.Text;
	}
}
