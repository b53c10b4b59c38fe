/*
 * Places a vertical sign interactively. Its side views, descriptions and states are packed into a
 * temporary block, which the user moves and rotates as one piece before it is exploded back into
 * separate references. For each top view a multileader is then drawn at the final position, and a
 * copy of the view is placed at the leader's first vertex and rotated by the user. Every created
 * reference and leader is collected and joined into one anonymous group. When any jig's Evaluate
 * returns false the method returns at once and no group is made.
 */
using System;
using kosztorysowanie;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTraffic.Base;


namespace ZWTraffic.Vertical.Services
{
	public class SignDrawer
	{
		public void Rysuj(VerticalSign znak, Library.ITextProvider txts)
		{
			Point3d pozycja = Point3d.Origin;
			// Gathers the ids of everything that goes into the final group.
			ObjectIdCollection objectR = new ObjectIdCollection();

			BlockReference blockRef = null;
			using (Transaction trans = doc.TransactionManager.StartTransaction())
			{
				ObjectIdCollection objectIdCol = new ObjectIdCollection();
				foreach (BlockReference item in znak.SideViews)
				{
					objectIdCol.Add(item.ObjectId);
				}
				foreach (BlockReference item in znak.Descriptions)
				{
					objectIdCol.Add(item.ObjectId);
				}
				foreach (BlockReference item in znak.States)
				{
					objectIdCol.Add(item.ObjectId);
				}

				BlockTableRecord btr;
				// JoinAsBlock commits its own transaction, nested inside the outer one.
				JoinAsBlock(objectIdCol, out btr);

				// The first collected reference's position becomes the block's base point.
				pozycja = (trans.GetObject(objectIdCol[0], OpenMode.ForRead) as BlockReference).Position;
				btr.Origin = pozycja;

				blockRef = new BlockReference(Point3d.Origin, btr.ObjectId);
				new BlockInserter(blockRef, space, trans).Insert();

				JigMover moverT = new JigMover(blockRef);
				if (!moverT.Evaluate())
				{
					trans.Dispose();
					return;
				}

				JigMover rotatorT = new JigRotator(blockRef);
				if (!rotatorT.Evaluate())
				{
					trans.Dispose();
					return;
				}

				DBObjectCollection dbObjColBTR = new DBObjectCollection();
				// Exploding turns the moved and rotated block back into separate objects that
				// carry its transform; only those that are block references get their ids
				// collected.
				blockRef.Explode(dbObjColBTR);
				for (int i = 0; i < dbObjColBTR.Count; i++)
				{
					BlockReference L = dbObjColBTR[i] as BlockReference;
					ZWDrawer.Add(L, trans);

					if (L != null)
						objectR.Add(L.Id);
				}

				// Read before the temporary reference is erased; every top-view leader is anchored
				// here.
				pozycja = blockRef.Position;
				blockRef.Erase();
				trans.Commit();
			}
			foreach (BlockReference item in znak.TopViews)
			{
				MLeader mLeader;
				using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
				{
					mLeader = Kopiowanie_znaków.CopySign_MLeader.Draw(pozycja, txts);
					trans.Commit();
				}
				using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
				{
					// Cloning leaves the source top view in place, and the copy sits at the
					// leader's first vertex.
					BlockReference blockRefT = (BlockReference)item.Clone();
					blockRefT.Position = mLeader.GetFirstVertex(0);
					objectR.Add(mLeader.Id);

					// The copy starts turned by pi before the user adjusts its rotation.
					blockRefT.Rotation = Math.PI;
					JigMover rotatorT = new JigRotator(blockRefT);
					if (!rotatorT.Evaluate())
					{
						trans.Dispose();
						return;
					}

					ZWDrawer.Add(blockRefT, trans);
					objectR.Add(blockRefT.ObjectId);
					trans.Commit();
				}
			}

			// Runs only when every jig succeeded.
			JoinAsGroup(objectR);
		}

		private ErrorStatus JoinAsBlock(ObjectIdCollection KolekcjaObiektow, out BlockTableRecord btr)
		{
			using (Transaction trans = doc.TransactionManager.StartTransaction())
			{
				btr = BlockFactory.CreatePseudoAnonymous("TempBlock", trans);
				BlockDef blockDef = new BlockDef(btr.ObjectId);
				blockDef.Insert(KolekcjaObiektow, trans);

				trans.Commit();
			}
			return ErrorStatus.OK;
		}

		private ErrorStatus JoinAsGroup(ObjectIdCollection KolekcjaObiektow)
		{
			using (Transaction trans = doc.TransactionManager.StartTransaction())
			{
				DBDictionary grpDict = trans.GetObject(doc.Database.GroupDictionaryId, OpenMode.ForWrite) as DBDictionary;
				Group newGroup = new Group("TempGroup", true);
				// Storing under "*" and marking the group anonymous gives it a generated name, so
				// repeated calls do not clash.
				grpDict.SetAt("*", newGroup);
				newGroup.SetAnonymous();
				trans.AddNewlyCreatedDBObject(newGroup, true);
				foreach (ObjectId item in KolekcjaObiektow)
				{
					newGroup.Append(item);
				}

				trans.Commit();
			}
			return ErrorStatus.OK;
		}

		/// <summary>
		/// doc and ed are taken when the drawer is created, while space reads the current space
		/// each time it is used.
		/// </summary>
		ZwSoft.ZwCAD.ApplicationServices.Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
		ZwSoft.ZwCAD.EditorInput.Editor ed = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
		protected ObjectId space { get { return ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.Document.Database.CurrentSpaceId; } }
	}
}
