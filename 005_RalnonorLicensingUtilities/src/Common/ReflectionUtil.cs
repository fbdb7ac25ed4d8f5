using System.Diagnostics.CodeAnalysis;
using Ralnonor.Licensing.Utilities.Common.Ordering;

namespace Ralnonor.Licensing.Utilities.Common;

public static class ReflectionUtil
{
	/// <summary>
	/// Searches loaded assemblies in reverse load order and returns the first match, so a
	/// later-loaded assembly wins over an earlier one.
	/// </summary>
	public static Type? GetType(string name)
	{
		// entity with precedence must be the last loaded 
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Reverse())
		{
			var type = assembly.GetType(name);
			if (type != null) return type;
		}
		return null;
	}

	/// <summary>
	/// Casts through dynamic, so the conversion (numeric ones included) is chosen from the run-time
	/// type and an unsupported one throws only then.
	/// </summary>
	public static T RuntimeCast<T>(this object? value) => (T)(dynamic?)value;
}
