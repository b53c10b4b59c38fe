/*
 * Reads Alteregos.ini from the configs folder into two parallel lists, so that original[i] and
 * alter[i] name a sign and its opposite view.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
                // A line without a comma leaves tmp with one element, so tmp[1] throws; fields
                // after the second comma are ignored.
                tmp = line.Split(',');
                original.Add(tmp[0]);
                alter.Add(tmp[1]);
            }
        }

        string[] wczytajPlik()
        {
            return File.ReadAllLines(ZWTraffic_App.ConfigsPath +
                                  "\\Alteregos.ini");

        }
    }
}
