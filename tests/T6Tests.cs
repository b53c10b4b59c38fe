/*
 * Draws road polylines from T-6.ini groups through Road.Draw, using typed points and a drawing
 * scale of 2 stored as model-space XData. The printed command echo then shows whether FILLET and
 * OFFSET ran. The T-6.ini test appends a group and restores the shipped file afterwards.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWTraffic.Vertical;
using ZWTraffic.Vertical.T6;

public class T6Tests
{
    static string draw(string group, string input)
    {
        Cad.NewDrawing();
        BlockTableRecord ms = Cad.Get<BlockTableRecord>(new ZWLibrary.Blocks().ModelSpace());
        // Scale 2 doubles the configured width: the appended Path width of 1.5 draws as 3.
        ms.XData = new ResultBuffer(new TypedValue(1001, "Drogi"), new TypedValue(1000, "DWGScale=2"));
        return Cad.Type(input, () => Road.Draw(T6_cfgs.Get(group), new VTexts()));
    }

    [Fact]
    public void MainRoadIsOnePolylineThroughThePickedPointsThenFilletAndOffset()
    {
        // Three points, then an empty line that ends input.
        string printed = draw("[MainRoad]", "0,0\n10,0\n10,10\n\n");

        Polyline road = Cad.ModelSpace<Polyline>().Single();
        Assert.Equal(3, road.NumberOfVertices);
        Assert.Equal(10, road.GetPoint2dAt(2).Y);
        Assert.Equal(12, road.GetStartWidthAt(1));
        Assert.Contains("Command: _FILLET r 20.0000 _FILLET p " + road.Handle, printed);
        Assert.Contains("Command: _OFFSET 8.0000 " + road.Handle + " i -10,0 10,0", printed);
    }

    [Fact]
    public void EscAtTheFirstPointDrawsNothing()
    {
        string printed = draw("[MainRoad]", "");

        Assert.Empty(Cad.ModelSpace<Entity>());
        // When input ends at once, no command is echoed.
        Assert.DoesNotContain("Command:", printed);
    }

    [Fact]
    public void NoFilletNorOffsetWhereTheyAreZero()
    {
        string printed = draw("[TramTracks]", "0,0\n5,5\n\n");

        Assert.Equal(2, Cad.ModelSpace<Polyline>().Single().GetStartWidthAt(0));
        // Zero fillet and offset values skip both commands.
        Assert.DoesNotContain("Command:", printed);
    }

    [Fact]
    public void DecimalWidthReadsTheSameInAPolishCulture()
    {
        string ini = ZWTraffic.Base.ZWTraffic_App.ConfigsPath + "\\T-6.ini";
        string[] shipped = File.ReadAllLines(ini);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            File.AppendAllLines(ini, new[] { "[Path],1.5,0,0" });
            // A Polish culture writes decimals with a comma, yet the width must still read as 1.5
            // and scale to 3.
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            draw("[Path]", "0,0\n5,5\n\n");
            Assert.Equal(3, Cad.ModelSpace<Polyline>().Single().GetStartWidthAt(0));
        }
        finally
        {
            // The shipped file and the culture are restored even if the test fails.
            File.WriteAllLines(ini, shipped);
            CultureInfo.CurrentCulture = culture;
        }
    }
}
