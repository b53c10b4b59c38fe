/*
 * Two CodeError subtypes without members, told apart only by type.
 */
namespace License
{
    public class EmptyCodeError : CodeError
    {
    }

    public class InvalidCodeError : CodeError
    {
    }
}
