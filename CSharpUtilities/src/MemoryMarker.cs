/*
 * Declares an empty class with no members, fields or behaviour.
 */
namespace CSharpUtilities
{
    public class MemoryMarker
    {
    }
}
