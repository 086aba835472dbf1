using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;

using Meldanix.Types;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
	/// <summary>
	/// This class handles all necessary logic for layout of transition connectors.  Given a connector, it will
	/// determine where the inputs and outputs should be placed on the shapes (queues), placement for bend points,
	/// and any necessary wrapping or how many bend points are required for the connector.
	/// </summary>
	internal static class ConnectorLayoutHandler
	{
		#region Private Constants
			
		/// <summary>
		/// Space to leave from shapes when wrapping is needed
		/// </summary>
		private const double WRAP_MARGIN = 15.0;

		/// <summary>
		/// Distance within which two shapes are considered to interfere with a bend placed between them
		/// </summary>
		private const double BendInterferenceValue = 30.0;

		#endregion Private Constants

		#region Internal Methods

		/// <summary>
		/// This method sets up the entry, exit points and bendpoints for a transition
		/// </summary>
		public static ConnectorLayoutData GetConnectorLayout(TransitionNode transition)
		{
			ConnectorSide sourceSide;
			PointD sourcePosition = GetSourcePosition(transition, out sourceSide);

			ConnectorSide targetSide;
			PointD targetPosition = GetTargetPosition(transition, out targetSide);

			int requiredSegments = GetRequiredSegments(transition, sourceSide, sourcePosition, targetSide,
				targetPosition);

			ConnectorLayoutData layoutData = new ConnectorLayoutData(transition);
			layoutData.SourceSide = sourceSide;
			layoutData.TargetSide = targetSide;
			layoutData.SourcePosition = sourcePosition;
			layoutData.TargetPosition = targetPosition;

			// Each path builder sets NumPoints and fills Points from index 0, so only the first
			// NumPoints entries of Points are meaningful afterward.
			switch (requiredSegments)
			{
				case 1:
					CreateOneSegmentConnectorPath(layoutData);
					break;
				case 2:
					CreateTwoSegmentConnectorPath(layoutData);
					break;
				case 3:
					CreateThreeSegmentConnectorPath(layoutData);
					break;
				case 4:
					CreateFourSegmentConnectorPath(layoutData);
					break;
				case 5:
					CreateFiveSegmentConnectorPath(layoutData);
					break;
				default:
					CreateOneSegmentConnectorPath(layoutData);
					break;
			}

			return layoutData;
		}

		#endregion Internal Methods

		#region Private Methods

		#region CreatePoints Methods

		/// <summary>
		/// Creates a path with one segment between source and target.  Source and target must be along
		/// the same direction (x or y) so that a straight line can be drawn.
		/// </summary>
		private static void CreateOneSegmentConnectorPath(ConnectorLayoutData data)
		{
			// Used when the points are aligned, and also as the fallback for any unexpected
			// segment count.
			data.NumPoints = 2;
			data.Points[0] = data.SourcePosition;
			data.Points[1] = data.TargetPosition;
		}

		/// <summary>
		/// Creates a path with two segments between source and target.  Need to add middle point to
		/// force connector to be visually unambiguous.
		/// </summary>
		private static void CreateTwoSegmentConnectorPath(ConnectorLayoutData data)
		{
			data.NumPoints = 3;

			// For perpendicular sides the corner takes X from the end leaving vertically and Y
			// from the end entering horizontally, giving a single right angle.
			if ((data.SourceSide == ConnectorSide.Top || data.SourceSide == ConnectorSide.Bottom) &&
				(data.TargetSide == ConnectorSide.Left || data.TargetSide == ConnectorSide.Right))
			{
				data.Points[0] = data.SourcePosition;
				data.Points[1] = new PointD(data.SourcePosition.X, data.TargetPosition.Y);
				data.Points[2] = data.TargetPosition;
			}
			else if ((data.SourceSide == ConnectorSide.Left || data.SourceSide == ConnectorSide.Right) &&
				(data.TargetSide == ConnectorSide.Top || data.TargetSide == ConnectorSide.Bottom))
			{
				data.Points[0] = data.SourcePosition;
				data.Points[1] = new PointD(data.TargetPosition.X, data.SourcePosition.Y);
				data.Points[2] = data.TargetPosition;
			}
			else
			{
				// Source and target are along the same direction, create a straight line between them
				data.NumPoints = 2;
				data.Points[0] = data.SourcePosition;
				data.Points[1] = data.TargetPosition;
			}
		}

		/// <summary>
		/// Creates a path with three segments between source and target.  Third segment is added so that
		/// the connector can wrap out away from shapes.  May create a path with only two segments for 
		/// special cases 0 where the middle segment can safely overlap the end segments without creating
		/// an ambiguous path.
		/// </summary>
		private static void CreateThreeSegmentConnectorPath(ConnectorLayoutData data)
		{
			ConnectorBendData bend1 = new ConnectorBendData();

			// Calculate "bend1" position
			if (data.TargetSide == data.SourceSide)
			{
				// Bend1 is placed outside of position
				switch (data.SourceSide)
				{
					case ConnectorSide.Left:
						double x = Math.Min(data.SourcePosition.X, data.TargetPosition.X) - WRAP_MARGIN;
						bend1.X = x;
						// Bend1 sits beyond the farther of the two points by WRAP_MARGIN, halfway
						// between them along the side; e.g. Left with source X 100 and target X 80
						// gives bend X 65.
						bend1.Y = data.SourcePosition.Y + (data.TargetPosition.Y - data.SourcePosition.Y) / 2.0;
						bend1.Horizontal = false;
						break;
					case ConnectorSide.Top:
						double y = Math.Min(data.SourcePosition.Y, data.TargetPosition.Y) - WRAP_MARGIN;
						bend1.X = data.SourcePosition.X + (data.TargetPosition.X -
							data.SourcePosition.X) / 2.0;
						bend1.Y = y;
						bend1.Horizontal = true;
						break;
					case ConnectorSide.Right:
						double rightX = Math.Max(data.SourcePosition.X,
							data.TargetPosition.X) + WRAP_MARGIN;
						bend1.X = rightX;
						bend1.Y = data.SourcePosition.Y + (data.TargetPosition.Y -
							data.SourcePosition.Y) / 2.0;
						bend1.Horizontal = false;
						break;
					case ConnectorSide.Bottom:
						double bottomY = Math.Max(data.SourcePosition.Y,
							data.TargetPosition.Y) + WRAP_MARGIN;
						bend1.X = data.SourcePosition.X + (data.TargetPosition.X -
							data.SourcePosition.X) / 2.0;
						bend1.Y = bottomY;
						bend1.Horizontal = true;
						break;

					default:
						break;
				}
			}
			else
			{
				// Bend1 is placed in the center of the two:  Midway between with this side first, then 
				// the target side
				if (data.TargetSide == ConnectorSide.Left || data.TargetSide == ConnectorSide.Right)
				{
					// Source is up or down
					bend1.X = data.SourcePosition.X + (data.TargetPosition.X -
						data.SourcePosition.X) / 2.0;
					bend1.Y = data.SourcePosition.Y + (data.TargetPosition.Y -
						data.SourcePosition.Y) / 2.0;
				}
				else
				{
					// Source is left or right
					bend1.Horizontal = true;
					bend1.X = data.SourcePosition.X + (data.TargetPosition.X -
						data.SourcePosition.X) / 2.0;
					bend1.Y = data.SourcePosition.Y + (data.TargetPosition.Y -
						data.SourcePosition.Y) / 2.0;
				}
			}

			// The user's stored offset is applied along the axis the bend segment can move without
			// breaking right angles: vertical shift for a horizontal segment, horizontal shift for
			// a vertical one.
			if (bend1.Horizontal)
			{
				bend1.Y += data.Transition.BendOffset1;
			}
			else
			{
				bend1.X += data.Transition.BendOffset1;
			}

			data.NumPoints = 4;
			data.Points[0] = data.SourcePosition;

			// A target entered from Left or Right gives a horizontal-vertical-horizontal route
			// through bend1.X; otherwise the route is vertical-horizontal-vertical through
			// bend1.Y.
			if (data.TargetSide == ConnectorSide.Left || data.TargetSide == ConnectorSide.Right)
			{
				data.Points[1] = new PointD(bend1.X, data.SourcePosition.Y);
				data.Points[2] = new PointD(bend1.X, data.TargetPosition.Y);
			}
			else
			{
				data.Points[1] = new PointD(data.SourcePosition.X, bend1.Y);
				data.Points[2] = new PointD(data.TargetPosition.X, bend1.Y);
			}

			data.Points[3] = data.TargetPosition;
		}

		/// <summary>
		/// Creates a path with four segments between source and target.  Two of the segments are added
		/// to wrap around the shapes in order to keep the path from going through shapes.  Placement is
		/// determined based on wrapping around shapes first, and then mid-way between the two bend points.
		/// </summary>
		private static void CreateFourSegmentConnectorPath(ConnectorLayoutData data)
		{
			ConnectorBendData bend1 = new ConnectorBendData();
			ConnectorBendData bend2 = new ConnectorBendData();

			RectD fromRect = RectD.FromQueue(data.Transition.FromQueue);
			RectD toRect = RectD.FromQueue(data.Transition.ToQueue);

			bool wrapAroundSource = SourceWrapNeeded(data.SourceSide, data.SourcePosition, data.TargetSide,
				data.TargetPosition);

			bool wrapAroundTarget = TargetWrapNeeded(data.Transition, data.SourceSide, data.SourcePosition,
				data.TargetSide, data.TargetPosition);

			// Calculate the first bend
			switch (data.SourceSide)
			{
				case ConnectorSide.Left:
					bend1.Horizontal = false;
					// When the target box reaches past the margin on the source's left, the bend
					// either clears the target's left edge too (if the target itself needs a wrap)
					// or stays just WRAP_MARGIN off the source.
					if (toRect.Right > data.SourcePosition.X - WRAP_MARGIN)
					{
						if (wrapAroundTarget)
						{
							bend1.X = Math.Min(data.SourcePosition.X, toRect.Left) - WRAP_MARGIN;
						}
						else
						{
							bend1.X = data.SourcePosition.X - WRAP_MARGIN;
						}
					}
					else
					{
						// With the target fully to the left, the bend goes halfway across the gap
						// toward the target's right edge, but never closer than WRAP_MARGIN to the
						// source; e.g. source X 200 and target right edge 100 gives min(185, 150)
						// = 150.
						bend1.X = Math.Min(data.SourcePosition.X - WRAP_MARGIN,
							toRect.Right + Math.Abs(toRect.Right - data.SourcePosition.X) / 2.0);
					}

					bend1.Y = data.SourcePosition.Y;
					break;

				case ConnectorSide.Top:
					bend1.Horizontal = true;

					bend1.X = data.SourcePosition.X;

					if (toRect.Bottom > data.SourcePosition.Y - WRAP_MARGIN)
					{
						if (wrapAroundTarget)
						{
							bend1.Y = Math.Min(data.SourcePosition.Y, toRect.Top) - WRAP_MARGIN;
						}
						else
						{
							bend1.Y = data.SourcePosition.Y - WRAP_MARGIN;
						}
					}
					else
					{
						bend1.Y = Math.Min(data.SourcePosition.Y - WRAP_MARGIN,
							toRect.Bottom + Math.Abs(toRect.Bottom - data.SourcePosition.Y) / 2.0);
					}
					break;

				case ConnectorSide.Right:
					bend1.Horizontal = false;

					if (toRect.Left < data.SourcePosition.X + WRAP_MARGIN)
					{
						if (wrapAroundTarget)
						{
							bend1.X = Math.Max(data.SourcePosition.X, toRect.Right) + WRAP_MARGIN;
						}
						else
						{
							bend1.X = data.SourcePosition.X + WRAP_MARGIN;
						}
					}
					else
					{
						bend1.X = Math.Max(data.SourcePosition.X + WRAP_MARGIN,
							toRect.Left - Math.Abs(toRect.Left - data.SourcePosition.X) / 2.0);
					}

					bend1.Y = data.SourcePosition.Y;
					break;

				case ConnectorSide.Bottom:
					bend1.Horizontal = true;
					bend1.X = data.SourcePosition.X;

					if (toRect.Top < data.SourcePosition.Y + WRAP_MARGIN)
					{
						if (wrapAroundTarget)
						{
							bend1.Y = Math.Max(data.SourcePosition.Y, toRect.Bottom) + WRAP_MARGIN;
						}
						else
						{
							bend1.Y = data.SourcePosition.Y + WRAP_MARGIN;
						}
					}
					else
					{
						bend1.Y = Math.Max(data.SourcePosition.Y - WRAP_MARGIN,
							toRect.Top - Math.Abs(toRect.Top - data.SourcePosition.Y) / 2.0);
					}
					break;

				default:
					break;
			}

			// Calculate the second bend
			switch (data.TargetSide)
			{
				case ConnectorSide.Left:
					bend2.Horizontal = false;

					if (fromRect.Right > data.TargetPosition.X - WRAP_MARGIN)
					{
						if (wrapAroundSource)
						{
							bend2.X = Math.Min(data.TargetPosition.X, fromRect.Left) - WRAP_MARGIN;
						}
						else
						{
							bend2.X = data.TargetPosition.X - WRAP_MARGIN;
						}
					}
					else
					{
						bend2.X = Math.Min(data.TargetPosition.X - WRAP_MARGIN,
							fromRect.Right + Math.Abs(data.TargetPosition.X - fromRect.Right) / 2.0);
					}

					// Bend2's Y is the midpoint between the target and bend1, so the horizontal
					// run sits halfway between the two exit levels.
					bend2.Y = data.TargetPosition.Y + (bend1.Y - data.TargetPosition.Y) / 2.0;
					break;

				case ConnectorSide.Top:
					bend2.Horizontal = true;

					bend2.X = data.TargetPosition.X + (bend1.X - data.TargetPosition.X) / 2.0;

					if (fromRect.Bottom > data.TargetPosition.Y - WRAP_MARGIN)
					{
						if (wrapAroundSource)
						{
							bend2.Y = Math.Min(data.TargetPosition.Y, fromRect.Top) - WRAP_MARGIN;
						}
						else
						{
							bend2.Y = data.TargetPosition.Y - WRAP_MARGIN;
						}
					}
					else
					{
						bend2.Y = Math.Min(data.TargetPosition.Y - WRAP_MARGIN,
							fromRect.Bottom + Math.Abs(data.TargetPosition.Y - fromRect.Bottom) / 2.0);
					}
					break;

				case ConnectorSide.Right:
					bend2.Horizontal = false;
					if (fromRect.Left < data.TargetPosition.X + WRAP_MARGIN)
					{
						if (wrapAroundSource)
						{
							bend2.X = Math.Max(data.TargetPosition.X, fromRect.Right) + WRAP_MARGIN;
						}
						else
						{
							bend2.X = data.TargetPosition.X + WRAP_MARGIN;
						}
					}
					else
					{
						bend2.X = Math.Max(data.TargetPosition.X + WRAP_MARGIN,
							fromRect.Left - Math.Abs(data.TargetPosition.X - fromRect.Left) / 2.0);
					}

					bend2.Y = data.TargetPosition.Y + (bend1.Y - data.TargetPosition.Y) / 2.0;
					break;

				case ConnectorSide.Bottom:
					bend2.Horizontal = true;

					bend2.X = data.TargetPosition.X +
					(bend1.X - data.TargetPosition.X) / 2.0;

					if (fromRect.Top < data.TargetPosition.Y + WRAP_MARGIN)
					{
						if (wrapAroundSource)
						{
							bend2.Y = Math.Max(data.TargetPosition.Y, fromRect.Bottom) + WRAP_MARGIN;
						}
						else
						{
							bend2.Y = data.TargetPosition.Y + WRAP_MARGIN;
						}
					}
					else
					{
						bend2.Y = Math.Max(data.TargetPosition.Y + WRAP_MARGIN,
							fromRect.Top - Math.Abs(data.TargetPosition.Y - fromRect.Top) / 2.0);
					}
					break;

				default:
					break;
			}

			// Offsets are added only after both bends are placed, because bend2 above is computed
			// from bend1's unshifted position.
			if (bend1.Horizontal)
			{
				bend1.Y += data.Transition.BendOffset1;
			}
			else
			{
				bend1.X += data.Transition.BendOffset1;
			}

			if (bend2.Horizontal)
			{
				bend2.Y += data.Transition.BendOffset2;
			}
			else
			{
				bend2.X += data.Transition.BendOffset2;
			}

			data.NumPoints = 5;
			data.Points[0] = data.SourcePosition;

			// Points alternate horizontal and vertical runs, so each new point copies one
			// coordinate from the one before; that keeps every segment axis-aligned.
			if (data.SourceSide == ConnectorSide.Left || data.SourceSide == ConnectorSide.Right)
			{
				// Next point is vertically aligned with the source
				data.Points[1] = new PointD(bend1.X, data.SourcePosition.Y);

				// Next two points are bend points, the second is horizontally aligned with target
				data.Points[2] = new PointD(bend1.X, bend2.Y);
				data.Points[3] = new PointD(data.TargetPosition.X, bend2.Y);
			}
			else // ConnectorSide.Top || ConnectorSide.Bottom
			{
				// Next point is horizontally aligned with the source
				data.Points[1] = new PointD(data.SourcePosition.X, bend1.Y);

				// Next two points are bend points, the second is vertically aligned with target
				data.Points[2] = new PointD(bend2.X, bend1.Y);
				data.Points[3] = new PointD(bend2.X, data.TargetPosition.Y);
			}

			// Last point is the target
			data.Points[4] = data.TargetPosition;
		}

		/// <summary>
		/// Creates a path with five segments between source and target.
		/// </summary>
		private static void CreateFiveSegmentConnectorPath(ConnectorLayoutData data)
		{
			RectD fromRect = RectD.FromQueue(data.Transition.FromQueue);
			RectD toRect = RectD.FromQueue(data.Transition.ToQueue);

			ConnectorBendData bend1 = new ConnectorBendData();
			ConnectorBendData bend2 = new ConnectorBendData();
			ConnectorBendData bend3 = new ConnectorBendData();
			// Starts as Between and is upgraded below to OutsideTarget, OutsideSource or
			// OutsideAll, which decides where the middle segment (bend2) runs.
			ConnectorBendLocations bendLocation = ConnectorBendLocations.Between;

			// Figure out routing of the intermediate point between source and target
			switch (data.SourceSide)
			{
				case ConnectorSide.Left:
					bend1.Horizontal = false;
					// The target faces the same way and lies further out, with the source point
					// level with the target box (or within WRAP_MARGIN below it), so going around
					// outside would cross the target; the bend instead goes halfway to the
					// target's near edge.
					if (data.TargetSide == ConnectorSide.Left && data.TargetPosition.X < data.SourcePosition.X &&
					 	data.SourcePosition.Y >= toRect.Top && data.SourcePosition.Y <= toRect.Bottom + WRAP_MARGIN)
					{
						bend1.X = data.SourcePosition.X + (toRect.Right - data.SourcePosition.X) / 2.0;
						bend1.Y = data.SourcePosition.Y;
						bendLocation = ConnectorBendLocations.OutsideTarget;
					}
					else
					{
						bend1.X = Math.Min(data.SourcePosition.X, data.TargetPosition.X) - WRAP_MARGIN;
						bend1.Y = data.SourcePosition.Y;
					}
					break;

				case ConnectorSide.Top:
					bend1.Horizontal = true;
					if (data.TargetSide == ConnectorSide.Top && data.TargetPosition.Y < data.SourcePosition.Y &&
						data.SourcePosition.X >= toRect.Left && data.SourcePosition.X <= toRect.Right + WRAP_MARGIN)
					{
						bend1.X = data.SourcePosition.X;
						bend1.Y = data.SourcePosition.Y + (toRect.Bottom - data.SourcePosition.Y) / 2.0;
						bendLocation = ConnectorBendLocations.OutsideTarget;
					}
					else
					{
						bend1.X = data.SourcePosition.X;
						bend1.Y = Math.Min(data.SourcePosition.Y, data.TargetPosition.Y) - WRAP_MARGIN;
					}
					break;

				case ConnectorSide.Right:
					bend1.Horizontal = false;
					if (data.TargetSide == ConnectorSide.Right && data.TargetPosition.X > data.SourcePosition.X &&
						data.SourcePosition.Y >= toRect.Top && data.SourcePosition.Y <= toRect.Bottom + WRAP_MARGIN)
					{
						bend1.X = data.SourcePosition.X + (toRect.Left - data.SourcePosition.X) / 2.0;
						bend1.Y = data.SourcePosition.Y;
						bendLocation = ConnectorBendLocations.OutsideTarget;
					}
					else
					{
						bend1.X = Math.Max(data.SourcePosition.X, data.TargetPosition.X) + WRAP_MARGIN;
						bend1.Y = data.SourcePosition.Y;
					}
					break;

				case ConnectorSide.Bottom:
					bend1.Horizontal = true;
					if (data.TargetSide == ConnectorSide.Bottom && data.TargetPosition.Y > data.SourcePosition.Y &&
						data.SourcePosition.X >= toRect.Left && data.SourcePosition.X <= toRect.Right + WRAP_MARGIN)
					{
						bend1.X = data.SourcePosition.X;
						bend1.Y = data.SourcePosition.Y + (toRect.Top - data.SourcePosition.Y) / 2.0;
						bendLocation = ConnectorBendLocations.OutsideTarget;
					}
					else
					{
						bend1.X = data.SourcePosition.X;
						bend1.Y = Math.Max(data.SourcePosition.Y, data.TargetPosition.Y) + WRAP_MARGIN;
					}
					break;

				default:
					break;
			}

			// Calculate third bend point
			if (bendLocation != ConnectorBendLocations.OutsideTarget &&
				data.SourceSide == data.TargetSide)
			{
				// Placing bend near the target, on the opposite side of source, to minimize crossing over
				// source shape
				switch (data.TargetSide)
				{
					case ConnectorSide.Left:
						bend3.X = fromRect.Right + (data.TargetPosition.X - fromRect.Right) / 2.0;
						bend3.Y = data.SourcePosition.Y;
						break;

					case ConnectorSide.Top:
						bend3.X = data.SourcePosition.X;
						bend3.Y = fromRect.Bottom + (data.TargetPosition.Y - fromRect.Bottom) / 2.0;
						break;

					case ConnectorSide.Right:
						bend3.X = fromRect.Left + (data.TargetPosition.X - fromRect.Left) / 2.0;
						bend3.Y = data.SourcePosition.Y;
						break;

					case ConnectorSide.Bottom:
						bend3.X = data.SourcePosition.X;
						bend3.Y = fromRect.Top + (data.TargetPosition.Y -
							fromRect.Top) / 2.0;
						break;

					default:
						break;
				}

				bendLocation = ConnectorBendLocations.OutsideSource;
			}
			else
			{
				// Place bend three outside the source and target to prevent enclosure get shapes
				switch (data.TargetSide)
				{
					case ConnectorSide.Left:
						bend3.X = Math.Min(data.TargetPosition.X, data.SourcePosition.X) - WRAP_MARGIN;
						bend3.Y = data.TargetPosition.Y;
						bend3.Horizontal = false;
						// The four checks test whether the two boxes overlap vertically or lie
						// within BendInterferenceValue of each other; e.g. source spanning Y 0–50
						// and target top at Y 70 counts, since 70 − 30 ≤ 50. Then the middle
						// segment must run outside both boxes.
						if (bendLocation != ConnectorBendLocations.OutsideTarget &&
							((toRect.Top >= fromRect.Top &&
							toRect.Top - BendInterferenceValue <= fromRect.Bottom) ||
							(toRect.Bottom + BendInterferenceValue >= fromRect.Top &&
							toRect.Bottom <= fromRect.Bottom) ||
							(fromRect.Top >= toRect.Top &&
							fromRect.Top - BendInterferenceValue <= toRect.Bottom) ||
							(fromRect.Bottom + BendInterferenceValue >= toRect.Top &&
							fromRect.Bottom <= toRect.Bottom)))
						{
							bendLocation = ConnectorBendLocations.OutsideAll;
						}
						break;

					case ConnectorSide.Top:
						bend3.X = data.TargetPosition.X;
						bend3.Y = Math.Min(data.TargetPosition.Y, 
							data.SourcePosition.Y) - WRAP_MARGIN;
						bend3.Horizontal = true;
						if (bendLocation != ConnectorBendLocations.OutsideTarget &&
						 	((toRect.Left >= fromRect.Left &&
							toRect.Left - BendInterferenceValue <= fromRect.Right) ||
							(toRect.Right + BendInterferenceValue >= fromRect.Left &&
							toRect.Right <= fromRect.Right) ||
							(fromRect.Left >= toRect.Left &&
							fromRect.Left - BendInterferenceValue <= toRect.Right) ||
							(fromRect.Right + BendInterferenceValue >= toRect.Left &&
							fromRect.Right <= toRect.Right)))
						{
							bendLocation = ConnectorBendLocations.OutsideAll;
						}
						break;

					case ConnectorSide.Right:
						bend3.X = Math.Max(data.TargetPosition.X,
							data.SourcePosition.X) + WRAP_MARGIN;
						bend3.Y = data.TargetPosition.Y;
						bend3.Horizontal = false;
						if (bendLocation != ConnectorBendLocations.OutsideTarget &&
							((toRect.Top >= fromRect.Top &&
							toRect.Top - BendInterferenceValue <= fromRect.Bottom) ||
							(toRect.Bottom + BendInterferenceValue >= fromRect.Top &&
							toRect.Bottom <= fromRect.Bottom) ||
							(fromRect.Top >= toRect.Top &&
							fromRect.Top - BendInterferenceValue <= toRect.Bottom) ||
							(fromRect.Bottom + BendInterferenceValue >= toRect.Top &&
							fromRect.Bottom <= toRect.Bottom)))
						{
							bendLocation = ConnectorBendLocations.OutsideAll;
						}
						break;

					case ConnectorSide.Bottom:
					// Any side not matched above, including Automatic or Unknown, is handled as
					// Bottom.
					default:
						bend3.X = data.TargetPosition.X;
						bend3.Y = Math.Max(data.TargetPosition.Y,
							data.SourcePosition.Y) + WRAP_MARGIN;
						bend3.Horizontal = true;
						if (bendLocation != ConnectorBendLocations.OutsideTarget &&
						 	((toRect.Left >= fromRect.Left &&
							toRect.Left - BendInterferenceValue <= fromRect.Right) ||
							(toRect.Right + BendInterferenceValue >= fromRect.Left &&
							toRect.Right <= fromRect.Right) ||
							(fromRect.Left >= toRect.Left &&
							fromRect.Left - BendInterferenceValue <= toRect.Right) ||
							(fromRect.Right + BendInterferenceValue >= toRect.Left &&
							fromRect.Right <= toRect.Right)))
						{
							bendLocation = ConnectorBendLocations.OutsideAll;
						}
						break;
				}
			}

			// Calculate the second bend point.
			switch (bendLocation)
			{
				// Between places the middle segment halfway between the two boxes, using their far
				// edges when a wrap is needed so the run clears both shapes rather than sitting at
				// the attachment points.
				case ConnectorBendLocations.Between:
					// If bend is between source and target, attempt to place close to the middle
					double sourceWrapX = data.SourcePosition.X;
					double sourceWrapY = data.SourcePosition.Y;
					if (SourceWrapNeeded(data.SourceSide, data.SourcePosition, data.TargetSide,
					 	data.TargetPosition))
					{
						switch (data.SourceSide)
						{
							case ConnectorSide.Left:
								sourceWrapX = fromRect.Right;
								break;

							case ConnectorSide.Top:
								sourceWrapY = fromRect.Bottom;
								break;

							case ConnectorSide.Right:
								sourceWrapX = fromRect.Left;
								break;

							case ConnectorSide.Bottom:
								sourceWrapY = fromRect.Top;
								break;

							default:
								break;
						}
					}

					double targetWrapX = data.TargetPosition.X;
					double targetWrapY = data.TargetPosition.Y;
					if (TargetWrapNeeded(data.Transition, data.SourceSide, data.SourcePosition, data.TargetSide,
						data.TargetPosition))
					{
						switch (data.TargetSide)
						{
							case ConnectorSide.Left:
								targetWrapX = toRect.Right;
								break;

							case ConnectorSide.Top:
								targetWrapY = toRect.Bottom;
								break;

							case ConnectorSide.Right:
								targetWrapX = toRect.Left;
								break;

							case ConnectorSide.Bottom:
								targetWrapY = toRect.Top;
								break;

							default:
								break;
						}
					}

					if (data.TargetSide == ConnectorSide.Top || data.TargetSide == ConnectorSide.Bottom)
					{
						bend2.X = sourceWrapX + (targetWrapX - sourceWrapX) / 2.0;
						bend2.Y = bend1.Y + (bend3.Y - bend1.Y) / 2.0;
						bend2.Horizontal = false;
					}
					else
					{
						bend2.X = bend1.X + (bend3.X - bend1.X) / 2.0;
						bend2.Y = sourceWrapY + (targetWrapY - sourceWrapY) / 2.0;
						bend2.Horizontal = true;
					}
					break;

				case ConnectorBendLocations.OutsideSource:
					// Place bend2 midway between bend1 and bend3 on a line along the side of the source
					// shape.
					if (data.TargetSide == ConnectorSide.Top || data.TargetSide == ConnectorSide.Bottom)
					{
						bend2.X = fromRect.Right + WRAP_MARGIN;
						bend2.Y = bend1.Y + (bend3.Y - bend1.Y) / 2.0;
						bend2.Horizontal = false;
					}
					else
					{
						bend2.X = bend1.X + (bend3.X - bend1.X) / 2.0;
						bend2.Y = fromRect.Bottom + WRAP_MARGIN;
						bend2.Horizontal = true;
					}
					break;

				case ConnectorBendLocations.OutsideTarget:
					// Place bend2 midway between bend1 and bend3 on a line along the side of the target
					// shape.
					if (data.TargetSide == ConnectorSide.Top || data.TargetSide == ConnectorSide.Bottom)
					{
						bend2.X = toRect.Left - WRAP_MARGIN;
						bend2.Y = bend1.Y + (bend3.Y - bend1.Y) / 2.0;
						bend2.Horizontal = false;
					}
					else
					{
						bend2.X = bend1.X + (bend3.X - bend1.X) / 2.0;
						bend2.Y = toRect.Top - WRAP_MARGIN;
						bend2.Horizontal = true;
					}
					break;

				case ConnectorBendLocations.OutsideAll:
					// Place bend2 midway between bend1 and bend3 on a line outside both the source and the
					// target
					if (data.TargetSide == ConnectorSide.Top || data.TargetSide == ConnectorSide.Bottom)
					{
						bend2.X = Math.Max(fromRect.Right, toRect.Right) + WRAP_MARGIN;
						bend2.Y = bend1.Y + (bend3.Y - bend1.Y) / 2.0;
						bend2.Horizontal = false;
					}
					else
					{
						// Unlike the other cases Horizontal is not set here, so it keeps its
						// default false and BendOffset2 shifts X rather than Y.
						bend2.X = bend1.X + (bend3.X - bend1.X) / 2.0;
						bend2.Y = Math.Min(fromRect.Top, toRect.Top) - WRAP_MARGIN;
					}
					break;

				default:
					break;
			}


			// All three offsets are applied after placement, because bend2 is computed from the
			// unshifted bend1 and bend3.
			if (bend1.Horizontal)
			{
				bend1.Y += data.Transition.BendOffset1;
			}
			else
			{
				bend1.X += data.Transition.BendOffset1;
			}

			if (bend2.Horizontal)
			{
				bend2.Y += data.Transition.BendOffset2;
			}
			else
			{
				bend2.X += data.Transition.BendOffset2;
			}

			if (bend3.Horizontal)
			{
				bend3.Y += data.Transition.BendOffset3;
			}
			else
			{
				bend3.X += data.Transition.BendOffset3;
			}

			// Six points give five segments; Points must hold at least six entries.
			data.NumPoints = 6;
			data.Points[0] = data.SourcePosition;

			if (data.SourceSide == ConnectorSide.Left || data.SourceSide == ConnectorSide.Right)
			{
				// Next point is vertically aligned with source and bend1
				data.Points[1] = new PointD(bend1.X, data.SourcePosition.Y);

				// Next two points are bend points, the second is horizontally aligned with target
				data.Points[2] = new PointD(bend1.X, bend2.Y);
				data.Points[3] = new PointD(bend3.X, bend2.Y);
				data.Points[4] = new PointD(bend3.X, data.TargetPosition.Y);
			}
			else // ConnectorSide.Top || ConnectorSide.Bottom
			{
				// Next point is horizontally aligned with source and bend1
				data.Points[1] = new PointD(data.SourcePosition.X, bend1.Y);

				// Next two points are bend points, the second is vertically aligned with target
				data.Points[2] = new PointD(bend2.X, bend1.Y);
				data.Points[3] = new PointD(bend2.X, bend3.Y);
				data.Points[4] = new PointD(data.TargetPosition.X, bend3.Y);
			}

			// Last point is the target
			data.Points[5] = data.TargetPosition;
		}

		#endregion

		#region Calculation Methods

		/// <summary>
		/// Gets the position on the shape for a source connector.  If side has a value of
		/// Automatic, then the correct side will be calculate once it has been determined
		/// which shape has a direct connection to the other.  If automatic, the correct
		/// side is also set.
		/// </summary>
		private static PointD GetSourcePosition(TransitionNode transition, out ConnectorSide side)
		{
			// Automatic is resolved from the box positions each time a layout is computed; the
			// stored side on the transition is not changed.
			if (transition.SourceSide == ConnectorSide.Automatic)
			{
				// Figure out correct side
				side = CalculateSourceConnectorSide(transition);
			}
			else
			{
				side = transition.SourceSide;
			}

			return GetEntryExitPosition(transition.FromQueue, side);
		}

		/// <summary>
		/// Gets the position on the shape for a target connector.  If side has a value of
		/// Automatic, then the correct side will be calculate once it has been determined
		/// which shape has a direct connection to the other.  If automatic, the correct
		/// side is also set.
		/// </summary>
		private static PointD GetTargetPosition(TransitionNode transition, out ConnectorSide side)
		{
			if (transition.TargetSide == ConnectorSide.Automatic)
			{
				// Figure out correct side
				side = CalculateTargetConnectorSide(transition);
			}
			else
			{
				side = transition.TargetSide;
			}

			return GetEntryExitPosition(transition.ToQueue, side);
		}

		/// <summary>
		/// Determines the desired side of the source shape the connector should leave from.
		/// </summary>
		private static ConnectorSide CalculateSourceConnectorSide(TransitionNode transition)
		{
			ConnectorSide[] allowedSideList = new ConnectorSide[] {
				ConnectorSide.Left,
				ConnectorSide.Top,
				ConnectorSide.Right,
				ConnectorSide.Bottom
			};

			return CalculateConnectorSide(transition.FromQueue, transition.ToQueue, allowedSideList);
		}

		/// <summary>
		/// Determines the desired side of the target shape the connector should leave from.
		/// </summary>
		private static ConnectorSide CalculateTargetConnectorSide(TransitionNode transition)
		{
			ConnectorSide[] allowedSideList = new ConnectorSide[] {
				ConnectorSide.Left,
				ConnectorSide.Top,
				ConnectorSide.Right,
				ConnectorSide.Bottom
			};

			return CalculateConnectorSide(transition.ToQueue, transition.FromQueue, allowedSideList);
		}

		/// <summary>
		/// Determines which side a queue should have a connector.  This keeps the number of bendpoints
		/// minimal in most cases from the logic created in the original calculation.
		/// </summary>
		private static ConnectorSide CalculateConnectorSide(QueueNode source, QueueNode target,
			ConnectorSide[] allowedSideList)
		{
			ConnectorSide sourceSide = ConnectorSide.Unknown;

			RectD sourceRect = RectD.FromQueue(source);
			RectD targetRect = RectD.FromQueue(target);

			PointD sourceCenter = new PointD((sourceRect.X + sourceRect.Width / 2.0),
				(sourceRect.Y + sourceRect.Height / 2.0));
			PointD targetCenter = new PointD((targetRect.X + targetRect.Width / 2.0),
				(targetRect.Y + targetRect.Height / 2.0));

			// A tie between horizontal and vertical distance counts as vertical, so boxes placed
			// exactly diagonally connect by Top or Bottom.
			bool isHorizontal =
				Math.Abs(sourceCenter.X - targetCenter.X) > Math.Abs(sourceCenter.Y - targetCenter.Y);

			if (isHorizontal)
			{
				if (allowedSideList.Contains(ConnectorSide.Left) || allowedSideList.Contains(ConnectorSide.Right))
				{
					// Compares the rectangles' left edges rather than their centers, so boxes of
					// different widths may pick a side that differs from the center test above.
					if (sourceRect.X > targetRect.X)
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Left) ?
							ConnectorSide.Left : ConnectorSide.Right;
					}
					else
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Right) ?
							ConnectorSide.Right : ConnectorSide.Left;
					}
				}
				else if (allowedSideList.Contains(ConnectorSide.Top) || allowedSideList.Contains(ConnectorSide.Bottom))
				{
					if (sourceRect.Y > targetRect.Y)
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Top) ?
							ConnectorSide.Top : ConnectorSide.Bottom;
					}
					else
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Bottom) ?
							ConnectorSide.Bottom : ConnectorSide.Top;
					}
				}
			}
			else
			{
				if (allowedSideList.Contains(ConnectorSide.Top) || allowedSideList.Contains(ConnectorSide.Bottom))
				{
					if (sourceRect.Y > targetRect.Y)
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Top) ?
							ConnectorSide.Top : ConnectorSide.Bottom;
					}
					else
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Bottom) ?
							ConnectorSide.Bottom : ConnectorSide.Top;
					}
				}
				else if (allowedSideList.Contains(ConnectorSide.Left) || allowedSideList.Contains(ConnectorSide.Right))
				{
					if (sourceRect.X > targetRect.X)
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Left) ?
							ConnectorSide.Left : ConnectorSide.Right;
					}
					else
					{
						sourceSide = allowedSideList.Contains(ConnectorSide.Right) ?
							ConnectorSide.Right : ConnectorSide.Left;
					}
				}
			}

			// Verify that we found a side, if not use first allowed side
			if (!allowedSideList.Contains(sourceSide))
			{
				if (allowedSideList.Length > 0)
				{
					sourceSide = allowedSideList[0];
				}
			}

			return sourceSide;
		}

		/// <summary>
		/// Determines the point where a non-Automatic side of a shape would be valid for an entry or exit connector.
		/// </summary>
		private static PointD GetEntryExitPosition(QueueNode queue, ConnectorSide connectorSide)
		{
			RectD rect = RectD.FromQueue(queue);

			double x, y;
			// Each side's attachment point is the midpoint of that edge of the queue's rectangle.
			switch (connectorSide)
			{
				case ConnectorSide.Left:
					x = rect.Left;
					y = rect.Top + rect.Height / 2.0;
					break;

				case ConnectorSide.Top:
					x = rect.Left + rect.Width / 2.0;
					y = rect.Top;
					break;

				case ConnectorSide.Right:
					x = rect.Right;
					y = rect.Top + rect.Height / 2.0;
					break;

				case ConnectorSide.Bottom:
					x = rect.Left + rect.Width / 2.0;
					y = rect.Bottom;
					break;

				default:
					// Automatic and Unknown have no position of their own and must be resolved to
					// a real side before this call.
					throw new ArgumentException("Input must be a directional side (Left, Top, Right, Bottom).",
						"connectorSide");
			}

			return new PointD(x, y);
		}

		/// <summary>
		/// Calculates how many segments are required for a connector between the positions.
		/// </summary>
		private static int GetRequiredSegments(TransitionNode transition, ConnectorSide sourceSide,
			PointD sourcePosition, ConnectorSide targetSide, PointD targetPosition)
		{
			bool sourceWrapNeeded = SourceWrapNeeded(sourceSide, sourcePosition, targetSide, targetPosition);

			bool targetWrapNeeded = TargetWrapNeeded(transition, sourceSide, sourcePosition, targetSide,
				targetPosition);

			// No wrap means the target lies in front of the source side, so the path needs at most
			// an L shape (adjacent sides), a straight line (aligned points) or a Z shape (3
			// segments).
			if (!sourceWrapNeeded && !targetWrapNeeded)
			{
				// Wrapping not needed on either side
				if (SidesAreAdjacent(sourceSide, targetSide))
				{
					return 2;
				}
				else if ((long)sourcePosition.X == (long)targetPosition.X
					|| (long)sourcePosition.Y == (long)targetPosition.Y)
				{
					return 1;
				}
				else
				{
					return 3;
				}
			}
			else
			{
				// When both ends need a wrap, the same-side shortcut below is skipped, so even
				// matching sides fall through to the 4 or 5 segment choice.
				if (sourceWrapNeeded && targetWrapNeeded)
				{
					// Nothing required, since there is already going to be a wrapping connector
				}
				else if (sourceSide == targetSide)
				{
					return 3;
				}

				// Adjacent sides leave one way and enter at right angles, so one extra detour pair
				// gives 4 segments; opposite or equal sides need the 5 segment route to come back
				// around.
				return SidesAreAdjacent(sourceSide, targetSide) ? 4 : 5;
			}
		}

		/// <summary>
		/// Determines if the two sides are opposite
		/// </summary>
		private static bool SidesAreOpposite(ConnectorSide sourceSide, ConnectorSide targetSide)
		{
			if (sourceSide == ConnectorSide.Unknown || targetSide == ConnectorSide.Automatic)
			{
				return false;
			}

			// Relies on the enum order Left, Top, Right, Bottom holding consecutive values, so
			// opposite sides differ by exactly 2 (Left/Right, Top/Bottom) and adjacent sides by 1
			// or 3. Reordering or inserting members in ConnectorSide breaks both this check and
			// SidesAreAdjacent.
			return Math.Abs((int)sourceSide - (int)targetSide) == 2;
		}

		/// <summary>
		/// Determines if the two sides are adjacent
		/// </summary>
		private static bool SidesAreAdjacent(ConnectorSide sourceSide, ConnectorSide targetSide)
		{
			if (sourceSide == ConnectorSide.Unknown || targetSide == ConnectorSide.Automatic)
			{
				return false;
			}

			// A side is adjacent to the other only when it is neither opposite nor equal, so Left
			// with Top or Bottom is adjacent, and Left with Right or Left is not.
			return !SidesAreOpposite(sourceSide, targetSide) && (sourceSide != targetSide);
		}

		/// <summary>
		/// Calculations to determine if a source connector needs to wrap to avoid overlap with a target shape.
		/// In this case, we've already determined that the target shape is blocking a connection on the
		/// given side.  This aims for a simple test.  We are really just checking if the shape has enough
		/// room within its bounds to wrap and avoid the target.  This can also go wrong, but covers both
		/// source shape sizes and most number of bendpoints to be used to wrap.
		/// </summary>
		/// <returns><b>true</b> if wrapping is needed around source shape.</returns>
		private static bool SourceWrapNeeded(ConnectorSide sourceSide, PointD sourcePosition,
			ConnectorSide targetSide, PointD targetPosition)
		{
			switch (sourceSide)
			{
				case ConnectorSide.Left:
					// Wrapping is needed when both ends use the same side, or when the target is
					// not strictly in front of the side the line leaves from (here, not to the
					// left of the source point).
					return (targetSide == ConnectorSide.Left) || (targetPosition.X >= sourcePosition.X);

				case ConnectorSide.Top:
					return (targetSide == ConnectorSide.Top) || (targetPosition.Y >= sourcePosition.Y);

				case ConnectorSide.Right:
					return (targetSide == ConnectorSide.Right) || (targetPosition.X <= sourcePosition.X);

				case ConnectorSide.Bottom:
					return (targetSide == ConnectorSide.Bottom) || (targetPosition.Y <= sourcePosition.Y);

				default:
					return false;
			}
		}

		/// <summary>
		/// Calculations to determine if a target connector needs to wrap to avoid overlap with a source shape.
		/// </summary>
		/// <returns><b>true</b> if wrapping is needed around source shape.</returns>
		private static bool TargetWrapNeeded(TransitionNode transition, ConnectorSide sourceSide,
			PointD sourcePosition, ConnectorSide targetSide, PointD targetPosition)
		{
			// Only the source box is needed; the target's own box is ignored because the question
			// is whether the incoming run would cross the source.
			RectD rect = RectD.FromQueue(transition.FromQueue);

			switch (targetSide)
			{
				case ConnectorSide.Left:
					// For matching sides the test is whether the target point lies within the
					// source box's vertical span, since a line leaving and entering on the same
					// side would cross the source box. Otherwise the target point must be at least
					// WRAP_MARGIN to the right of the source point; e.g. source X 100 and target X
					// 110 needs a wrap, target X 120 does not.
					return (sourceSide == ConnectorSide.Left) ?
						(targetPosition.Y >= rect.Top) && (targetPosition.Y <= rect.Bottom) :
						(sourcePosition.X > targetPosition.X - WRAP_MARGIN);

				case ConnectorSide.Top:
					return (sourceSide == ConnectorSide.Top) ?
						(targetPosition.X >= rect.Left) && (targetPosition.X <= rect.Right) :
						(sourcePosition.Y > targetPosition.Y - WRAP_MARGIN);

				case ConnectorSide.Right:
					return (sourceSide == ConnectorSide.Right) ?
						(targetPosition.Y >= rect.Top) && (targetPosition.Y <= rect.Bottom) :
						(sourcePosition.X < targetPosition.X + WRAP_MARGIN);

				case ConnectorSide.Bottom:
					return (sourceSide == ConnectorSide.Bottom) ?
						(targetPosition.X >= rect.Left) && (targetPosition.X <= rect.Right) :
						(sourcePosition.Y < targetPosition.Y + WRAP_MARGIN);

				default:
					return false;
			}
		}
		#endregion

		#region DrawConnector-related methods

		/// <summary>
		/// Adjusts a <c>PointD</c> instance based on the given side
		/// </summary>
		/// <param name="position">The point to adjust</param>
		/// <param name="side">The side to adjust away from</param>
		/// <param name="amount">The amount to adjust the <c>PointD</c></param>
		/// <returns>A new <c>PointD</c> instance containing the adjusted values</returns>
		public static PointD AdjustPosition(PointD position, ConnectorSide side, double amount)
		{
			double x = position.X;
			double y = position.Y;

			// Zero or negative amounts leave the point unchanged, so this can only push a point
			// outward from the given side, never inward.
			if (amount > 0)
			{
				switch (side)
				{
					case ConnectorSide.Left:
						x -= amount;
						break;

					case ConnectorSide.Top:
						y -= amount;
						break;

					case ConnectorSide.Right:
						x += amount;
						break;

					case ConnectorSide.Bottom:
						y += amount;
						break;
				}
			}

			return new PointD(x, y);
		}

		#endregion DrawConnector-related methods

		#endregion Private Methods

		#region Private Structs and Enums

		private enum ConnectorBendLocations
		{
			Between,
			OutsideSource,
			OutsideTarget,
			OutsideAll
		}

		private struct ConnectorBendData
		{
			public double X;
			public double Y;
			public bool Horizontal;
		}
		
		#endregion Private Structs and Enums
	}
}
