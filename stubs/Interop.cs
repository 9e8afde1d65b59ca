// Stand-in for the document engine's interop geometry (C1.Interop): a point and a rectangle in document units.
namespace C1.Interop
{
    public struct Point
    {
        public double X, Y;
        public Point(double x, double y) { X = x; Y = y; }
    }

    public struct Rect
    {
        public double X, Y, Width, Height;
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
    }
}
