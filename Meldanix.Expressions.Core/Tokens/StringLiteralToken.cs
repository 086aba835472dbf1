namespace Meldanix.Expressions.Core.Tokens
{
	class StringLiteralToken : TokenBase
	{
		public StringLiteralToken( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
			: base( tokenName, subTokenName, yytext, yyleng, yypos, yyline, yycol )
		{
		}

		/// <summary>
		/// Drops the first and last characters, so Length must be at least 2; "'abc'" gives "abc".
		/// </summary>
		public override object Value
		{
			get
			{
				//strip 2 - first and last single quotes and
				// make it the new string length

				return this.Text.Substring( 1, this.Length - 2 );

			}

		}

	}

}
