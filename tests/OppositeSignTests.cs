/*
 * Swaps a sign for its opposite. sign() inserts a side view and a Description whose Symbol
 * attribute names it, then groups the two. create() picks the side view by its handle and calls
 * CreateOppositeSign.Create in replace or add mode, returning the printed text. Replacing erases
 * the side view and puts the paired block in its place. Adding keeps it and sets the pair beside
 * it, with its own description. E-17a and E-18a are made from each other's content: a red band and
 * a solid hatch are added going one way, and red parts are removed going back.
 */
using System;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZWTraffic.Vertical;
using ZWTraffic.Vertical.OppositeSign;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

public class OppositeSignTests
{
    /// <summary>
    /// sign() sets this group and members() reads it.
    /// </summary>
    Group group;

    public OppositeSignTests() => Cad.NewDrawing();

    static Database db => Application.DocumentManager.MdiActiveDocument.Database;

    BlockReference sign(string name, double rotation, params Entity[] content)
    {
        BlockReference sv = Cad.Insert(name, 10, 20, content), d = Cad.Insert("Description", 10, 0);
        sv.Rotation = rotation;
        Cad.Attribute(d, "Symbol", name);
        Cad.Attribute(d, "Text", "x");
        group = Cad.Group(sv, d);
        return sv;
    }

    static string create(BlockReference br, bool adding)
    {
        PromptEntityResult per = null;
        // Typing the handle answers GetEntity, which yields a real PromptEntityResult for Create.
        Cad.Type(br.Handle + "\n", () => per = Application.DocumentManager.MdiActiveDocument.Editor.GetEntity(new PromptEntityOptions("")));
        return Cad.Type("", () => CreateOppositeSign.Create(per, new VTexts(), adding));
    }

    /// <summary>
    /// Group members that are not block references come back null, hence b?.Name.
    /// </summary>
    BlockReference[] members(string name) => group.GetAllEntityIds().Select(Cad.Get<BlockReference>).Where(b => b?.Name == name).Distinct().ToArray();

    /// <summary>
    /// The Symbol attribute is the description's first attribute.
    /// </summary>
    static string symbol(BlockReference d) => Cad.Get<AttributeReference>(d.AttributeCollection[0]).TextString;

    static Entity[] block(string name) => Cad.Get<BlockTableRecord>(Cad.Get<BlockTable>(db.BlockTableId)[name]).Select(Cad.Get<Entity>).ToArray();

    /// <summary>
    /// This expects exactly one block other than Description in model space.
    /// </summary>
    static BlockReference sideView() => Cad.ModelSpace<BlockReference>().Single(b => b.Name != "Description");

    [Fact]
    public void ReplaceSwapsTheSideViewForItsPairInPlaceAndRenamesTheDescription()
    {
        BlockReference sv = sign("B-25", 0.5);

        create(sv, false);

        BlockReference nv = sideView();
        Assert.True(sv.IsErased);
        Assert.Equal("B-26", nv.Name);
        Assert.Equal(sv.Position, nv.Position);
        // The replacement keeps the source rotation.
        Assert.Equal(0.5, nv.Rotation);
        Assert.Equal(nv, members("B-26").Single());
        Assert.Equal("B-26", symbol(members("Description").Single()));
    }

    [Fact]
    public void AddSetsThePairTwoSignHeightsOffTurnedAndAddsItsDescription()
    {
        // Inserting and then erasing leaves the B-26 definition, a 20 by 10 rectangle, in the
        // block table.
        Cad.Insert("B-26", 0, 0, Cad.Rectangle(0, 0, 20, 10)).Erase();
        BlockReference sv = sign("B-25", Math.PI / 2);

        create(sv, true);

        BlockReference nv = Cad.ModelSpace<BlockReference>().Single(b => b.Name == "B-26");
        Assert.False(sv.IsErased);
        // The pair is shifted 20 (two heights of 10) along the sign's local Y. Turned by PI/2,
        // that points along -X, so (10,20) becomes (-10,20).
        Assert.Equal(-10, nv.Position.X, 6);
        Assert.Equal(20, nv.Position.Y, 6);
        // The pair faces the other way: PI/2 plus a half turn.
        Assert.Equal(1.5 * Math.PI, nv.Rotation, 6);
        Assert.Equal(new[] { sv, nv }, members("B-25").Concat(members("B-26")));
        Assert.Equal(new[] { "B-25", "B-26" }, members("Description").Select(symbol).OrderBy(s => s));
    }

    [Theory]
    [InlineData("B-1")]
    [InlineData("A-1")]
    public void ASignWithoutPairIsLeftAsItIs(string name)
    {
        BlockReference sv = sign(name, 0);

        string printed = create(sv, false);

        Assert.Equal("\nThis sign has no opposite sign.", printed);
        Assert.Equal(sv, sideView());
        // Only the original side view and description remain.
        Assert.Equal(2, Cad.ModelSpace<Entity>().Count);
        Assert.Equal(name, symbol(members("Description").Single()));
    }

    [Fact]
    public void E17aBecomesE18aWithARedBandAndBack()
    {
        // The E-17a content is a 100 by 60 outline with an inner rectangle from (5,5) to (95,55).
        create(sign("E-17a", 0, Cad.Rectangle(0, 0, 100, 60), Cad.Rectangle(5, 5, 95, 55)), false);

        Entity[] e18 = block("E-18a");
        Assert.Equal(4, e18.Length);
        // The two rectangles keep colour index 7.
        Assert.Equal(2, e18.OfType<Polyline>().Count(p => p.ColorIndex == 7));
        Polyline band = e18.OfType<Polyline>().Single(p => p.Layer == "ZWTraffic_Color_255_0_0");
        Assert.True(band.Closed);
        // The band is a closed octagon cut across the inner rectangle, with its corners on that
        // rectangle's edges. Points are rounded and formatted with the invariant culture so the
        // string does not depend on locale.
        Assert.Equal("(56.92,5) (95,27.85) (95,50) (90,55) (43.08,55) (5,32.15) (5,10) (10,5)",
            string.Join(" ", Enumerable.Range(0, band.NumberOfVertices).Select(i => band.GetPoint2dAt(i)).Select(p => FormattableString.Invariant($"({Math.Round(p.X, 2)},{Math.Round(p.Y, 2)})"))));
        Color red = Cad.Get<LayerTableRecord>(Cad.Get<LayerTable>(db.LayerTableId)[band.Layer]).Color;
        // The band's layer carries the true colour 255,0,0.
        Assert.Equal(new byte[] { 255, 0, 0 }, new[] { red.Red, red.Green, red.Blue });
        Hatch hatch = e18.OfType<Hatch>().Single();
        Assert.Equal("SOLID", hatch.PatternName);
        Assert.Equal(1, hatch.NumberOfLoops);
        BlockReference sv = sideView();
        Assert.Equal("E-18a", sv.Name);
        Assert.Equal("E-18a", symbol(members("Description").Single()));

        // Going back keeps only the two original rectangles.
        create(sv, false);

        Assert.Equal("E-17a", sideView().Name);
        Assert.Equal(2, block("E-17a").Length);
        Assert.Equal("E-17a", symbol(members("Description").Single()));
    }

    [Fact]
    public void E18aWithoutE17aDefinedLosesItsRedParts()
    {
        // The Red layer uses colour index 1.
        Cad.Get<LayerTable>(db.LayerTableId).Add(new LayerTableRecord { Name = "Red", Color = Color.FromColorIndex(ColorMethod.ByAci, 1) });
        Polyline rgb = Cad.Rectangle(1, 1, 2, 2), byLayer = Cad.Rectangle(1, 1, 3, 3);
        rgb.Color = Color.FromRgb(255, 0, 0);
        byLayer.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        byLayer.Layer = "Red";

        create(sign("E-18a", 0, Cad.Rectangle(0, 0, 100, 60), Cad.Rectangle(1, 1, 4, 4, 1), rgb, byLayer), false);

        Assert.Equal("E-17a", sideView().Name);
        // Only the 100 by 60 outline survives, area 6000. The small rectangles are dropped,
        // including those red by RGB and red by layer.
        Assert.Equal(6000, ((Polyline)block("E-17a").Single()).Area);
    }
}
