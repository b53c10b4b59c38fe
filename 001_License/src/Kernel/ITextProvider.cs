/*
 * Contract by which callers get a text string from an ID.
 */
namespace Library
{
    public interface ITextProvider
    {
        string get(string ID);
    }
}
