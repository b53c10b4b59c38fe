/*
 * Each test starts a new drawing and initializes the plug-in. The tests cover licence startup and
 * refusal, the order of sources for DWGScale, that every IDS_ text id used in the vertical-sign
 * sources loads, and help topic lookup with a logger catching misses.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Xunit;
using _ZWTraffic_Vertical;
using kosztorysowanie;
using ZWTraffic;
using ZWTraffic.Base;
using ZWTraffic.Vertical;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

public class PlugInTests
{
    /// <summary>
    /// Collected joins printed messages without separators so tests can search them.
    /// </summary>
    class Collected : Library.Logger
    {
        public string Printed = "";
        public override void Print(string message) => Printed += message;
    }

    const string licenceKey = @"SOFTWARE\BRAMETIX\ZWTraffic\2026";

    public PlugInTests()
    {
        Cad.NewDrawing();
        new PlugInApplication().Initialize();
    }

    [Fact]
    public void StartSetsTheLicenceThatRefusesACommandWithNoCodeOrAWrongOne()
    {
        Registry.CurrentUser.DeleteSubKeyTree(licenceKey, false);
        Kosztorys_cmd cmd = (Kosztorys_cmd)Activator.CreateInstance(typeof(Kosztorys_cmd), true);
        Assert.IsType<ZWTraffic2026License>(ZWTraffic_Vertical_cmd.License);
        // With no licence key, the command's Init reports LicenseExpired.
        Assert.Equal(ErrorStatus.LicenseExpired, cmd.Init());

        // A wrong check group, a missing group and malformed groups all leave the licence
        // inactive.
        foreach (string code in new[] { "1A2B-5C3F-KD26-1234", "1A2B-5C3F-KD26", "XYZ-QQQ-KD26-1234" })
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(licenceKey))
            {
                key.SetValue("Code", code);
            }
            Assert.False(new ZWTraffic2026License().IsActive());
        }
        // The key is removed so other tests start without a code.
        Registry.CurrentUser.DeleteSubKeyTree(licenceKey, false);
    }

    [Fact]
    public void ScaleComesFromTheDrawingThenTheDefaultsFileThenTheDefaults()
    {
        string defaults = ZWTraffic_App.ConfigsPath + "\\ZWTrafficDefaults.ini";
        // With no defaults file and no XData, the scale is 1.
        Assert.Equal(1, new CurrentSettings().DWGScale);

        File.WriteAllText(defaults, "[Settings]\nDWGScale=5\n");
        try
        {
            Assert.Equal(5, new CurrentSettings().DWGScale);
            BlockTableRecord ms = Cad.Get<BlockTableRecord>(new ZWLibrary.Blocks().ModelSpace());
            // XData under "Drogi" on model space wins over the defaults file: 2.5 rather than 5.
            ms.XData = new ResultBuffer(new TypedValue(1001, "Drogi"), new TypedValue(1000, "DWGScale=2.5"));
            Assert.Equal(2.5, new CurrentSettings().DWGScale);
        }
        finally
        {
            // The file is deleted so other tests see the built-in default again.
            File.Delete(defaults);
        }
    }

    [Fact]
    public void EveryTextThatTheCodeReadsLoads()
    {
        // The path climbs four folders from the application folder to reach the vertical-sign
        // sources.
        string src = Path.GetFullPath(Path.Combine(ZWTraffic_App.Path, "..", "..", "..", "..", "002_ZWTrafficVertical", "src"));
        string[] ids = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(IDS_\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value)).Distinct().ToArray();

        // The count is pinned at 26, so adding or removing an id in the sources changes this
        // number.
        Assert.Equal(26, ids.Length);
        // A text that cannot be loaded contains "failed to load resource".
        Assert.All(ids, id => Assert.DoesNotContain("failed to load resource", new VTexts().get(id)));
    }

    [Fact]
    public void HelpTopicOfACommandAndACommandWithNone()
    {
        Collected log = new Collected();
        ZWTraffic_HelpCFG.Log = log;
        Kosztorys_cmd cmd = (Kosztorys_cmd)Activator.CreateInstance(typeof(Kosztorys_cmd), true);

        Assert.Equal("Kosztorys.htm", cmd.helpID());
        Assert.Equal(ZWTraffic_App.Path + "\\Help.chm", cmd.helppath());
        // A known topic logs nothing. An unknown one returns "" and logs its name.
        Assert.Equal("", log.Printed);
        Assert.Equal("", new ZWTraffic_HelpCFG().Get("T6_MainRoad"));
        Assert.Contains("T6_MainRoad", log.Printed);
    }
}
