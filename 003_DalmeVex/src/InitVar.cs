/*
 * Each call returns a new ProjectVar, exposed only as IProjectVar.
 */
using Global;
using System.Runtime.CompilerServices;

public class InitVar
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IProjectVar GetProjectVar()
    {
        return new ProjectVar();
    }
}
