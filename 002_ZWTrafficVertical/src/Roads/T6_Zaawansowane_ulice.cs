/*
 * Registers three ZWCAD commands, each creating a T6_cmd and calling Run with a bracketed key. Run
 * stops with a warning box unless Init returns OK. Otherwise it passes the T6_cfgs configuration
 * for that key, with the texts, to Road.Draw.
 */
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Colors;

using ZWTraffic.Vertical;


namespace ZWTraffic.Vertical.T6
{
	public class T6_cmd : ZWTraffic_Vertical_cmd
	{
		[CommandMethod("T6_MainRoad")]
		static public void DrawMainRoad()
		{
			T6_cmd cn = new T6_cmd();
			cn.Run("[MainRoad]");
		}

		[CommandMethod("T6_MinorRoad")]
		static public void DrawMinorRoad()
		{
			T6_cmd cn = new T6_cmd();
			cn.Run("[MinorRoad]");
		}

		[CommandMethod("T6_TramTracks")]
		static public void DrawTramTracks()
		{
			T6_cmd cn = new T6_cmd();
			cn.Run("[TramTracks]");
		}

		public override string cmdname()
		{
			return "T6_MainRoad";
		}

		public override string helpID()
		{
			return "T6_MainRoad";
		}

		/// <summary>
		/// Private, so instances are created only by the static command methods.
		/// </summary>
		private T6_cmd()
			: base(new VTexts())
		{
		}

		void Run(string v)
		{
			if (Init() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
			{
				MessageBox.Show(texts.get("IDS_LicenseExpired"), "ZWCAD", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Road.Draw(T6_cfgs.Get(v), texts);
		}
	}
}
