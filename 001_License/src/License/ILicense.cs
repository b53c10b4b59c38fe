/*
 * Abstract license and license-state types that answer IsActive: the unknown and expired states
 * answer false, the active state answers true, and ExpiringState takes its true answer from
 * ActiveState.
 */
namespace License
{
    public abstract class ILicense
    {
        public abstract bool IsActive();
    }


    public abstract class LicenseStateComponent : AppComponent
    {
        public abstract bool IsActive();
    }

    public class UnKnownState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return false;
        }
    }
    public class ExpiredState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return false;
        }
    }
    public class ActiveState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return true;
        }
    }
 
    public class ExpiringState : ActiveState
    {
    }
}
