/*
 * Common base for the token classes: it stores the name, optional sub-name, matched text, length,
 * character position, line and column given at construction, and exposes them read-only through
 * IToken. Each subclass decides only what Value returns, and ToString formats that value together
 * with the names.
 */
namespace Meldanix.Expressions.Core.Tokens
{
	abstract class TokenBase : IToken
	{
		private readonly string _tokenName;
		private readonly string _subTokenName;
		private readonly string _yytext;
		private readonly int _yyleng;
		private readonly int _yypos;
		private readonly int _yyline;
		private readonly int _yycol;

		public TokenBase( string tokenName, string subTokenName, string yytext, int yyleng, int yypos, int yyline, int yycol )
		{
			_tokenName = tokenName;
			_subTokenName = subTokenName;
			_yytext = yytext;
			_yyleng = yyleng;
			_yypos = yypos;
			_yyline = yyline;
			_yycol = yycol;
		}

		public string Name => _tokenName;

		public string SubName => _subTokenName;

		public string Text => _yytext;

		public int Length => _yyleng;

		public int CharacterPosition => _yypos;

		public int Line => _yyline;

		public int Column => _yycol;

		public abstract object Value { get; }

		public override string ToString()
		{
			// The sub-name is shown only when it has non-whitespace text, so value 3 named NUM
			// prints "3 (NUM)", and with sub-name INT prints "3 (NUM:INT)".
			if( string.IsNullOrWhiteSpace( _subTokenName ) )
				return string.Format( "{0} ({1})", this.Value, _tokenName );
			else
				return string.Format( "{0} ({1}:{2})", this.Value, _tokenName, _subTokenName );
		}
	}
}
