using System.Windows;
using System.Windows.Media;

namespace CybeVex
{
    /// <summary>
    /// The globe of the connections page (Globe3d; GlobeNormal is its flat image): drawn as a
    /// shaded disc.
    /// </summary>
    public class Globe : FrameworkElement
    {
        private const double Diameter = 96;

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(Diameter, Diameter);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var brush = new RadialGradientBrush(Colors.LightSkyBlue, Colors.SteelBlue) { GradientOrigin = new Point(0.35, 0.35) };
            drawingContext.DrawEllipse(brush, new Pen(Brushes.SteelBlue, 1), new Point(Diameter / 2, Diameter / 2), Diameter / 2 - 1, Diameter / 2 - 1);
        }
    }
}
