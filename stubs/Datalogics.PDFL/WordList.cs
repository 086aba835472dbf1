// Stand-in for Datalogics.PDFL.WordList: the words the word finder found on a page. No PDF engine stands behind it.
using System.Collections.Generic;
namespace Datalogics.PDFL
{
    public class WordList : List<Word>
    {
    }
}
