using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Meldanix.Core.Topaz
{
    /// <summary>
    /// The Signature data object is used to contain the Signature point, strokes, and
    /// extents
    /// </summary>
    public class Signature
    {
        /// <summary>
        /// Returns the tokens of the next non-blank line, or null at end of data. When numExpected
        /// is positive the count must match exactly; zero or less accepts any count.
        /// </summary>
        private static string[] ParseNextLine(StringReader reader, int numExpected)
        {
            string[] tokens = null;
            string line = null;

            // Tabs and spaces separate tokens, and runs of them count as one separator because
            // empty entries are dropped.
            char[] charTokens = new char[] { '\r', '\n', '\t', ' ' };
            do
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    return null;
                }

                tokens = line.Split(charTokens, System.StringSplitOptions.RemoveEmptyEntries);
            }
            while (tokens.Length == 0);

            //
            // If we have a set number of expected tokens, then stop.
            if ((numExpected > 0) && (tokens.Length != numExpected))
            {
                // Rejects lines with too few or too many tokens, so a "10 20 30" line where a
                // point is expected fails instead of being silently truncated.
                throw new System.Exception("An unexpected number of tokens was found on the line.");
            }

            return tokens;
        }

        private List<Point> _points = new List<Point>();
        private List<int> _strokes = new List<int>();

        /// <summary>
        /// Construct a Signature object.
        /// </summary>
        /// <param name="sigData">The signature data.  This string encapsulates the number of points,
        /// number of strokes, all strokes, and all points. It also contains carriage returns and tab
        /// characters to better present the encapsulated elements of the signature data. This is
        /// usually performed when drawing the viewport that the signature occurs, but will be
        /// ignored here for the time being.
        /// <para>
        /// Not all of the signature data is parsed, but that which is parsed is validated.  A signature with corrupt
        /// or incomplete data will throw an exception upon being number 
        /// </para>
        /// <list type="number">
        /// <item>numPoints: 1</item>
        /// <item>numStrokes: 1</item>
        /// <item>x,y (x number of Point values)</item>
        /// <item>stroke (x number of Stroke values)</item>
        /// </list>
        /// </param>
        /// <param name="isHexEncoded">reserved for future expansion</param>
        public Signature(string sigData, bool isHexEncoded)
        {
            string data;
            // When true the string is decoded from hex first; when false it is parsed as given.
            if (isHexEncoded)
            {
                data = HexEncoding.HexStringToString(sigData);
            }
            else
            {
                data = sigData;
            }

            using (StringReader reader = new StringReader(data))
            {
                string[] tokens = null;
                // Layout is point count, stroke count, one "x y" line per point, then one start
                // index per stroke, each on its own line.
                tokens = ParseNextLine(reader, 1);
                if (tokens == null)
                {
                    throw new System.Exception("The signature data is invalid: missing point count.");
                }
                // int.Parse throws on non-numeric text; a negative count simply skips the loop.
                int numPoints = int.Parse(tokens[0]);

                tokens = ParseNextLine(reader, 1);
                if (tokens == null)
                {
                    throw new System.Exception("The signature data is invalid: missing stroke count.");
                }
                int numStrokes = int.Parse(tokens[0]);

                // Read the points values from the string
                for (int i = 0; i < numPoints; i++)
                {
                    tokens = ParseNextLine(reader, 2);
                    if (tokens == null)
                    {
                        throw new System.Exception("End of signature data reached prior to reading all points.");
                    }

                    // Points are kept in file order; stroke entries index into this list.
                    _points.Add(new Point(int.Parse(tokens[0]), int.Parse(tokens[1])));
                }


                // Read the stroke values.
                for (int i = 0; i < numStrokes; i++)
                {
                    tokens = ParseNextLine(reader, 1);
                    if (tokens == null)
                    {
                        throw new System.Exception("End of stream reached prior to reading all strokes.");
                    }

                    // Each stroke value is the index of its first point; it is not checked against
                    // the point count here.
                    _strokes.Add(int.Parse(tokens[0]));
                }
            }
        }

        /// <summary>
        /// Get the list of signature points. This will have a length of NumPoints
        /// </summary>
        public List<Point> Points
        {
            get { return _points; }
        }
        /// <summary>
        /// Get the list of signature strokes. This will have a length of NumStrokes
        /// </summary>
        public List<int> Strokes
        {
            get { return _strokes; }
        }

        /// <summary>
        /// Get an individual signature point.
        /// </summary>
        /// <param name="index">point index number.</param>
        /// <returns>A point object representing the signature point.</returns>
        public Point Point(int index)
        {
            if (index >= _points.Count)
            {
                throw new System.ArgumentException("The specified index was out of range.");
            }

            return _points[index];
        }

        /// <summary>
        /// Get an individual stroke index.
        /// </summary>
        /// <param name="index">stroke index.</param>
        /// <returns>integer representation of the point index.</returns>
        public int Stroke(int index)
        {
            if (index >= _strokes.Count)
            {
                throw new System.ArgumentException("The specified index was out of range.");
            }

            return _strokes[index];
        }

        /// <summary>
        /// Get an array of points that represents a single signature stroke
        /// </summary>
        /// <param name="index">stroke index</param>
        /// <returns>array of points that represents an individual stroke</returns>
        public Point[] StrokePoints(int index)
        {
            if (index >= _strokes.Count)
            {
                throw new System.ArgumentException("The specified index was out of range.");
            }
            
            // Stroke starts are assumed ascending; if the next start is lower, the array size goes
            // negative and this throws.
            int startIndex = _strokes[index];
            int stopIndex = 0;

            // Example: with 10 points and strokes {0, 4}, stroke 0 covers points 0 to 3 and stroke
            // 1 covers points 4 to 9.
            if (index == _strokes.Count - 1)
            {
                // Last stroke, take the end of the points.
                stopIndex = _points.Count;
            }
            else
            {
                // Somewhere in the middle, take the start of the next stroke index.
                stopIndex = _strokes[index + 1];
            }

            // A new array is returned each call, so Draw can transform it in place without
            // changing the stored points.
            Point[] subPoints = new Point[stopIndex - startIndex];
            for (int i = startIndex; i < stopIndex; ++i)
            {
                subPoints[i - startIndex].X = _points[i].X;
                subPoints[i - startIndex].Y = _points[i].Y;
            }

            return subPoints;
        }

        /// <summary>
        /// Draw the signature points on a Graphics object using a viewport.
        /// </summary>
        /// <param name="gfx">the graphics object to draw upon</param>
        /// <param name="ctx">the viewport to use as a drawing area</param>
        public void Draw(Graphics gfx, SignatureDrawingContext ctx)
        {
            int strokeCount = Strokes.Count;
            for (int i = 0; i < strokeCount; i++)
            {
                Point[] points = StrokePoints(i);
                int pointCount = points.Length;
                for (int j = 0; j < pointCount; ++j)
                {
                    ctx.Transform(ref points[j]);
                }
                // DrawLines needs at least two points, so strokes of one point are skipped and not
                // drawn.
                if (points.Length > 1)
                {
                    gfx.DrawLines(ctx.Pen, points);
                }
            }
        }
    }
}
