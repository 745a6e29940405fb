// Plain stand-in for the Blend SDK's Microsoft.Expression.Drawing (not served): only the Arc
// shape. It draws, inside its own bounds, the part of the ellipse from StartAngle to EndAngle
// (degrees, 0 at the top, clockwise); with an ArcThickness above 0 it is a band of that width
// that Fill paints, else a line that Stroke draws.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    public sealed class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = Register("StartAngle", 0d);
        public static readonly DependencyProperty EndAngleProperty = Register("EndAngle", 90d);
        public static readonly DependencyProperty ArcThicknessProperty = Register("ArcThickness", 0d);

        private static DependencyProperty Register(string name, double defaultValue)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(Arc),
                new FrameworkPropertyMetadata(defaultValue, FrameworkPropertyMetadataOptions.AffectsRender));
        }

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }

        // The arc takes the size its layout gives it (Width and Height, or the space it fills).
        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(Fill, Stroke == null ? null : new Pen(Stroke, StrokeThickness), DefiningGeometry);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double rx = RenderSize.Width / 2, ry = RenderSize.Height / 2;
                var figure = new PathFigure { StartPoint = PointAt(StartAngle, rx, ry, 0), IsClosed = ArcThickness > 0 };
                AddArc(figure, StartAngle, EndAngle, rx, ry, 0);
                if (ArcThickness > 0)
                {
                    figure.Segments.Add(new LineSegment(PointAt(EndAngle, rx, ry, ArcThickness), true));
                    AddArc(figure, EndAngle, StartAngle, rx, ry, ArcThickness);
                }
                return new PathGeometry(new[] { figure });
            }
        }

        // Two half arcs, so that a whole turn is drawn too.
        private static void AddArc(PathFigure figure, double from, double to, double rx, double ry, double inset)
        {
            var size = new Size(Math.Max(rx - inset, 0), Math.Max(ry - inset, 0));
            var direction = to >= from ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
            figure.Segments.Add(new ArcSegment(PointAt((from + to) / 2, rx, ry, inset), size, 0, false, direction, true));
            figure.Segments.Add(new ArcSegment(PointAt(to, rx, ry, inset), size, 0, false, direction, true));
        }

        private static Point PointAt(double angle, double rx, double ry, double inset)
        {
            double radians = angle * Math.PI / 180;
            return new Point(rx + Math.Max(rx - inset, 0) * Math.Sin(radians), ry - Math.Max(ry - inset, 0) * Math.Cos(radians));
        }
    }
}
