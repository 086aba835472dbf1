using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the ANSI values from the z flag system specified in EXSTART.XML w/ the ANSI_FLAGS field
    /// </summary>
    public class InternalField
    {
        public string Text = null; //the string to be printed in the field
        public int FirstColumn = 0; //number of characters placed in the first column
        public int SecondColumn = 0;
        public int ThirdColumn = 0;
        public int EndFirstColumn = 0; //x value for ending the first column justification
        public int EndSecondColumn = 0;
        public int EndThirdColumn = 0;
        public int Justify = 0; //negative value equals left; positive equals right
        /// <summary>
        /// Stores the text and three column counts; Justify is stored unchanged, and the End*Column
        /// values are left at 0 because this constructor never sets them.
        /// </summary>
        public InternalField(string text, int firstCol, int secondCol, int thirdCol, int nJustify = 0)
        {
            this.Text = text;
            this.FirstColumn = firstCol;
            this.SecondColumn = secondCol;
            this.ThirdColumn = thirdCol;
            this.Justify = nJustify;
        }
    }
}
