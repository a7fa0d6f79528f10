using Global;
using ModelBasic;

namespace DalmeVex
{
    public static class IIErrInterface
    {
        /// <summary>
        /// A new handler is created on every call, so no state is shared between calls.
        /// </summary>
        public static IErrHandler<string> GetIErrHandler<T>(this T tt) where T : IIERR
        {
            return new ErrHandler<string>();
        }
    }

    /// <summary>Marks the types that may call the extension above.</summary>
    public interface IIERR { }
}
