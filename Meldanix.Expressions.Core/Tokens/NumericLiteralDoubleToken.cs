/*
 * A numeric literal token that parses its matched text into a double once, at construction, and
 * reports that double as Value.
 */
using System;
using System.Globalization;

namespace Meldanix.Expressions.Core.Tokens
{
	class NumericLiteralDoubleToken : TokenBase
	{
		private readonly double _value;

		public NumericLiteralDoubleToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
			//handles manual entry of `,`
			string localeSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;   //gets the ThreadCurrentCulture setting

			// Both '.' and ',' become the current culture's separator before parsing, so "3,5" and
			// "3.5" both give 3.5 in any culture. Text such as "1,000.5" becomes "1.000.5" in a
			// '.' culture, fails to parse, and throws a TokenException carrying this token.
			string replacedText = yytext.Replace( ".", localeSeparator );  //replace the English '.' with the linguistic specified in ThreadCurrentCulture
			replacedText = replacedText.Replace( ",", localeSeparator );

			if( !double.TryParse( replacedText, out _value  ) )
				throw new Exceptions.TokenException( "Failed to convert token text (" + yytext + ") to a double", this );
		}

		public override object Value => _value;
	}
}
