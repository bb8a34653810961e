// Stand-in for Android.Graphics.Color (Mono.Android): an ARGB colour, as an int where Android takes one.
namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;

        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            A = (byte)a;
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public static Color White => new Color(255, 255, 255);

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public override string ToString() => $"#{ToArgb():X8}";
    }
}
