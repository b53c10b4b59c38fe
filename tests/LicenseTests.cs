/*
 * Parses licence codes of four dash-separated groups. The application, version and licence type
 * are read from the third group, and the second group decides between an unlimited and a
 * time-boxed licence. Validation rejects empty, short and badly checked codes. The last test reads
 * installation state from a per-user registry key whose Path value points at a temporary folder.
 */
using System;
using System.IO;
using License;
using Microsoft.Win32;
using Xunit;

public class LicenseTests
{
    // wrong checksum, never valid
    const string Wrong = "1A2B-5C3F-KD26-1234";

    [Theory]
    [InlineData("1A2B-5C3F-K D26-1234")]
    [InlineData("1A2B-5C3F-KD26LT-1234")]
    public void ReadsAppAndVersion(string code)
    {
        // A space inside the third group or extra letters after it still read as the same
        // application and version.
        var app = new Code(code).GetApp();
        Assert.IsType<License.ZWTraffic>(app.GetApp());
        Assert.Equal("2026", app.GetVersion().ToString());
    }

    [Theory]
    [InlineData("KX26")]
    [InlineData("KD99")]
    public void UnknownAppOrVersionThrows(string act) =>
        Assert.Throws<Exception>(() => new CodeExploded("1A2B-5C3F-" + act + "-XXXX").GetApp());

    [Theory]
    [InlineData("KD26", typeof(LicCommercial))]
    [InlineData("ZD26", typeof(LicUnknown))]
    public void ReadsLicType(string act, Type t) =>
        Assert.IsType(t, new CodeExploded("1A2B-5C3F-" + act + "-XXXX").GetLicType());

    [Fact]
    public void InvalidCodeComponentHasUnknownType()
    {
        var c = new CodeComponent(Wrong);
        Assert.IsType<LicUnknown>(c.GetLicType());
        // An invalid code still reports unlimited time.
        Assert.IsType<UnlimitedLic>(c.GetTime());
    }

    [Theory]
    [InlineData("5C3F", null)]
    [InlineData("A12C", "10-11-2024")]
    public void ReadsTime(string time, string expiry)
    {
        var t = new CodeExploded("1A2B-" + time + "-KD26-XXXX").GetTime();
        if (expiry == null) { Assert.IsType<UnlimitedLic>(t); return; }
        var tb = Assert.IsType<TimeBoxedLic>(t);
        // The expiry depends on the installation date, so one is set before the text is read.
        tb.SetInstalationDate(new DateTime(2024, 1, 15));
        Assert.Equal(expiry, tb.ToString());
    }

    [Fact]
    public void TimeBoxedExpiry()
    {
        // Thirty days include the installation day, so the expiry falls 29 days later, across a
        // month and year boundary.
        var t = new TimeBoxedLic(30);
        t.SetInstalationDate(new DateTime(2023, 12, 15));
        Assert.Equal(new DateTime(2024, 1, 14), t.ExpirationDate());
        Assert.Equal("14-01-2024", t.ToString());
    }

    [Theory]
    [InlineData("")]
    [InlineData("1A2B-5C3F-KD26")]
    [InlineData(Wrong)]
    public void RefusesCode(string code) => Assert.False(new CodeExploded(code).IsValid());

    [Theory]
    [InlineData("", typeof(EmptyCodeError))]
    [InlineData(Wrong, typeof(InvalidCodeError))]
    public void ValidateThrows(string code, Type t) =>
        Assert.Throws(t, () => new CodeExploded(code).Validate());

    [Theory]
    [InlineData(null, true)]
    [InlineData("a.txt", true)]
    [InlineData("a.zrx", false)]
    public void InstallationState(string file, bool uninstalled)
    {
        const string key = @"SOFTWARE\BRAMETIX\ZWDrill\2019";
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            if (file != null)
            {
                File.WriteAllText(Path.Combine(dir, file), "");
                // The Path value is written only when a file is made; for the null case no key
                // exists.
                using (var k = Registry.CurrentUser.CreateSubKey(key)) k.SetValue("Path", dir);
            }
            var r = new InstallationStateReader(new Apka(new ZWDrill(), new Ver2019()));
            // A missing key counts as uninstalled, and so does a folder holding only a .txt file.
            // A folder holding a .zrx file does not.
            Assert.Equal(uninstalled, r.IsUnInstalled());
        }
        finally
        {
            // Passing false means no exception when the key was never created.
            Registry.CurrentUser.DeleteSubKeyTree(key, false);
            Directory.Delete(dir, true);
        }
    }
}
