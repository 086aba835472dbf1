/*
 * Holds the layout geometry for drawing one transition's connector: an array with room for six
 * points, two of them in use at first, plus both end positions and sides. Setting an end position
 * keeps the raw value and stores a copy pulled back by the arrow gap, always for the target and
 * only for two-way transitions at the source. Each side falls back to the transition's own side
 * until it is set. Sides should be assigned before positions, because a position setter reads the
 * side when it runs and is not recomputed later.
 */
namespace Meldanix.Controls.Web.Workflow.GraphicView {    
    internal class ConnectorLayoutData {
        private const int TOTAL_POINTS = 6;
        private const int ARROW_GAP = 10;
        private PointD _sourcePosition;
        private PointD _targetPosition;
        private ConnectorSide _sourceSide = ConnectorSide.Unknown;
        private ConnectorSide _targetSide = ConnectorSide.Unknown;

        public ConnectorLayoutData(TransitionNode transition) {
            this.Transition = transition;
            this.Points = new PointD[TOTAL_POINTS];
            this.NumPoints = 2;
        }

        public TransitionNode Transition { get; private set; }

        public int NumPoints { get; set; }

        public PointD[] Points { get; private set; }

        public PointD SourcePosition {
            get {
                return _sourcePosition;
            }
            set {
                this.OriginalSourcePosition = value;
                // A one-way connector starts right at the source edge, so the gap is applied to
                // the source only when the transition is two-way.
                if (this.Transition.TwoWay) {
                    // If two way, adjust the position to leave room for the arrow.
                    this._sourcePosition = ConnectorLayoutHandler.AdjustPosition(value, this.SourceSide, ARROW_GAP);
                } else {
                    _sourcePosition = value;
                }
            }
        }

        public PointD OriginalSourcePosition {
            get; private set;
        }

        public PointD TargetPosition {
            get { return _targetPosition; }
            set {
                this.OriginalTargetPosition = value;
                // Adjust the end position by the Arrow Gap.
                this._targetPosition = ConnectorLayoutHandler.AdjustPosition(value, this.TargetSide, ARROW_GAP);
            }
        }

        public PointD OriginalTargetPosition {
            get; private set;
        }

        public ConnectorSide SourceSide {
            get {
                // Unknown means no side is set here, so the transition's side is used instead;
                // assigning Unknown restores that fallback.
                return this._sourceSide != ConnectorSide.Unknown ? this._sourceSide : this.Transition.SourceSide;
            }
            set {
                this._sourceSide = value;
            }
        }

        public ConnectorSide TargetSide {
            get {
                return this._targetSide != ConnectorSide.Unknown ? this._targetSide : this.Transition.TargetSide;
            }
            set {
                this._targetSide = value;
            }
        }
    }
}
