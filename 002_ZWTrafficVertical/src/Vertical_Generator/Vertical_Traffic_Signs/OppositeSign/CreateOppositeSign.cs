using System;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using ZwSoft.ZwCAD.EditorInput;
using kosztorysowanie;
using Library;
using ZWLibrary;

namespace ZWTraffic.Vertical.OppositeSign

{
    class CreateOppositeSign
    {
        /// <summary>
        /// Creates opposite sign on the opposite view of the old one.
        /// </summary>
        /// <param name="per"> PromptEntityResult of the selected sign. </param>
        /// <param name="texts"> Texts provided by Resource Manager </param>
        /// <param name="adding"> If True - creates opposite sign add add view from kosztorysowanie. If False - changes old sign. </param>
        internal static void Create(PromptEntityResult per, ITextProvider texts, bool adding = false)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            VerticalSign znak;
            SignFactory factory = new SignFactory();
            Group grupaZnaku;
            znak = factory.createSign(per.ObjectId, texts, null, out grupaZnaku);
            
            OppositeSign list = new OppositeSign();
            list.InitiateList();

            BlockReference ObjSelected = null;
            string typZnakuPrefix=null;

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                ObjSelected = (BlockReference)tr.GetObject(per.ObjectId, OpenMode.ForWrite);
                typZnakuPrefix = typZnaku(ObjSelected.Name, texts);

                tr.Commit();
            }



            // Only names beginning with "E-17a" or "E-18a" are handled here; any other name ends
            // in the invalid-sign message.
            if (typZnakuPrefix == null)                 //Side view or sign, which cannot have alteregos
            {
                string newName = null;
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    //searching for alteregos

                    if (ObjSelected.Name.StartsWith("E-17a"))
                    {
                        OppositeSignE.E17(ObjSelected, tr);
                        newName = "E-18a";
                        
                    }
                    else if (ObjSelected.Name.StartsWith("E-18a"))
                    {
                        OppositeSignE.E18(ObjSelected, tr);
                        newName = "E-17a";
                        
                    }
                }
                if (newName == null)
                {
                    ed.WriteMessage("\n" + texts.get("IDS_OppositeSign_InvalidOppositeSign"));
                    return;
                }
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    // Passes the first five characters as the symbol to replace and builds the
                    // existing block name from the new prefix. For example, "E-17a_x" gives the
                    // symbol "E-17a" and the block name "E-18" + "a_x" = "E-18a_x".
                    alterSideView(null, ObjSelected, znak, grupaZnaku, ObjSelected.Name.Substring(0, 5), newName, tr, adding, newName.Substring(0,4)+ObjSelected.Name.Substring(4));

                    tr.Commit();
                }
                




            }
            else                          //Opposite sign
            {
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    // original[i] and alter[i] form a pair, so a match in either list yields its
                    // partner. If a name repeats, the first match wins.
                    if (list.original.Contains(ObjSelected.Name))
                    {
                        for (int i = 0; i < list.original.Count; i++)
                        {
                            if (list.original[i] == ObjSelected.Name)
                            {
                                alterSideView(ZWTraffic.Base.ZWTraffic_App.TemplatesPath +
                                    "\\Vertical traffic signs\\" + typZnakuPrefix + "\\" + list.alter[i] + ".dwg",
                                    ObjSelected, znak, grupaZnaku, ObjSelected.Name, list.alter[i], tr, adding);

                                // Commits only when a pair is found. When nothing matches, the
                                // transaction is disposed without commit and only the message is
                                // written.
                                tr.Commit();
                                return;
                            } 
                        }
                    }
                    else if(list.alter.Contains(ObjSelected.Name))
                    {
                        for (int i = 0; i < list.alter.Count; i++)
                        {
                            if (list.alter[i] == ObjSelected.Name)
                            {
                                alterSideView(ZWTraffic.Base.ZWTraffic_App.TemplatesPath +
                                    "\\Vertical traffic signs\\" + typZnakuPrefix + "\\" + list.original[i] + ".dwg",
                                    ObjSelected, znak, grupaZnaku, ObjSelected.Name, list.original[i], tr, adding);

                                tr.Commit();
                                return;
                            }
                        }
                    }
                    ed.WriteMessage("\n" + texts.get("IDS_OppositeSign_InvalidOppositeSign"));
                }

            }
        }
        /// <summary>
        /// Alters opposite view of input sign.
        /// </summary>
        /// <param name="path"> If path!=null name block is loaded into drawing </param>
        /// <param name="name"> If path==null name block is copied from drawing </param>
        /// <param name="SV"> Side View </param>
        /// <param name="grupaZnaku"> Group of SV. </param>
        /// <param name="adding"> If True - creates opposite sign add add view from kosztorysowanie. If False - changes old sign. </param>
        /// <param name="btName"> Name in BlockTable - used when adding views to groups</param>
        static void alterSideView(string path, BlockReference SV, VerticalSign znak, Group grupaZnaku, string name, string newName, Transaction tr, bool adding, string btName=null)
        {


            
            Document doc = Application.DocumentManager.MdiActiveDocument;

            BlockReference SVn = (BlockReference)tr.GetObject(SV.Id, OpenMode.ForWrite);
            BlockImporter importer = new BlockImporter();

            BlockReference newSV = null;

            double signHeight, signWidth;
            Matrix3d matrix;
            Vector3d vector;
            ObjectIdCollection collection = new ObjectIdCollection();

            if (path != null)
            {
                ObjectId id;
                importer.Import(path, doc.Database, tr, out id);
                newSV = new BlockReference(SV.Position, id);
            }
            else {
                BlockTable bt = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                ObjectId id=bt[btName];
                newSV = new BlockReference(SV.Position, id);
            }
            newSV.ScaleFactors = SV.ScaleFactors;
            newSV.Rotation = SV.Rotation;
            newSV.Transparency = SV.Transparency;
            // Copied so that the new reference carries the same extended data as the sign it
            // replaces or mirrors.
            newSV.XData = SV.XData;
            // Added to the drawing before its extents and Id are used below.
            ZWLibrary.ZWDrawer.Add(newSV, tr);



            //Matching sides of signs

           
            newSV.Rotation = 0;
            // Rotation is set to zero while measuring, so height and width are taken in the sign's
            // own axes rather than as a rotated bounding box.
            signHeight = newSV.GeomExtents.MaxPoint.Y - newSV.GeomExtents.MinPoint.Y; // height of the sign
            signWidth = newSV.GeomExtents.MaxPoint.X - newSV.GeomExtents.MinPoint.X;
            newSV.Rotation = SV.Rotation;
            matrix = Matrix3d.Rotation(SV.Rotation, Vector3d.ZAxis, newSV.Position);
            // Offset of two sign heights along the sign's local Y axis. For example, with height 1
            // and rotation 90°, (0, 2) becomes (-2, 0).
            vector = new Vector3d(0, 2 * signHeight, 0); // vector from main view to alteregos
            vector = vector.TransformBy(matrix);

            
            if (!adding)
            {
                /////////////////////////// adding - false ///////////////////////////
                Vector3d vectc = new Vector3d(0, 0, 0);
                // A zero vector stays zero after rotation. Zero displacement makes
                // synchronizeAttributes keep the attributes' rotation, so a replaced sign keeps
                // its text in place.
                vectc = vectc.TransformBy(matrix);

                synchronizeAttributes(SV, newSV, vectc, tr);
                // Erased only after synchronizeAttributes has read the old reference's attributes.
                SVn.Erase();
                foreach (BlockReference descr in znak.Descriptions)
                {
                    AttributeReference atrb = descr.GetAttribute("Symbol", tr);
                    if (atrb.TextString == name)
                    {
                        ((AttributeReference)tr.GetObject(atrb.Id, OpenMode.ForWrite)).TextString = newName;
                        collection.Add(descr.Id);
                    }
                }
            }
            else
            {
                /////////////////////////// adding - true ///////////////////////////
                newSV.Position = newSV.Position + vector; // move newSV to its position
                // The opposite view faces the other way: a half turn, placed 2 × height from the
                // original.
                newSV.Rotation = SV.Rotation + Math.PI;
                
                // A non-zero displacement also makes synchronizeAttributes add a half turn to
                // every copied attribute.
                vector = new Vector3d(0, signHeight, 0); // vector which allow as to mach sides
                vector=vector.TransformBy(matrix);
                synchronizeAttributes(SV, newSV, vector, tr);


                foreach (BlockReference descr in znak.Descriptions)
                {
                    AttributeReference atrb = descr.GetAttribute("Symbol", tr);
                    if (atrb.TextString == name)
                    {
                        BlockReference newDescr = (BlockReference)descr.Clone();
                        ZWLibrary.ZWDrawer.Add(newDescr, tr);
                        newDescr.SetAttribute("Symbol", newName, tr);
                        AttributeReference atrbnew = newDescr.GetAttribute("Symbol", tr);
                        // Description offset of (-2 × width, height) in the sign's local axes,
                        // rotated to match the sign.
                        vector = new Vector3d(-2 * signWidth, signHeight, 0).TransformBy(matrix);
                        atrbnew.Position = atrbnew.Position + vector;
                        atrbnew.Rotation = atrbnew.Rotation + Math.PI;
                        // Requires the description block to have at least two attributes. Index 1
                        // is moved and turned like the Symbol attribute.
                        AttributeReference atrbDescrNew = (AttributeReference)tr.GetObject(newDescr.AttributeCollection[1], OpenMode.ForWrite);
                        atrbDescrNew.Position = atrbDescrNew.Position + vector;
                        atrbDescrNew.Rotation = atrbDescrNew.Rotation + Math.PI;
                        collection.Add(newDescr.Id);
                    }
                }



            }

                // Any failure while appending to the group is ignored. The new entities remain in
                // the drawing either way.
                try
                {
                    Group grupa = (Group)tr.GetObject(grupaZnaku.Id, OpenMode.ForWrite);

                    grupa.Append(newSV.Id);
                    grupa.Append(collection);

                }
                catch
                {

                }

        }

        /// <summary>
        /// Gets the sign type folder name from the first letter of the block name.
        /// </summary>
        /// <param name="name"> Name of the block. </param>
        /// <param name="texts"> Texts provided by Resource manager </param>
        /// <returns> Name of a sign type if name is valid - null otherwise. </returns>
        static string typZnaku(string name, ITextProvider texts)
        {
            // Only the first character is checked, so the name must not be empty. 'E' signs fall
            // through to null and are handled by the E-17a/E-18a branch.
            if (name[0] == 'B')
            {
                return texts.get("IDS_OppositeSign_B");
            }
            else if (name[0] == 'C')
            {
                return texts.get("IDS_OppositeSign_C");
            }
            else if (name[0] == 'D')
            {
                return texts.get("IDS_OppositeSign_D");
            }
            else if (name[0] == 'T')
            {
                return texts.get("IDS_OppositeSign_T");
            }


            return null;
        }
        /// <summary>
        /// Selects every attribute in Old block and moves that attribute to new block.
        /// </summary>
        /// <param name="OldBR"> Attributes of this block are in use. </param>
        /// <param name="NewBR"> Block copy attributes to that block. </param>
        /// <param name="displacement"> Allow to move attributes to its place. </param>
        static void synchronizeAttributes(BlockReference OldBR, BlockReference NewBR, Vector3d displacement, Transaction tr)
        {
            AttributeCollection collection = OldBR.AttributeCollection;

            BlockReference newBR = (BlockReference)tr.GetObject(NewBR.Id, OpenMode.ForWrite);

            for (int i = 0; i < collection.Count; i++)
            {
                AttributeReference atrt = (AttributeReference)tr.GetObject(collection[i], OpenMode.ForWrite);
                newBR.AttributeCollection.AppendAttribute((AttributeReference)atrt.Clone());
                // Reading back index i matches the clone just appended only while the new
                // reference started with no attributes.
                AttributeReference atrtnew = (AttributeReference)tr.GetObject(newBR.AttributeCollection[i], OpenMode.ForWrite);
                atrtnew.TextString = atrt.TextString;
                
                // Exact comparison: only a displacement that is exactly zero leaves the rotation
                // unchanged.
                if(displacement!=new Vector3d(0, 0, 0))
                {
                    atrtnew.Rotation = atrt.Rotation + Math.PI;
                }
                
                atrtnew.Position = atrt.Position + displacement;
                // The alignment point is shifted as well, so aligned text moves together with its
                // position.
                atrtnew.AlignmentPoint = atrt.AlignmentPoint + displacement;
            }

        }


    }
}
