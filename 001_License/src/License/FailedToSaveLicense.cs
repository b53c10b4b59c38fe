/*
 * An ActivationError subtype with no members of its own; callers tell it apart by type.
 */
namespace License
{
    public class FailedToSaveLicense: ActivationError
    {

    }
}
