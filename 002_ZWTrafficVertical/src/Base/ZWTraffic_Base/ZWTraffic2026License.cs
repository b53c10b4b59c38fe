/*
 * Reports the 2026 ZWTraffic licence as active when the code stored under the application's
 * registry path in HKEY_CURRENT_USER is valid, matches this application and version, and, if
 * time-boxed, has not expired since the stored install date. Any exception, and any invalid or
 * mismatched code, yields UnKnownState.
 */
using System;
using System.Globalization;
using License;
using UserPC;

namespace ZWTraffic.Base
{
    /// <summary>
    /// licence of ZWTraffic 2026: a valid code stored in the registry
    /// </summary>
    public class ZWTraffic2026License : ILicense
    {
        public override bool IsActive()
        {
            return new LicenseStateReader(new Apka(new License.ZWTraffic(), new Ver2026())).GetState().IsActive();
        }
    }

    /// <summary>
    /// state of the licence code stored under the application's registry path,
    /// the install date of a time-boxed licence stored beside it
    /// </summary>
    class LicenseStateReader : ApplicationStateReader
    {
        public LicenseStateReader(Apka app) : base(app)
        {
        }

        public LicenseStateComponent GetState()
        {
            try
            {
                CodeExploded code = new CodeExploded(Rejestr.Read(getRegPath(), "Code") ?? "");
                if (!code.IsValid())
                {
                    return new UnKnownState();
                }
                Apka app = code.GetApp();
                // The hashes bind the code to both application and version: a code made for
                // Ver2025 carries "25" and is rejected here.
                if (app.GetApp().GetHash() != _app.GetHash() || app.GetVersion().GetHash() != _ver.GetHash())
                {
                    return new UnKnownState();
                }
                TimeBoxedLic time = code.GetTime() as TimeBoxedLic;
                if (time == null)
                {
                    return new ActiveState();
                }
                // A missing InstallDate reads as null, so ParseExact throws and the catch returns
                // UnKnownState.
                time.SetInstalationDate(DateTime.ParseExact(Rejestr.Read(getRegPath(), "InstallDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture));
                if (DateTime.Now > time.ExpirationDate())
                {
                    return new ExpiredState();
                }
                return new ActiveState();
            }
            catch (Exception)
            {
                return new UnKnownState();
            }
        }
    }
}
