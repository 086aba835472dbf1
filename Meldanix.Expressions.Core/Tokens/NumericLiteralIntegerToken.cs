/*
 * An integer literal token that converts its matched text to a long at construction and reports
 * that number as Value.
 */
using System;

namespace Meldanix.Expressions.Core.Tokens
{
	class NumericLiteralIntegerToken : TokenBase
	{
		private readonly long _value;

		public NumericLiteralIntegerToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
			// Convert.ToInt64 throws FormatException for non-numeric text and OverflowException
			// for values beyond the long range.
			_value = Convert.ToInt64( yytext );
		}

		public override object Value => _value;
	}
}
