/*
 * A token for a language constant; it keeps the constant passed in at construction and reports
 * that constant's value.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	class ConstantToken : TokenBase
	{
		private readonly ILanguageConstant _constant;

		public ConstantToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol, ILanguageConstant constant )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
			_constant = constant;
		}

		/// <summary>
		/// Value comes from the constant object, not from the matched text, so the text only names
		/// the constant.
		/// </summary>
		public override object Value => _constant.Value;
	}
}
