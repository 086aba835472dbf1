/*
 * A general-purpose token whose Value is simply its matched text; position and naming come from
 * TokenBase.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class GenericToken : TokenBase
	{
		public GenericToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
		}

		public override object Value => this.Text;
	}
}
