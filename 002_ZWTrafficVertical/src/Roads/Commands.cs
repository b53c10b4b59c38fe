/*
 * Lets the user pick points one by one and draws them as a constant-width polyline, then may round
 * its corners and offset it by running editor commands. The width, fillet radius and offset
 * distance come from a T6_cfg multiplied by the drawing scale. Each new point rebuilds the whole
 * polyline in its own transaction and erases the previous one, so only the latest copy stays. The
 * fillet and offset steps both act on that last polyline.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Library;


namespace ZWTraffic.Vertical.T6
{
	public class Road
	{
		public static void Draw(T6_cfg cfg, Library.ITextProvider txts)
		{
			// Config values are multiplied by the drawing scale, e.g. a width of 0.5 at scale 100
			// gives 50.
			double WYSK = new CurrentSettings().DWGScale;
			double SZER = cfg.szerokosc * WYSK;
			double ZAOKR = cfg.zaokraglenie * WYSK;
			double ODSUNIECIE = cfg.odsuniecie * WYSK;

			Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
			Editor ed = doc.Editor;
			Database db = doc.Database;

			List<Point2d> verts = new List<Point2d>();
			PromptPointOptions opts1 = new PromptPointOptions(txts.get("IDS_T6_First_prompt"));
			PromptPointResult res1 = ed.GetPoint(opts1);
			// Cancelling the first point leaves the drawing untouched.
			if (res1.Status != PromptStatus.OK)
			{
				return;
			}
			Point3d start = res1.Value;
			verts.Add(new Point2d(start.X, start.Y));
			// pL1 keeps the polyline drawn in the previous pass so it can be erased once its
			// replacement exists; pL2 is always the newest.
			Polyline pL1 = null, pL2 = null;
			Point3d base_point = start;
			while (true)
			{
				// Each prompt rubber-bands from the last picked point, and AllowNone lets Enter
				// end the loop.
				PromptPointOptions opts = new PromptPointOptions(txts.get("IDS_T6_Next_prompt")) { UseBasePoint = true, BasePoint = base_point };
				opts.AllowNone = true;
				PromptPointResult res = ed.GetPoint(opts);
				if (res.Status != PromptStatus.OK)
					break;
				Point3d end = res.Value;
				base_point = end;
				verts.Add(new Point2d(end.X, end.Y));

				using (Transaction trans = db.TransactionManager.StartTransaction())
				{
					BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
					BlockTableRecord ms = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
					pL2 = new Polyline();
					for (int i = 0; i < verts.Count; i++)
					{
						// Bulge 0 with equal start and end width gives straight segments of
						// constant width.
						pL2.AddVertexAt(i, verts[i], 0.0, SZER, SZER);
					}
					pL2.Color = ZwSoft.ZwCAD.Colors.Color.FromRgb(0, 0, 0);
					ms.AppendEntity(pL2);
					trans.AddNewlyCreatedDBObject(pL2, true);
					// The old polyline is erased in the same transaction that adds the new one, so
					// the commit swaps them in one step.
					if (pL1 != null)
					{
						(trans.GetObject(pL1.ObjectId, OpenMode.ForWrite) as Polyline).Erase();
					}
					pL1 = pL2;
					trans.Commit();
				}
			}
			// Only one point was picked, so there is no polyline to fillet or offset.
			if (pL2 == null)
			{
				return;
			}
			if (ZAOKR > 0)
			{
				// Sets the fillet radius first, then fillets the whole polyline through the
				// polyline option.
				ResultBuffer rbFILLET = new ResultBuffer();
				SelectionSet ssFILLET = SelectionSet.FromObjectIds(new ObjectId[] { pL2.Id });
				rbFILLET.Add(new TypedValue((int)LispDataType.Text, "_FILLET"));
				rbFILLET.Add(new TypedValue((int)LispDataType.Text, "r"));
				// The radius goes in as text with four decimals and a dot separator.
				rbFILLET.Add(new TypedValue((int)LispDataType.Text, Library.UIS_String.Rtos(ZAOKR, ".", 4)));
				rbFILLET.Add(new TypedValue((int)LispDataType.Text, "_FILLET"));
				rbFILLET.Add(new TypedValue((int)LispDataType.Text, "p"));
				rbFILLET.Add(new TypedValue((int)LispDataType.SelectionSet, ssFILLET));
				ed.Command(rbFILLET);
			}
			if (ODSUNIECIE > 0)
			{
				// Offsets the polyline, then erases the original through the same selection set,
				// so only the offset copy is left.
				ResultBuffer rbOffset = new ResultBuffer();
				SelectionSet ssOffset = SelectionSet.FromObjectIds(new ObjectId[] { pL2.Id });

				rbOffset.Add(new TypedValue((int)LispDataType.Text, "_OFFSET"));
				rbOffset.Add(new TypedValue((int)LispDataType.Text, Library.UIS_String.Rtos(ODSUNIECIE, ".", 4)));
				rbOffset.Add(new TypedValue((int)LispDataType.SelectionSet, ssOffset));
				rbOffset.Add(new TypedValue((int)LispDataType.Text, "i"));
				// These two points lie 10 units left and right of the first picked point and are
				// not scaled by WYSK.
				rbOffset.Add(new TypedValue((int)LispDataType.Point2d, new Point2d(start.X - 10.0, start.Y)));
				rbOffset.Add(new TypedValue((int)LispDataType.Point2d, new Point2d(start.X + 10.0, start.Y)));
				// Empty strings act as Enter to close command prompts.
				rbOffset.Add(new TypedValue((int)LispDataType.Text, ""));
				rbOffset.Add(new TypedValue((int)LispDataType.Text, ""));
				rbOffset.Add(new TypedValue((int)LispDataType.Text, "_ERASE"));
				rbOffset.Add(new TypedValue((int)LispDataType.SelectionSet, ssOffset));
				rbOffset.Add(new TypedValue((int)LispDataType.Text, ""));
				ed.Command(rbOffset);
			}
		}
	}
}
