using System;
using System.Collections.Generic;
using System.IO;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using ZWTraffic.Base;

namespace ZWTraffic.Vertical.OppositeSign
{
    class OppositeSign
    {
        internal List<string> original;
        internal List<string> alter;
        public void InitiateList()
        {
            original = new List<string>();
            alter = new List<string>();
            foreach (string line in wczytajPlik())
            {
                string[] tmp;
                tmp = line.Split(',');
                original.Add(tmp[0]);
                alter.Add(tmp[1]);
            }
        }

        string[] wczytajPlik()
        {
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            return File.ReadAllLines(ZWTraffic_App.ConfigsPath +
                                  "\\Alteregos.ini");

        }
    }
}
