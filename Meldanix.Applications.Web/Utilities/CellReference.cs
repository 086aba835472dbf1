/*
 * Produces spreadsheet-style cell addresses such as "B3", moving across columns and then down rows
 * from A1.
 */
namespace Meldanix.Applications.Web.Utilities
{
    class CellReference
    {
        int row;
        int column;

        public CellReference()
        {
            this.Reset();
        }
        public void Reset()
        {
            row = 1;
            column = 1;
        }
        public void NextColumn()
        {
            column++;
        }
        public void NextRow()
        {
            column = 1;
            row++;
        }

        public string Current { get { return GenerateReference(column, row); } }

        public static string GenerateReference(int column, int row)
        {
            return getColumn(column) + row;
        }
        static string getColumn(int column)
        {
            string s = "";
            while (column > 0)
            {
                int rem = (column-1) % 26;
                s = ((char)(rem + (int)'A'))+s;

                // Column 28 gives rem 1 ('B'), then 1 gives rem 0 ('A'), so "AB"; columns below 1
                // give no letters.
                column = (column - rem) / 26;
            }
            return s;
        }
    }
}
