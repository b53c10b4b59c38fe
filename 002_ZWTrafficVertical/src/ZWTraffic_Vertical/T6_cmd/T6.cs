using ZwSoft.ZwCAD.Geometry;

namespace ZWTraffic.Vertical.T6
{
    public struct T6_cfg
    {
        public double szerokosc;
        public double zaokraglenie;
        public double odsuniecie;
    }
}
