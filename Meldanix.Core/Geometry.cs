using System;
using System.Linq;
using Meldanix;

namespace Meldanix.Core
{
	public static class Geometry
	{
		private static Int64 scaleFromDatabaseToViewerCoordinates(Int64 inVal, double scale, double offset ) {
			// The offset is in database units and is taken off before scaling. Example: a value of
			// 150 with scale 2 and offset 50 gives 200. Convert.ToInt64 rounds a half to the
			// nearest even number.
			return Convert.ToInt64( (inVal * scale) - (offset * scale) );
		}

		private static Int64 scaleFromViewerToDatabaseCoordinates(Int64 inVal, double scale, double offset ) {
			// This is the reverse of the database-to-viewer mapping. Example: 200 with scale 2 and
			// offset 50 gives 150. A scale of zero gives infinity, and the conversion then throws
			// OverflowException.
			return Convert.ToInt64( (inVal / scale) + offset );
		}



        /// <summary>
        /// Take an arbitrary integer and returns a mod operator that always returns positive values
        /// </summary>
        /// <param name="inval">The inval.</param>
        /// <param name="mod">The mod.</param>
        /// <returns>A positive int64 value equivalent to the negative modded version</returns>
		private static Int64 toRange( Int64 inval, Int64 mod ) {
			// In C#, % keeps the sign of the dividend, so -30 % 360 is -30. Adding the mod and
			// taking the remainder again gives 330.
			Int64 intermediate = inval % mod;
			return (intermediate + mod) % mod;
		}


        /// <summary>
        /// Convert a rotation specified in degrees to the nearest int the page rotation can represent
        /// </summary>
        /// <param name="from">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
        /// <returns>The page rotation that deviates the minimum when subtracted from from</returns>
		public static PageRotation toPageRotation( Rotated from ) {
			switch( from ) {
				case Rotated.CW_90:
					return PageRotation.Display90;

				case Rotated.CW_180:
					return PageRotation.Display180;

				case Rotated.CW_270:
					return PageRotation.Display270;

				default:
					return PageRotation.Normal;

				}
		}

        /// <summary>
        /// Converts a page rotation to the rotated value
        /// </summary>
        /// <param name="from">A page rotation value.</param>
        /// <returns>A rotated value</returns>
        public static Rotated toRotated(this PageRotation from)
        {
            switch (from)
            {
                case PageRotation.Display90:
                    return Rotated.CW_90;

                case PageRotation.Display180:
                    return Rotated.CW_180;

                case PageRotation.Display270:
                    return Rotated.CW_270;

                default:
                    return Rotated.Normal;

            }
        }


        /// <summary>
        /// Builds a value of the Rotated class from a multiple of 90 degrees clockwise
        /// </summary>
        /// <param name="degrees">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
        /// <returns>The rotation</returns>
		public static Rotated fromDegrees( Int64 degrees) {
			// Degrees that are not a multiple of 90 are rounded down to the quarter below, so 100
			// becomes CW_90 and -90 becomes CW_270.
			return (Rotated)(toRange( degrees, 360 ) / 90);
		}

        /// <summary>
        /// Inverts the amount that a rotation represents
        /// </summary>
        /// <param name="what">The what.</param>
        /// <returns>A rotation that represents the difference between 360 degrees and the amount as specified by the parameter. For example, if 1 * 90 degrees were specified to the parameter, then output is 3 * 90 degrees, which is equivalent to -1 * 90 degrees.</returns>
		public static Rotated invert( Rotated what ) {
			// An input of 0 gives 4, not 0. Adding rotations with rotate reduces the result mod 4
			// afterwards.
			return (Rotated)(4 - (Int32)what);
		}

        /// <summary>
        /// Adds two rotations
        /// </summary>
        /// <param name="from">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
        /// <param name="by">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
        /// <returns>A rotation</returns>
		public static Rotated rotate(Rotated from, Rotated by) {
			// The sum is wrapped mod 4, so 3 plus 2 gives 2.
			return (Rotated)(((Int32)from + (Int32)by) % 4);
		}

        /// <summary>
        /// A geometric shape consisting of a point (top left in a top left bottom right, Top Left Bottom Right (TLBR) system), and a width and height to have z distance on x and y axis'
        /// </summary>
		public class PointSizeRect : Rotatable<PointSizeRect>, IFlippable
		{
            /// <summary>
            /// The position represented by the width and height in this object.
            /// </summary>
			public position point;

            /// <summary>
            /// The width and height represented by the position in this object.
            /// </summary>
			public size size;

            /// <summary>
            /// Initializes a new instance of the <see cref="PointSizeRect"/> class.
            /// </summary>
			public PointSizeRect() {}

            /// <summary>
            /// Initializes a new instance of the <see cref="PointSizeRect"/> class.
            /// </summary>
            /// <param name="p">The p.</param>
            /// <param name="s">The s.</param>
			public PointSizeRect( position p, size s ) {
				this.point = p;
				this.size = s;
			}

            /// <summary>
            /// Initializes a new instance of the <see cref="PointSizeRect"/> class.
            /// </summary>
            /// <param name="points">The points.</param>
			private PointSizeRect(FourPointRect points) : this (points._from, new size( points._opposite.X-points._from.X, points._opposite.Y-points._from.Y)) {}

			/// <summary>
            /// Initializes a new instance of the <see cref="PointSizeRect"/> class.
            /// </summary>
            /// <param name="note">The note.</param>
            public PointSizeRect( Note note ) : this(note.Position,note.Size) {



            }

            /// <summary>
            /// Rotates the notes within the specified rectangle.
            /// </summary>
            /// <param name="within">The width and height of the space we are locating our point within.</param>
            /// <param name="by">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
            /// <returns>The rotated note in a new PointSizeRect.</returns>
            public override PointSizeRect rotateInRectangle(size within, Rotated by)
            {
                // All four corners are rotated because after a turn the original top-left corner
                // is no longer the top-left one. This rotates the shared position objects in
                // place, so this.point is moved as well.
                return new PointSizeRect(new FourPointRect(this).rotateInRectangle(within,by)).normalize();
            }


            /// <summary>
            /// Flips this instance.
            /// </summary>
            /// <param name="containedIn">The width and height to flip within.</param>
            /// <param name="direction">The direction to flip.</param>
            /// <returns>The position after the flip.</returns>
            public IFlippable flip(size containedIn, PageFlip direction) {
				// A flip can move the corners past one another, so the size taken from the
				// opposite corner may become negative. Use normalize to restore a top-left origin.
				return new PointSizeRect( (FourPointRect)new FourPointRect( this).flip( containedIn, direction ) );
			}


            /// <summary>
            /// Scales the DB to viewer.
            /// </summary>
            /// <param name="props">The props.</param>
            /// <param name="activeXalreadyAdjusted">if set to <c>true</c> [active X already adjusted].</param>
            /// <returns></returns>
            public PointSizeRect scaleDbToViewer(TransformProperties props, bool activeXalreadyAdjusted = true)
            {
                Int64 scaledX = Geometry.scaleFromDatabaseToViewerCoordinates(this.point.X, props.XScale, props.XOffset);
                // When the Y value has not yet been made relative to the page, the first line of
                // the page is subtracted before scaling.
                Int64 scaledY = Geometry.scaleFromDatabaseToViewerCoordinates(this.point.Y - (activeXalreadyAdjusted ? 0 : props.FirstLineInPage), props.YScale, props.YOffset);

                // A negative Y at this stage means the note begins before this page. Wrapping it
                // with toRange puts it inside one page span: the larger of the page's line span
                // and the viewer page height.
                if (!activeXalreadyAdjusted && scaledY < 0)
                {
                    // pnote was on an earlier page, give it a large arbitrary +y so it's visible (but not obstructive!)
                    Int64 relativeToStart = (Int64)((props.LastLineInPage - props.FirstLineInPage) * props.YScale);
                    scaledY = Geometry.toRange(scaledY, Math.Max(relativeToStart, props.PageHeightInViewer));
                }

                // Sizes are lengths, so no offset is applied, only the scale.
                Int64 scaledW = Geometry.scaleFromDatabaseToViewerCoordinates(this.size.Width, props.XScale, 0);
                Int64 scaledH = Geometry.scaleFromDatabaseToViewerCoordinates(this.size.Height, props.YScale, 0);

                return new Geometry.PointSizeRect(new position(scaledX, scaledY),
                                                   new size(scaledW, scaledH));
            }

            /// <summary>
            /// Scales the viewer to database.
            /// </summary>
            /// <param name="props">The props.</param>
            /// <param name="activeXalreadyAdjusted">if set to <c>true</c> [active X already adjusted].</param>
            /// <returns>The PointSizeRect containing the scaled point and size.</returns>
            public PointSizeRect scaleViewerToDb(TransformProperties props, bool activeXalreadyAdjusted = true) {
				Int64 scaledX = Geometry.scaleFromViewerToDatabaseCoordinates( this.point.X, props.XScale, props.XOffset );
				// The first line of the page is added after scaling, which reverses the
				// subtraction made in scaleDbToViewer.
				Int64 scaledY = Geometry.scaleFromViewerToDatabaseCoordinates( this.point.Y, props.YScale, props.YOffset ) + (activeXalreadyAdjusted? 0:props.FirstLineInPage);

				Int64 scaledW = Geometry.scaleFromViewerToDatabaseCoordinates( this.size.Width, props.XScale, 0 );
				Int64 scaledH = Geometry.scaleFromViewerToDatabaseCoordinates( this.size.Height, props.YScale, 0 );

				return new PointSizeRect( new position(scaledX, scaledY),
									   new size(scaledW, scaledH) );

			}

            /// <summary>
            /// Normalizes the specified point size rectangle.
            /// </summary>
            /// <returns>This PointSizeRect normalized to the new min max X and Y points.</returns>
            public PointSizeRect normalize()
            {
                FourPointRect points = new FourPointRect(this);
                // Takes the minimum and maximum corners so the point is top-left and the size is
                // not negative, whatever the order of the corners.
                this.point = new position(points.Xs.Min(), points.Ys.Min());
                this.size = new size(points.Xs.Max() - points.Xs.Min(), points.Ys.Max() - points.Ys.Min());
                return this;
            }

            /// <summary>
            /// Moves the PointSizeRect.
            /// </summary>
            /// <param name="p">The point to move the PointSizeRect's point property to.</param>
            /// <param name="normalize">if set to <c>true</c> [normalize].</param>
            /// <returns></returns>
            public PointSizeRect movedTo(position p, bool normalize = true)
            {
                this.point = p;
                // After the move, normalize may replace point with a new top-left position object.
                if (normalize) {this.normalize();}
                return this;
            }

            /// <summary>
            /// Returns the string representation of the PointSizeRect.
            /// </summary>
            /// <returns>A string representing the PointSizeRect.</returns>
            public override string ToString()
            {
                return this.point.ToString() + this.size.ToString();
            }

		}

        /// <summary>
        /// Represents a rectangle based on the start point from the top left to the bottom right
        /// </summary>
		public class TopLeftBottomRightRect : Rotatable<TopLeftBottomRightRect> {
            /// <summary>
            /// The point representing the fist point in the top left.
            /// </summary>
			public position topLeft;

            /// <summary>
            /// The point representing the point from the supplied first point.
            /// </summary>
			public position bottomRight;

            /// <summary>
            /// Initializes a new instance of the <see cref="TopLeftBottomRightRect"/> class.
            /// </summary>
            /// <param name="tl">The top left point of this instance.</param>
            /// <param name="br">The bottom right point of this instance.</param>
			public TopLeftBottomRightRect(position tl, position br) {
				this.topLeft = tl;
				this.bottomRight = br;
			}

            /// <summary>
            /// Initializes a new instance of the <see cref="TopLeftBottomRightRect"/> class.
            /// </summary>
            /// <param name="from">The from.</param>
			public TopLeftBottomRightRect(FourPointRect from) :
				this( new position( from.Xs.Min(), from.Ys.Min() ), new position( from.Xs.Max(), from.Ys.Max() ) ) {}

            /// <summary>
            /// Initializes a new instance of the <see cref="TopLeftBottomRightRect"/> class.
            /// </summary>
			public TopLeftBottomRightRect() {}

            /// <summary>
            /// Rotates the notes within the specified rectangle.
            /// </summary>
            /// <param name="within">The width and height of the space we are locating our point within.</param>
            /// <param name="by">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
            /// <returns>The rotated note in a new TopLeftBottomRightRect.</returns>
            public override TopLeftBottomRightRect rotateInRectangle(size within, Rotated by)
            {
                // The result is built from the minimum and maximum of the rotated corners, so it
                // stays top-left to bottom-right.
                return new TopLeftBottomRightRect(new FourPointRect(this).rotateInRectangle(within,by));
            }
		}

        /// <summary>
        /// Represents the four corners of the shape as points
        /// </summary>
		public class FourPointRect : Rotatable<FourPointRect>, IFlippable {
			internal position _from;
			internal position _right;
			internal position _down;
			internal position _opposite;

            /// <summary>
            /// Initializes a new instance of the <see cref="FourPointRect"/> class.
            /// </summary>
            /// <param name="from">From.</param>
            /// <param name="right">The right.</param>
            /// <param name="down">The down.</param>
            /// <param name="opposite">The opposite.</param>
            private FourPointRect(position from, position right, position down, position opposite) {
				_from = from;
				_right = right;
				_down = down;
				_opposite = opposite;
			}

            /// <summary>
            /// Initializes a new instance of the <see cref="FourPointRect"/> class.
            /// </summary>
            /// <param name="from">The from.</param>
			public FourPointRect(PointSizeRect from) : this(from.point, from.point.right(from.size.Width), from.point.down(from.size.Height), from.point.plus(from.size)) {}

            /// <summary>
            /// Initializes a new instance of the <see cref="FourPointRect"/> class.
            /// </summary>
            /// <param name="from">The from.</param>
			public FourPointRect(TopLeftBottomRightRect from) :
				this(from.topLeft, 
					 new position( from.bottomRight.X, from.topLeft.Y ), 
					 new position( from.topLeft.X, from.bottomRight.Y ), 
					 from.bottomRight) {}

            /// <summary>
            /// Initializes a new instance of the <see cref="FourPointRect"/> class.
            /// </summary>
			public FourPointRect() {}

            /// <summary>
            /// Rotates the points within the supplied rectangle.
            /// </summary>
            /// <param name="within">The width and height of the space we are locating our point within.</param>
            /// <param name="by">A rotation specified in a multiple of 90 degrees clockwise where 1 represents 90 degrees.</param>
            /// <returns></returns>
            public override FourPointRect rotateInRectangle(size within, Rotated by)
            {
                // The positions array holds the corner objects themselves, so each rotation
                // changes the corners of this rectangle.
                EnumerableUtils.Action(positions, posn => posn.rotateInRectangle(within, by));
                return this;
            }

            /// <summary>
            /// Flips this instance.
            /// </summary>
            /// <param name="containedIn">The width and height to flip within.</param>
            /// <param name="direction">The direction to flip.</param>
            /// <returns>The position after the flip.</returns>
            public IFlippable flip(size containedIn, PageFlip direction)
            {
                EnumerableUtils.Action(positions, posn => posn.flip(containedIn, direction));
                return this;
            }

            /// <summary>
            /// Gets the positions in an array.
            /// </summary>
            /// <value>An array of points.</value>
            public position[] positions { get { return new position[] { _from, _right, _down, _opposite }; } }

            /// <summary>
            /// Gets the Ys from the positions.
            /// </summary>
            /// <value>An array of Y values.</value>
            public Int64[] Ys { get { return new Int64[] { _from.Y, _right.Y, _down.Y, _opposite.Y }; } }

            /// <summary>
            /// Gets the Xs from the postions.
            /// </summary>
            /// <value>An array of X values</value>
            public Int64[] Xs { get { return new Int64[] { _from.X, _right.X, _down.X, _opposite.X }; } }
		}
	}
}
