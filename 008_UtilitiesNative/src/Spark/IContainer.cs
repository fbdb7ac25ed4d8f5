/*
 * Type-based service resolution with named child containers, disposable synchronously or
 * asynchronously.
 */
using System;

namespace UtilitiesNative.Spark
{
	public interface IContainer : IDisposable, IAsyncDisposable
	{
		T Resolve<T>();
		T ResolveOrDefault<T>();

		IContainer GetContainer(string name);
	}
}
