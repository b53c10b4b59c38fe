/*
 * Builds a VerticalSign from the group that contains a given entity and sorts every group member
 * into a category. The category is chosen by block name against template file names. Names found
 * among the files in Templates\Description become Descriptions. Names among the files in Mounting
 * become TopViews, and names among the files in States become States. Any other block reference
 * becomes a SideView, multileaders go to MLeaders, and other entities are ignored. The checks run
 * in that order, so a name found in several folders lands in the first match. Callers pass a list
 * of groups already handled, which lets several entities of one group produce only one sign.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Library;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace kosztorysowanie
{

    public class SignFactory
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;


        /// <summary>
        /// Returns null when the entity has no group, when its group is already in recentGroups or
        /// when the lookup throws. The out parameter grupa is set before the duplicate check, so
        /// callers get the group even when null is returned.
        /// </summary>
        public VerticalSign createSign(ObjectId ID, ITextProvider txts, List<Group> recentGroups, out Group grupa)
        {
            
            VerticalSign Znak = new VerticalSign();

            // Every list is created up front, so a returned sign never has a null list, even with
            // an empty group.
            Znak.SideViews = new List<BlockReference>();
            Znak.Descriptions = new List<BlockReference>();
            Znak.TopViews = new List<BlockReference>();
            Znak.MLeaders = new List<MLeader>();
            Znak.States = new List<BlockReference>();

    
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                GroupManager gm = new GroupManager();
                grupa = null;
                try
                {
                    // GroupManager opens and commits its own transaction while this one is still
                    // open.
                    grupa = gm.getGroup(ID, txts);

                    if (recentGroups != null)
                    {
                        if (recentGroups.Contains(grupa)) return null;
                    }

                }
                catch
                {
                    ed.WriteMessage("\n"+txts.get("IDS_Estimate_error"));
                    return null;
                }

                if (grupa == null) { return null; }

                ObjectIdCollection ids = new ObjectIdCollection(grupa.GetAllEntityIds());


                // The template folders are read again on every call, and a missing folder throws
                // from Directory.GetFiles outside the try.
                List<string> rodzajDesc = Directory.GetFiles(ZWTraffic.Base.ZWTraffic_App.TemplatesPath + "\\Description").ToList().Select(Path.GetFileName).ToList();
                for (int i = 0; i < rodzajDesc.Count; i++)
                {
                    // The last four characters of each file name are cut off, so "A-1.dwg" gives
                    // "A-1", which is compared with block names.
                    rodzajDesc[i] = rodzajDesc[i].Remove(rodzajDesc[i].Length - 4, 4);
                }

                List<string> rodzajZnakow = Directory.GetFiles(ZWTraffic.Base.ZWTraffic_App.TemplatesPath + "\\Mounting").ToList().Select(Path.GetFileName).ToList();
                for (int i = 0; i < rodzajZnakow.Count; i++)
                {
                    rodzajZnakow[i] = rodzajZnakow[i].Remove(rodzajZnakow[i].Length - 4, 4);
                }

                List<string> rodzajState = Directory.GetFiles(ZWTraffic.Base.ZWTraffic_App.TemplatesPath + "\\States").ToList().Select(Path.GetFileName).ToList();
                for (int i = 0; i < rodzajState.Count; i++)
                {
                    rodzajState[i] = rodzajState[i].Remove(rodzajState[i].Length - 4, 4);
                }

                foreach (ObjectId id in ids)
                {

                    Entity ent;

                    ent = tr.GetObject(id, OpenMode.ForRead) as Entity;

                    BlockReference BR;



                    // The order of these checks decides the category when a name appears in more
                    // than one template folder.
                    if ((BR = ent as BlockReference) != null)
                    {
                        string brname = BR.Name;

                        if (rodzajDesc.Contains(brname)) Znak.Descriptions.Add(BR);
                        else if (rodzajZnakow.Contains(brname)) Znak.TopViews.Add(BR);
                        else if (rodzajState.Contains(brname)) Znak.States.Add(BR);
                        else Znak.SideViews.Add(BR);

                    }
                    else if (ent is MLeader) Znak.MLeaders.Add(ent as MLeader);



                }

                

                tr.Commit();
            }

            return Znak;
        }

    }
}
