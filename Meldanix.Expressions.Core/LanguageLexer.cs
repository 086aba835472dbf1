using Meldanix.Expressions.GPLEXYACC;
using QUT.Gppg;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal class LanguageLexer : AbstractScanner<object, LexLocation>
    {
        private readonly IGPLEX _lexer;
        private readonly int _eofId;
        
        //****************************************************************************
        public LanguageLexer( IGPLEX lexer, int eofId )
        {
            _lexer = lexer;
            _eofId = eofId;
        }

        //****************************************************************************
        public int EofId => _eofId;

        //****************************************************************************
        public IToken Token => _lexer.LexerToken as IToken;

        //****************************************************************************
        public void SetExpression( string expression )
        {
            _lexer.SetSource( expression,0 );
        }

        //****************************************************************************
        public override int yylex()
        {
            int res = _lexer.yylex();

            // If this is a valid parser token we need to also set the parser 'yylval'. This is based on the 
            // gp-com generated tokens so each of these tokens contains a 'Value' member that will be used by the parser.
            if( res != _eofId )
            {
                IToken yy = (IToken)_lexer.LexerToken;
                yylval = yy.Value;
            }

            return res;
        }

        //****************************************************************************
        public override void yyerror( string format, params object[] args )
        { 
            // Check to see if the problem is that the multi-lined comment is unclosed. Since this error has its own class, we have separate
            // this unclosed multi-line comment error from all of the other errors that the parser can generate.
            if( _lexer.CurrentMultiLineComment != null )
            {
                throw new Exceptions.ParserUnterminatedCommentException( _lexer.CurrentMultiLineComment.Value );
            }

            // This should not happen since the Token should be valid, but just in case.
            if( Token == null ) throw new Meldanix.Expressions.Exceptions.ParserException();

            // Otherwise show the user the Token that the lexer got to when it encountered the syntax error.
            throw new Meldanix.Expressions.Exceptions.ParserSyntaxErrorException( Token );
        }
    }
}
