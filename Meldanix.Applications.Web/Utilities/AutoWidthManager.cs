/*
 * Keeps, for each spreadsheet column, the widest text width measured so far in the fixed 11-point
 * fonts; callers feed every cell's text to RemeasureColumn and then read GetWidthOfColumn, which
 * never returns less than 3.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Applications.Web.Utilities
{
    class AutoWidthManager
    {
        const double minWidth = 3;

        Graphics g;
        Dictionary<int, double> list;

        public AutoWidthManager()
        {
            Bitmap bmp = new Bitmap(1, 1);
            g = Graphics.FromImage(bmp);

            list = new Dictionary<int, double>();
            // Keys are column minus one, so key 0 is column 1; seeding it lets column 1 be read
            // before anything is measured.
            list[0] = minWidth;
        }

        private double measure(string str, Font font)
        {
            SizeF size = g.MeasureString(str, font);
            return size.Width;

        }

        Font fontNormal = new Font("Calibri", 11);
        Font fontBold = new Font("Calibri", 11, FontStyle.Bold);

        public void RemeasureColumn(int column, string str, bool bold)
        {
            Font f = bold ? fontBold : fontNormal;

            const double maxDigitWidth = 7;
            const double padding = 18.0D;

            // Example: 70 measured pixels give (70 / 7 * 256 - 18) / 256 ≈ 9.93, then adding 0.2
            // and rounding to two places gives 10.13.
            double width = ((double)(measure(str, f) / maxDigitWidth * 256) - padding) / 256;
            width = (double)Decimal.Round((decimal)width + (decimal)0.2, 2);

            // Only a wider result replaces the stored width, so each column keeps its maximum.
            if (!list.ContainsKey(column - 1) || width > list[column - 1])
                list[column - 1] = width;
        }

        public double GetWidthOfColumn(int column)
        {
            double d = list[column - 1];

            if (d <= minWidth)
                return minWidth;
            else
                return d;
        }
    }
}
