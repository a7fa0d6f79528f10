/*
 * Declares static slots for the shared project-variable object and error handler, which
 * GetNewIProjectVar fills, plus generic holder types.
 */
namespace ModelBasic
{
    public class ProjectVarDef
    {
        public static Global.IProjectVar iProjectVar;
    }

    public class ErrDef
    {
        public static IErrHandler<string> iErrHandler;
    }

    public class Error<T>
    {
        private T data;
        public ProgHandler.ErrInfoHandler<string> errInfoTransmit;
    }

    public class ValueHolder<T>
    {
    }
}
