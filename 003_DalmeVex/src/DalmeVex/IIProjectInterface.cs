using Global;
using ModelBasic;

namespace DalmeVex
{
    public static class IIProjectInterface
    {

        /// <summary>
        /// The receiver is not used; it only limits the method to IProjectMarker types.
        /// </summary>
        public static IProjectVar GetIProjHandler<T>(this T tt) where T : IProjectMarker
        {
            return NewIProjectVar.GetNewIProjectVar();
        }

    }

    /// <summary>Marks the types that may call the extension above.</summary>
    public interface IProjectMarker { }
}
