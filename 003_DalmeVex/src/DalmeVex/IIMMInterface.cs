using Global;

namespace DalmeVex
{
    public static class IIMMInterface
    {
        /// <summary>
        /// Returns a new GlobalVar on each call; the receiver only limits the method to IMMarker
        /// types.
        /// </summary>
        public static IGlobalVar GetIGlobalVar<T>(this T tt) where T : IMMarker
        {
            return new GlobalVar();
        }
    }

    /// <summary>Marks the types that may call the extension above.</summary>
    public interface IMMarker { }
}
