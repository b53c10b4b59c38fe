/*
 * Copies a grouped sign on a fresh drawing that holds a face, a description and a pole. groupsOf
 * finds the groups of the picked face. copy rebuilds the sign through SignFactory and replays
 * typed input into SignDrawer.Rysuj. The tests check three cases: a finished placement adds a
 * second anonymous group of shifted, turned copies with a leader and leaves the source where it
 * was; empty input leaves the drawing unchanged; and a block in no group yields no group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using kosztorysowanie;
using ZWLibrary;
using ZWTraffic.Vertical;
using ZWTraffic.Vertical.Services;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

public class CopySignTests
{
    /// <summary>
    /// Each test gets its own instance, so each test starts from a new drawing.
    /// </summary>
    Database db = Cad.NewDrawing().Database;
    BlockReference face, description, pole;

    public CopySignTests()
    {
        face = Cad.Insert("B-25", 100, 0);
        description = Cad.Insert("Description", 100, -20);
        pole = Cad.Insert("Single pole", 100, 50);
        Cad.Group(face, description, pole);
    }

    /// <summary>
    /// The group dictionary is read again on each access. The tests take the first entry as the
    /// source sign and the last as the copy.
    /// </summary>
    List<Group> groups => Cad.Get<DBDictionary>(db.GroupDictionaryId).Select(e => Cad.Get<Group>(e.Value)).ToList();

    /// <summary>what CopySign_cmd.Run does after the licence check with the picked sign</summary>
    ObjectIdCollection groupsOf(Entity picked)
    {
        // The group lookup needs an open transaction, which is disposed before the returned ids
        // are used.
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            return GroupReader.GetGroups(picked.ObjectId, tr);
        }
    }

    void copy(string input)
    {
        Group sign = GroupFactory.Get(groupsOf(face)[0]);
        VerticalSign znak = new SignFactory().createSign(face.ObjectId, new VTexts(), new List<Group>(), out sign);
        Cad.Type(input, () => new SignDrawer().Rysuj(znak, new VTexts()));
    }

    [Fact]
    public void TheCopyIsPlacedTurnedSetOnALeaderAndGrouped()
    {
        // The points are the copy's position, a second point that sets the turn, and the pole
        // position; an empty line and one more point follow.
        copy("200,0\n200,10\n300,50\n\n300,60\n");

        Group copied = groups.Last();
        Assert.Equal(2, groups.Count);
        Assert.True(copied.IsAnonymous);
        List<Entity> parts = copied.GetAllEntityIds().Select(id => Cad.Get<Entity>(id)).ToList();
        BlockReference[] refs = parts.OfType<BlockReference>().ToArray();
        Assert.Equal(new[] { "B-25", "Description", "Single pole" }, refs.Select(r => r.Name));
        Assert.Equal(new Point3d(200, 0, 0), refs[0].Position);
        // The description keeps its offset from the face, turned with it: (0,-20) turned a quarter
        // turn is (20,0), so it lands at (220,0).
        Assert.Equal(220, refs[1].Position.X, 9);
        Assert.Equal(0, refs[1].Position.Y, 9);
        // The pole does not follow its turned offset, which would put it at (150,0). It sits at
        // the third typed point.
        Assert.Equal(new Point3d(300, 50, 0), refs[2].Position);
        // (200,10) lies straight above (200,0), which gives a quarter turn, PI/2, for all three
        // copies.
        Assert.All(refs, r => Assert.Equal(Math.PI / 2, r.Rotation, 9));
        MLeader leader = parts.OfType<MLeader>().Single();
        // The leader runs from the pole point to the face's new position.
        Assert.Equal(new Point3d(300, 50, 0), leader.GetFirstVertex(0));
        Assert.Equal(new Point3d(200, 0, 0), leader.GetLastVertex(0));
        Assert.Equal(new Point3d(100, 0, 0), face.Position);
        Assert.Equal(3, groups[0].GetAllEntityIds().Length);
        // Seven entities: the three originals, the three copies and the leader.
        Assert.Equal(7, Cad.ModelSpace<Entity>().Count);
    }

    [Fact]
    public void EscWhilePlacingLeavesTheDrawingAsItWas()
    {
        // Empty input ends placement at the first prompt.
        copy("");

        Assert.Equal(3, Cad.ModelSpace<Entity>().Count);
        Assert.Single(groups);
    }

    [Fact]
    public void APickInNoGroupHasNoSign()
    {
        // B-26 is inserted outside any group.
        ObjectIdCollection ids = groupsOf(Cad.Insert("B-26", 0, 0));

        Assert.Empty(ids);
        // No group means no first id to build a sign from.
        Assert.ThrowsAny<Exception>(() => GroupFactory.Get(ids[0]));
    }
}
