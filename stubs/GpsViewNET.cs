// Stand-in for the GpsViewNET map control, which no package registry serves. It is no map renderer:
// a plain control that shows the opened library's file name, markers around the centre scaled by
// Zoom and shapefile layers as their bounding boxes, and reports mouse presses as positions.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;

namespace GpsViewNET
{
    public delegate void OnMouseDown(MouseButtons Button, short Shift, GpsToolsNET.Position objPosition, Point objPoint);

    /// <summary>
    /// A pixel on the map.
    /// </summary>
    public class Point
    {
        public int X;
        public int Y;
    }

    public class Pen
    {
        public short Width = 1;
    }

    public class Brush
    {
        public short Green;
        public bool Transparent = true;
    }

    public class Rectangle
    {
        public int ID;
        public int Width;
        public int Height;
        public Pen Pen = new Pen();
        public GpsToolsNET.Position Position;
    }

    public class MapShapeFile
    {
        internal GpsShapeNET.ShapeFile ShapeFile;
        public int Resolution;
        public Brush Background;
    }

    public class Map : Control
    {
        /// <summary>
        /// Pixels per degree at zoom 1.
        /// </summary>
        private const double PixelsPerDegree = 1000;

        private string FLibrary = "";
        private readonly List<Rectangle> FMarkers = new List<Rectangle>();
        private readonly List<MapShapeFile> FLayers = new List<MapShapeFile>();

        public double Zoom = 1;

        /// <summary>
        /// The map centre; null until set.
        /// </summary>
        public GpsToolsNET.Position Position;

        public new event OnMouseDown OnMouseDown;

        public Map()
        {
            BackColor = Color.White;
            MouseDown += (sender, e) => OnMouseDown?.Invoke(e.Button, (short)((int)ModifierKeys >> 16), PositionAt(e.X, e.Y), new Point { X = e.X, Y = e.Y });
        }

        public void Open(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The map library was not found.", path);
            }
            FLibrary = Path.GetFileName(path);
            Invalidate();
        }

        public new void Update()
        {
            Invalidate();
            base.Update();
        }

        public Rectangle NewRectangle()
        {
            Rectangle marker = new Rectangle();
            FMarkers.Add(marker);
            return marker;
        }

        public object GetByID(int id)
        {
            return FMarkers.Find(marker => marker.ID == id);
        }

        public MapShapeFile NewMapShapeFile(GpsShapeNET.ShapeFile shapeFile)
        {
            MapShapeFile layer = new MapShapeFile { ShapeFile = shapeFile };
            FLayers.Add(layer);
            return layer;
        }

        private PointF ToPixel(double longitude, double latitude)
        {
            return new PointF((float)(Width / 2 + (longitude - Position.Longitude) * PixelsPerDegree * Zoom), (float)(Height / 2 - (latitude - Position.Latitude) * PixelsPerDegree * Zoom));
        }

        private GpsToolsNET.Position PositionAt(int x, int y)
        {
            if (Position == null)
            {
                return null;
            }
            return new GpsToolsNET.Position
            {
                Longitude = Position.Longitude + (x - Width / 2) / (PixelsPerDegree * Zoom),
                Latitude = Position.Latitude - (y - Height / 2) / (PixelsPerDegree * Zoom)
            };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawString(FLibrary, Font, System.Drawing.Brushes.Gray, 80, Height - 18);
            if (Position == null)
            {
                return;
            }
            foreach (MapShapeFile layer in FLayers)
            {
                double x0 = 0, x1 = 0, y0 = 0, y1 = 0, z0 = 0, z1 = 0, m0 = 0, m1 = 0;
                layer.ShapeFile.GetBoundingBox(ref x0, ref x1, ref y0, ref y1, ref z0, ref z1, ref m0, ref m1);
                PointF a = ToPixel(x0, y1);
                PointF b = ToPixel(x1, y0);
                // Only the part inside the control is drawn: far coordinates don't fit the drawing.
                RectangleF box = RectangleF.Intersect(RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y), ClientRectangle);
                if (box.IsEmpty)
                {
                    continue;
                }
                if (layer.Background != null && !layer.Background.Transparent)
                {
                    using (System.Drawing.Brush fill = new System.Drawing.SolidBrush(Color.FromArgb(0, layer.Background.Green, 0)))
                    {
                        g.FillRectangle(fill, box);
                    }
                }
                g.DrawRectangle(System.Drawing.Pens.Black, box.X, box.Y, box.Width, box.Height);
            }
            foreach (Rectangle marker in FMarkers)
            {
                if (marker.Position != null)
                {
                    PointF p = ToPixel(marker.Position.Longitude, marker.Position.Latitude);
                    using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Red, marker.Pen.Width))
                    {
                        g.DrawRectangle(pen, p.X - marker.Width / 2, p.Y - marker.Height / 2, marker.Width, marker.Height);
                    }
                }
            }
        }
    }
}
