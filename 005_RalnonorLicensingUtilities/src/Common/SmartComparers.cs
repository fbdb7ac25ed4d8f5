/*
 * Decides per type whether the framework's default equality and ordering are usable. The answer is
 * cached per T as the default comparers, or as null, in which case callers must supply their own.
 */
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public static class SmartComparers<T>
{
	public static readonly IEqualityComparer<T>? EqualityComparer = SmartComparers.DefaultLogicIsEnough(typeof(T))
		? System.Collections.Generic.EqualityComparer<T>.Default
		: null;

	public static readonly IComparer<T>? Comparer = SmartComparers.DefaultLogicIsEnough(typeof(T))
			? Comparer<T>.Default
			: null;
}

public static class SmartComparers
{
	// primitive types are ok, Parallel/LINQ will use them.
	// user defined types need custom comparers, because Parallel/LINQ will use default hashers.
	public static bool DefaultLogicIsEnough(Type type)
	{
		// Arrays always fail. Listed primitives and types from non-System, non-Microsoft
		// assemblies pass. Tuples pass when every generic argument does, so (int, string) passes
		// but (int, int[]) fails, as do bool and decimal.
		if (type.IsArray) return false;
		if (baseTypes.Contains(type) || respectedAssembly.Contains(type.Assembly)) return true;

		if (typeof(ITuple).IsAssignableFrom(type))
			if (type.GetGenericArguments().All(DefaultLogicIsEnough))
				return true;

		return false;
	}

	private static readonly HashSet<Type> baseTypes =
	[
		typeof(string), typeof(double), typeof(float), typeof(int),
		typeof(uint), typeof(long), typeof(ulong), typeof(short),
		typeof(ushort),
	];

	/// <summary>
	/// The assembly set is captured once at type initialization, so assemblies loaded later never
	/// count.
	/// </summary>
	private static readonly HashSet<System.Reflection.Assembly> respectedAssembly =
		AppDomain.CurrentDomain.GetAssemblies()
			.Where(a => !a.FullName!.StartsWith("System") && !a.FullName!.StartsWith("Microsoft"))
			.ToHashSet();
}
