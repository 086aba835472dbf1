using Meldanix.Expressions.GPLEXYACC;

namespace Meldanix.Expressions.Exceptions
{
    /// <summary>
    /// An expression could not be parsed at the token the lexer had reached.
    /// </summary>
    public class ParserSyntaxErrorException : ParserException, ITokenTextAndPosition
    {
        public ParserSyntaxErrorException(IToken token)
            : base("Syntax error at '" + token.Text + "' (line " + token.Line + ", column " + token.Column + ")")
        {
            Token = token;
        }

        /// <summary>
        /// The token at which parsing failed.
        /// </summary>
        public IToken Token { get; }

        public string Text => Token.Text;
        public int Position => Token.CharacterPosition;
        public int Line => Token.Line;
        public int Column => Token.Column;
    }
}
