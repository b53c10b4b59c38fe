// Stand-in of ZWCAD's colours, written from what the plug-in calls: not ZWCAD itself.
namespace ZwSoft.ZwCAD.Colors
{
    public enum ColorMethod
    {
        ByLayer,
        ByBlock,
        ByColor,
        ByAci
    }

    public class Color
    {
        public ColorMethod ColorMethod { get; private set; }
        public short ColorIndex { get; private set; }
        public byte Red { get; private set; }
        public byte Green { get; private set; }
        public byte Blue { get; private set; }

        public static Color FromRgb(byte red, byte green, byte blue)
        {
            return new Color { ColorMethod = ColorMethod.ByColor, ColorIndex = 256, Red = red, Green = green, Blue = blue };
        }

        public static Color FromColorIndex(ColorMethod method, short index)
        {
            return new Color { ColorMethod = method, ColorIndex = index };
        }
    }

    /// <summary>
    /// Holds no value in this stub, unlike ZWCAD's Transparency, which carries an alpha.
    /// </summary>
    public struct Transparency
    {
    }
}
