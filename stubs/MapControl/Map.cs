// Stand-in for the Bing Maps Silverlight control: a fixed viewport, projected by Web Mercator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Microsoft.Maps.MapControl
{
    public enum AnimationLevel
    {
        None,
        Full
    }

    public class Map : UIElement
    {
        /// <summary>
        /// The viewport is a fixed 512 by 512 here, while the Bing control converts points using
        /// its actual rendered size.
        /// </summary>
        private const double ViewportWidth = 512;
        private const double ViewportHeight = 512;

        public event EventHandler<MapMouseEventArgs> MouseDoubleClick;

        public Location Center { get; private set; } = new Location();
        public double ZoomLevel { get; private set; } = 1;
        public AnimationLevel AnimationLevel { get; set; }
        public List<UIElement> Children { get; } = new List<UIElement>();

        /// <summary>
        /// The zoom is stored as given, with no clamping to the levels the Bing control supports.
        /// </summary>
        public void SetView(Location center, double zoomLevel)
        {
            Center = center;
            ZoomLevel = zoomLevel;
        }

        public Location ViewportPointToLocation(Point viewportPoint)
        {
            double size = 256 * Math.Pow(2, ZoomLevel);
            double sin = Math.Sin(Center.Latitude * Math.PI / 180);
            double x = (Center.Longitude + 180) / 360 + (viewportPoint.X - ViewportWidth / 2) / size;
            double y = 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI) + (viewportPoint.Y - ViewportHeight / 2) / size;
            return new Location { Latitude = 90 - 360 * Math.Atan(Math.Exp((y - 0.5) * 2 * Math.PI)) / Math.PI, Longitude = ((x * 360) % 360 + 360) % 360 - 180 };
        }

        internal void DoubleClick(Point viewportPoint)
        {
            MapMouseEventArgs e = new MapMouseEventArgs { ViewportPoint = viewportPoint };
            MouseDoubleClick?.Invoke(this, e);
            if (!e.Handled)
            {
                ZoomLevel += 1;
            }
        }

        internal override string State => string.Format(CultureInfo.InvariantCulture, "center {0} zoom {1} pins {2}", Center, ZoomLevel, string.Join("; ", Children.OfType<Pushpin>().Select(p => p.Location + " " + p.ToolTip)));
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
    }

    public class Pushpin : UIElement
    {
        public Location Location { get; set; }
    }

    public class MapMouseEventArgs : EventArgs
    {
        public Point ViewportPoint { get; internal set; }
        public bool Handled { get; set; }
    }
}

namespace Microsoft.Maps.MapControl.Design
{
    public class LocationConverter : TypeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            double[] parts = ((string)value).Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            return new Location { Latitude = parts[0], Longitude = parts[1] };
        }
    }
}
