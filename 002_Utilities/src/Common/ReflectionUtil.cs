/*
 * Finds a type by name in loaded assemblies, scanning them in reverse order, and returns the first
 * match or null.
 */
namespace Utilities.Common;

public static class ReflectionUtil
{
    public static Type? GetType(string name)
    {
        foreach (Type type in System.AppDomain.CurrentDomain.GetAssemblies().Reverse().
                                   Select(assembly => assembly.GetType(name)))
        {
            if (type != null)
            {
                return type;
            }
        }

        return null;
    }
}
