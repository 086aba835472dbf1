using System;
using System.Linq;
using Meldanix;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a location in the screen/document at whatever resolution or zoom we are rendering or generating documents
    /// </summary>
	public class position : Rotatable<position>, IFlippable
	{
        /// <summary>
        /// The x coordinate of the rendering.
        /// </summary>
        /// <value>An int64 representing the x coordinate</value>
		public Int64 X;

        /// <summary>
        /// The y coordinate in the rendering.
        /// </summary>
        /// <value>An int64 representing the y coordinate</value>
		public Int64 Y;

        /// <summary>
        /// Gets a new position that is to the right of this position by the supplied amount.
        /// </summary>
        /// <returns>A position to the right of this position.</returns>
		public position right(Int64 by) {
			return new position( X+by, Y );
		}

        /// <summary>
        /// Gets a new position that is below this position by the supplied amount.
        /// </summary>
        /// <returns>A position below this position.</returns>
		public position down(Int64 by) {
			return new position( X, Y+by );
		}

        /// <summary>
        /// The position plus the supplied size.
        /// </summary>
        /// <returns>A position plus the supplied size.</returns>
		public position plus(size s) {
			return new position( X+s.Width, Y+s.Height );
		}


		
        /// <summary>
        /// Gets the distance in both axis' to the target.
        /// </summary>
        /// <param name="to">The to.</param>
        /// <returns>A size containing the distance in both axis' to the target.</returns>
		public size distanceTo( position to ) {
			// Absolute differences, so the result is the same in either direction and never
			// negative.
			return new size( Math.Abs( to.X-X ), Math.Abs( to.Y-Y ) );
		}

        

        /// <summary>
        /// Initializes a new instance of the <see cref="position"/> class with the X and Y coordinates.
        /// </summary>
        /// <param name="forX">A byte, int16, int32 or int64 representing the coordinate for the X axis.</param>
        /// <param name="forY">A byte, int16, int32 or int64 representing the coordinate for the Y axis.</param>
		public position(object forX, object forY) {
			// Convert.ToInt64 accepts any convertible value, including strings and doubles, which
			// are rounded. A null gives 0, and a value outside the Int64 range throws
			// OverflowException.
			X = Convert.ToInt64(forX);
			Y = Convert.ToInt64(forY);
		}


        /// <summary>Initializes a new instance of the <see cref="position" /> class.
		/// This constructor is meant to be used to create a position directly about a page, 
		/// and thus specifies exactly where to begin the blackout.  To account for 
		/// font size the specified point needs to be divided by the size of a font size.
		/// E.g. if a blackout is to occur at row = 1, and the font size is 50x50 then the 
		/// row/column should be multiplied by this factor here to account for the size of the font.
		/// </summary>
		/// <param name="column">An Int64 approximately equal to column / font.Width. In other words, this property uses a column based approach.</param>
		/// <param name="row">An Int64 approximately equal to row / font.Height. In other words, this property uses a line based approach.</param>
		/// <param name="font">The size of the estimated average character in whichever coordinate system row and column are being measured</param>
        public position(Int64 column, Int64 row, size font) {
			// Scales a text grid cell to coordinates. Example: column 3 and row 2 with a 10x20
			// font give (30,40).
			X = column*font.Width;
			Y = row*font.Height;
		}



        /// <summary>
        /// Initializes a new instance of the <see cref="position"/> class.
        /// </summary>
		public position() {}

        /// <summary>
        /// Gets an approximate column based on the size of the font specified.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>A 64 bit integer representing the column which the X coordinate lies within.</returns>
		public Int64 column(size font) {
			// Integer division truncates toward zero, so X=35 with width 10 gives column 3. A zero
			// font width throws DivideByZeroException.
			return this.X / font.Width;
		}

        public Int64 row(size font) {
			return this.Y / font.Height;
			
		}


        /// <summary>
        /// Rotates the point within the rectangle.
        /// </summary>
        /// <param name="within">The width and height of the space we are locating our point within.</param>
        /// <param name="by">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
        /// <returns>Returns a position object that's been rotated.</returns>
		public override position rotateInRectangle(size within, Rotated by) {
			// Applies one quarter turn per step, so a value of 3 turns the point three times
			// clockwise. The containing size is swapped after every step because each quarter turn
			// exchanges width and height. This instance is changed in place and returned, not
			// copied.
			foreach (int rotation in Enumerable.Range(0,(int)by)) {
				within = rotateOnce(within);
			}
			
			return this;
		}

        /// <summary>
        /// Rotates once.
        /// </summary>
        /// <param name="within">The width and height to rotate within.</param>
        /// <returns>The width and height after the rotation.</returns>
		private size rotateOnce(size within) {
			// Clockwise quarter turn within a box: the new X is the distance from the point to the
			// bottom edge, and the new Y is the old X. Example: in a 100x50 box, (10,20) becomes
			// (30,10) inside a 50x100 box.
			Int64 oldX = within.Height - this.Y;
			Int64 oldY = this.X;

			// Width and height trade places so that a second step measures against the box as it
			// now stands after the first turn.
			Int64 oldWidth = within.Height;
			Int64 oldHeight = within.Width;

			this.X = oldX;
			this.Y = oldY;
			within.Width = oldWidth;
			within.Height = oldHeight;

			return within;
		}

        /// <summary>
        /// Flips this instance.
        /// </summary>
        /// <param name="containedIn">The width and height to flip within.</param>
        /// <param name="direction">The direction of the flip.</param>
        /// <returns>The position after the flip.</returns>
		public IFlippable flip(size containedIn, PageFlip direction) {
			// Both flags may be set at once, and then both axes are mirrored. Mirroring uses the
			// container edge, so in a width of 100 an X of 30 becomes 70.
			if(direction.HasFlag(PageFlip.Horizontal)) {
				this.X = containedIn.Width - this.X;
			}

			if(direction.HasFlag(PageFlip.Vertical)) {
				this.Y = containedIn.Height - this.Y;
				
			}

			return this;
		}

        /// <summary>
        /// Returns the string representation of the position.
        /// </summary>
        /// <returns>A string representing the position.</returns>
		public override string ToString()
		{
			return "posn(x,y)=(" + X.ToString() + ", " + Y.ToString() + "); ";
		}
	}
}
