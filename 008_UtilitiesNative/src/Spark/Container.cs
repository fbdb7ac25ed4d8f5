/*
 * Holds the objects built by ContainerBuilder, keyed by type, and resolves them by exact type. At
 * construction, it enumerates each entity that is an ISubContainer as name/container pairs and
 * gathers them into one lookup; a name repeated across entities makes ToDictionary throw. Dispose
 * prefers each entity's synchronous Dispose, and DisposeAsync prefers its asynchronous one.
 */
using Utilities.Collection;
using UtilitiesNative.Concurrency;

namespace UtilitiesNative.Spark;

public sealed class Container : IContainer, IDisposable, IAsyncDisposable
{
    private readonly IDictionary<Type, object> entities;
    private readonly IDictionary<string, Lazy<IContainer>> containers;

    public Container(IDictionary<Type, object> entities)
    {
        this.entities = entities;
        containers = entities
            .Select(e => e.Value as ISubContainer)
            .Where(s => s != null)
            .SelectMany(s => s!)
            .ToDictionary(e => e.Item1, e => e.Item2);
    }

    /// <summary>
    /// The dictionary indexer throws for an unregistered type; ResolveOrDefault returns null
    /// instead.
    /// </summary>
    public T Resolve<T>() => (T)entities[typeof(T)];

    public T? ResolveOrDefault<T>() => (T?)entities.GetDefault(typeof(T), null);

    public IContainer? GetContainer(string name) => containers.GetDefault(name, null)?.Value;

    public void Dispose()
    {
        var listForAsync = new List<IAsyncDisposable>();
        foreach (var entity in entities.Values)
        {
            if (entity is IDisposable disposable)
            {
                disposable.Dispose();
            }
            else if (entity is IAsyncDisposable asyncDisposable)
            {
                listForAsync.Add(asyncDisposable);
            }
        }

        // Async-only entities are disposed on a background task that is not awaited, so Dispose
        // may return before they finish.
        Task.Run(
                async () =>
                {
                    foreach (var entity in listForAsync)
                    {
                        await entity.DisposeAsync();
                    }
                }
            )
            .Detach();
    }

    public async ValueTask DisposeAsync()
    {
        // Entities that implement both interfaces get only DisposeAsync here, whereas Dispose
        // calls only their Dispose.
        foreach (var entity in entities.Values)
        {
            if (entity is IAsyncDisposable asyncDisposable)
            {
                await asyncDisposable.DisposeAsync();
            }
            else if (entity is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
