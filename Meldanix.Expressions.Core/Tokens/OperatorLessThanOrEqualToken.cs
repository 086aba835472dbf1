/*
 * A less-than-or-equal operator token; Value returns the matched operator text unchanged, with
 * positions held by TokenBase.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class OperatorLessThanOrEqualToken : TokenBase
	{
		public OperatorLessThanOrEqualToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
		}

		public override object Value => this.Text;
	}
}
