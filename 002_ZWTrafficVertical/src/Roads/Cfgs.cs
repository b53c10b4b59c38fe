/*
 * Looks up a named group in the T-6.ini file in the configured folder and returns that line's
 * three comma-separated numbers, parsed with the invariant culture, as a T6_cfg.
 */
using System;
using System.Globalization;
using System.IO;
using ZWTraffic.Base;

namespace ZWTraffic.Vertical.T6
{
	public struct T6_cfg { public double szerokosc, zaokraglenie, odsuniecie; };

	class T6_cfgs
	{
		public static T6_cfg Get(string group)
		{
			foreach (string line in wczytajPlik())
			{
				string[] part = line.Split(',');
				if (part[0] == group)
				{
					return new T6_cfg()
					{
						szerokosc = double.Parse(part[1], CultureInfo.InvariantCulture),
						zaokraglenie = double.Parse(part[2], CultureInfo.InvariantCulture),
						odsuniecie = double.Parse(part[3], CultureInfo.InvariantCulture)
					};
				}
			}
			// A group that matches no line yields all-zero values.
			return new T6_cfg();
		}

		private static string[] wczytajPlik()
		{
			return File.ReadAllLines(ZWTraffic_App.ConfigsPath + @"\T-6.ini");
		}
	}
}
