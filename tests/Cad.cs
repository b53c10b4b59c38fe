/*
 * Test helpers that build drawings and read them back. NewDrawing makes a fresh document the
 * active one. Every other helper reaches the drawing through db, which asks for the active
 * document on each use, so a helper acts on the latest NewDrawing. Type swaps the console's input
 * and output so that a command runs on scripted keystrokes and its printed text can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

/// <summary>a new drawing in the stand-in host, its command line, and signs drawn in it</summary>
static class Cad
{
    public static Document NewDrawing()
    {
        Document doc = Application.DocumentManager.Add("");
        Application.DocumentManager.MdiActiveDocument = doc;
        return doc;
    }

    /// <summary>
    /// A property, not a cached field, so it follows whichever document NewDrawing made active.
    /// </summary>
    static Database db => Application.DocumentManager.MdiActiveDocument.Database;

    /// <summary>runs action with input typed on the command line, returns what it printed</summary>
    public static string Type(string input, Action action)
    {
        TextWriter output = Console.Out;
        TextReader keyboard = Console.In;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetIn(new StringReader(input));
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so that an action that throws does not leave later tests writing
            // into this buffer or reading the scripted input.
            Console.SetOut(output);
            Console.SetIn(keyboard);
        }
        return printed.ToString();
    }

    /// <summary>a reference of block name (defined from content when missing) in model space</summary>
    public static BlockReference Insert(string name, double x, double y, params Entity[] content)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
            // An existing definition is kept and content is then ignored, so a second call with
            // the same name but other content reuses the first shape.
            if (!bt.Has(name))
            {
                BlockTableRecord btr = new BlockTableRecord { Name = name };
                bt.Add(btr);
                foreach (Entity e in content)
                {
                    btr.AppendEntity(e);
                }
            }
            BlockReference br = new BlockReference(new Point3d(x, y, 0), bt[name]);
            ZWLibrary.ZWDrawer.Add(br, tr);
            tr.Commit();
            return br;
        }
    }

    public static Group Group(params Entity[] members)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            Group group = new Group("Sign", true);
            ((DBDictionary)tr.GetObject(db.GroupDictionaryId, OpenMode.ForWrite)).SetAt("*", group);
            // A member not yet in the drawing has ObjectId.Null. It is still appended, but
            // GetAllEntityIds drops it.
            group.Append(new ObjectIdCollection(members.Select(m => m.ObjectId).ToArray()));
            tr.Commit();
            return group;
        }
    }

    public static List<T> ModelSpace<T>() where T : Entity
    {
        // Get returns null for an object that is not a T, and the Where removes those, so only
        // entities of that type remain.
        return Get<BlockTableRecord>(db.CurrentSpaceId).Select(id => Get<T>(id)).Where(e => e != null).ToList();
    }

    public static T Get<T>(ObjectId id) where T : DBObject
    {
        // The transaction is disposed without Commit, but it added nothing, so nothing is erased.
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            return tr.GetObject(id, OpenMode.ForRead) as T;
        }
    }

    public static Polyline Rectangle(double x0, double y0, double x1, double y1, short colorIndex = 7)
    {
        // Four vertices from (x0,y0) to (x1,y0), (x1,y1) and (x0,y1). The order is
        // counterclockwise when x1 > x0 and y1 > y0, and Closed adds the edge back to the start.
        Polyline p = new Polyline { Closed = true, Color = ZwSoft.ZwCAD.Colors.Color.FromColorIndex(ZwSoft.ZwCAD.Colors.ColorMethod.ByAci, colorIndex) };
        p.AddVertexAt(0, new Point2d(x0, y0), 0, 0, 0);
        p.AddVertexAt(1, new Point2d(x1, y0), 0, 0, 0);
        p.AddVertexAt(2, new Point2d(x1, y1), 0, 0, 0);
        p.AddVertexAt(3, new Point2d(x0, y1), 0, 0, 0);
        return p;
    }

    public static AttributeReference Attribute(BlockReference br, string tag, string text)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            // The attribute is placed at the reference's insertion point.
            AttributeReference a = new AttributeReference { Tag = tag, TextString = text, Position = br.Position };
            br.AttributeCollection.AppendAttribute(a);
            tr.Commit();
            return a;
        }
    }
}
