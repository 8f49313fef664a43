/*
 * Typed clone contract, so callers get the copy as T and need no cast from object.
 */
namespace ScreenSearch.Models
{
    public interface ICloneable<T>
    {
        T Clone();
    }
}
