/*
 * Tests the shared Library helpers: INI parsing into named sections, config lookups with a
 * fallback, cfg files in new folders, colour histograms of images, caret placement in a grid cell,
 * loggers that write to a file or a text box, and angle conversion. Each test instance works in
 * its own temporary folder. The constructor creates it and Dispose deletes it with its contents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Library;
using Xunit;

public class KernelTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    public KernelTests() => Directory.CreateDirectory(dir);
    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void ReadsConfigFile()
    {
        var f = Path.Combine(dir, "c.ini");
        // These lines pin down the parser's rules. Text after ';' is dropped. The line before the
        // first header belongs to no section. Keys and values are trimmed. Only the first '='
        // splits, so u keeps "x=y". Header names match regardless of case, and a repeated header
        // starts a new Config. A repeated key keeps its last value.
        File.WriteAllLines(f, new[] { "z=0", "[Main] ; c", "a = 1 ; c", "; b = 2", "u = x=y", "[other]", "a=2", "a=4", "[MAIN]", "a=3" });
        var all = new Config_Reader(f).Configs;
        // There are three Configs: [Main], [other] and [MAIN]; z=0 forms none.
        Assert.Equal(3, all.Count);
        var m = all.Get("main");
        Assert.Equal(2, m.Count);
        // The Config holds a and u; the commented-out b is absent.
        Assert.Equal(2, m[0].Count);
        Assert.Equal("1", m[0].AsString("a"));
        Assert.Equal("x=y", m[0].AsString("u"));
        Assert.Equal("3", m[1].AsString("a"));
        // a=4 replaced the earlier a=2 in the same section.
        Assert.Equal("4", all.Get("other")[0].AsString("a"));
    }

    [Theory]
    [InlineData("2.5", 2.5)]
    [InlineData("abc", 7.0)]
    [InlineData(null, 7.0)]
    public void AsDouble(string val, double expected)
    {
        var c = new Config("x");
        if (val != null) c.Add("v", val);
        // A missing or unparsable value falls back to the given default, 7.
        Assert.Equal(expected, c.AsDouble("v", 7));
    }

    [Fact]
    public void CfgRoundTripInNewFolders()
    {
        var f = Path.Combine(dir, "a", "b", "f.cfg");
        // Both missing folders, a and b, are created.
        Assert.True(UserFile.EnsurePathExist(f));
        var cfg = new Dictionary<string, string> { ["k"] = "v", ["x"] = "1" };
        Assert.True(UserFile.SaveAsCfg(f, cfg, "|"));
        // Saving with "|" and reading back gives an equal dictionary. A file that does not exist
        // reads as null.
        Assert.Equal(cfg, UserFile.ReadAsCfg(f, "|"));
        Assert.Null(UserFile.ReadAsCfg(f + "x", "|"));
    }

    [Fact]
    public void Histogram()
    {
        var f = Path.Combine(dir, "h.png");
        Color a = Color.FromArgb(255, 0, 0), b = Color.FromArgb(0, 0, 255);
        using (var bmp = new Bitmap(2, 2))
        {
            // Three red pixels and one blue one.
            bmp.SetPixel(0, 0, a); bmp.SetPixel(0, 1, a); bmp.SetPixel(1, 0, a); bmp.SetPixel(1, 1, b);
            bmp.Save(f, ImageFormat.Png);
        }
        var h = new Histogram(f).Get();
        Assert.Equal(2, h.Count);
        Assert.Equal(3, h[a]);
        Assert.Equal(1, h[b]);
        // The result is true when the image has more distinct colours than the limit: 2 > 1 is
        // true and 2 > 2 is false.
        Assert.True(new Histogram().HasMoreColors(f, 1));
        Assert.False(new Histogram().HasMoreColors(f, 2));
    }

    [Fact]
    public void GridCursor()
    {
        using (var form = new Form())
        {
            var g = new DataGridView { AllowUserToAddRows = false };
            g.Columns.Add(new DataGridViewTextBoxColumn());
            g.Columns.Add(new DataGridViewCheckBoxColumn());
            g.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true });
            g.Rows.Add("abcdef", true, "x");
            form.Controls.Add(g);
            form.Show();
            // The caret cannot be placed in a check box cell or in a read-only cell. In an
            // editable text cell the editor opens with the caret at the given index.
            g.CurrentCell = g[1, 0];
            Assert.False(g.SetCursorPosition(2));
            g.CurrentCell = g[2, 0];
            Assert.False(g.SetCursorPosition(2));
            g.CurrentCell = g[0, 0];
            Assert.True(g.SetCursorPosition(2));
            var tb = (TextBox)g.EditingControl;
            Assert.Equal(2, tb.SelectionStart);
            // An existing three-character selection is collapsed to a bare caret at index 1.
            tb.Select(0, 3);
            Assert.True(g.SetCursorPosition(1));
            Assert.Equal(1, tb.SelectionStart);
            Assert.Equal(0, tb.SelectionLength);
        }
    }

    [Fact]
    public void Loggers()
    {
        var f = Path.Combine(dir, "log.txt");
        var log = new Logger_TxtFile(f);
        log.Print("one");
        log.Print("two");
        var lines = File.ReadAllLines(f);
        Assert.Equal(2, lines.Length);
        // Each Print writes one line ending in ": " and the message. The text before that is not
        // checked.
        Assert.EndsWith(": one", lines[0]);
        Assert.EndsWith(": two", lines[1]);
        var tb = new TextBox { Text = "a" };
        new Logger_TextBox(tb).Print("b");
        // The text box logger puts the message on a new line after the existing text.
        Assert.Equal("a" + Environment.NewLine + "b", tb.Text);
    }

    [Fact]
    public void Angles()
    {
        // The results are compared to 12 decimal places.
        Assert.Equal(Math.PI / 2, AngleConverter.Deg2Rad(90), 12);
        Assert.Equal(180, AngleConverter.Rad2Deg(Math.PI), 12);
    }
}
