/*
 * Runs the estimate command on two grouped signs. The first holds a face, a double pole and a
 * description; the second holds two faces, a single pole and an Existing block. estimate creates
 * the command through its non-public constructor, calls its private Kosztorysuj with a selection,
 * and returns the printed text. The totals are the same whether three members or the whole drawing
 * are selected.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using kosztorysowanie;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZWTraffic.Base;

public class KosztorysTests
{
    BlockReference face1, pole1, face2;

    public KosztorysTests()
    {
        Cad.NewDrawing();
        face1 = Cad.Insert("B-25", 0, 0);
        pole1 = Cad.Insert("Double pole", 0, 50);
        Cad.Group(face1, pole1, Cad.Insert("Description", 0, -20));
        face2 = Cad.Insert("B-33", 100, 0);
        Cad.Group(face2, Cad.Insert("B-34", 100, 10), Cad.Insert("Single pole", 100, 50), Cad.Insert("Existing", 100, -30));
    }

    /// <summary>what Kosztorys_cmd.Run does after the licence check with the selection</summary>
    static string estimate(Func<Kosztorys_cmd, SelectionSet> select)
    {
        // Passing true allows the non-public constructor.
        Kosztorys_cmd cmd = (Kosztorys_cmd)Activator.CreateInstance(typeof(Kosztorys_cmd), true);
        MethodInfo kosztorysuj = typeof(Kosztorys_cmd).GetMethod("Kosztorysuj", BindingFlags.NonPublic | BindingFlags.Instance);
        try
        {
            return Cad.Type("", () => kosztorysuj.Invoke(cmd, new object[] { select(cmd) }));
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps the command's exception, so the inner one is rethrown and tests see
            // its own type and message.
            throw e.InnerException;
        }
    }

    [Fact]
    public void EstimatesTheSelectedSignsOnce()
    {
        // face1 and pole1 share one group, yet the totals match the whole-drawing run, so each
        // sign counts once.
        string printed = estimate(c => SelectionSet.FromObjectIds(new[] { face1.ObjectId, pole1.ObjectId, face2.ObjectId }));

        Assert.Equal("\nEstimate: 3 sign faces, 8 clamps, 2 top views", printed);
    }

    [Fact]
    public void TheKeywordEstimatesTheWholeDrawingAndLooseObjectsCountForNothing()
    {
        // A B-26 in no group adds nothing to the totals.
        Cad.Insert("B-26", 200, 0);

        string printed = estimate(c => c.selectAllObjects());

        Assert.Equal("\nEstimate: 3 sign faces, 8 clamps, 2 top views", printed);
    }

    [Fact]
    public void WithoutBomIniTheEstimateStops()
    {
        string bom = ZWTraffic_App.ConfigsPath + "\\BOM.ini", moved = bom + ".moved";
        // The file is moved back in finally so later tests still find BOM.ini.
        File.Move(bom, moved);
        try
        {
            FileNotFoundException e = Assert.Throws<FileNotFoundException>(() => estimate(c => c.selectAllObjects()));
            Assert.Equal("BOM.ini not found.", e.Message);
        }
        finally
        {
            File.Move(moved, bom);
        }
    }
}
