/*
 * Collects service registrations and turns them into a Container. Register and RegisterInstance
 * create descriptors holding a factory lambda and its declared dependencies; As and AsSelf file a
 * descriptor under a type, and only filed descriptors are built. Build works in passes: a
 * descriptor is built once all its dependencies exist, first treating optional ones as required
 * and then letting them be absent. Anything still unbuilt fails a precondition that lists its
 * missing types.
 */
using System.Collections.Immutable;
using Utilities.Collection;
using Utilities.Precondition;
using Utilities.Strings;

namespace UtilitiesNative.Spark;

public class ContainerBuilder
{
    private readonly Dictionary<Dependency, Descriptor> descriptors = new Dictionary<Dependency, Descriptor>();

    public IContainer Build()
    {
        // Build works on a copy, so it can remove descriptors as they are built while the
        // builder's registrations stay intact.
        var descriptors = this.descriptors.ToDictionary(e => e.Key, e => e.Value);
        var entities = new Dictionary<Type, object>();
        var dependenciesOnIteration = new HashSet<Dependency>();

        // Repeats passes until a pass builds nothing or nothing is left. For example, if A depends
        // on B and A comes first in the enumeration, the first pass builds only B and the second
        // builds A.
        void registerEntities(bool allowOptional)
        {
            do
            {
                dependenciesOnIteration.Clear();

                foreach (var (dependency, descriptor) in descriptors)
                {
                    // Optional dependencies count as met only in the second phase, so a service
                    // first waits for its optional dependencies to be built whenever they can be.
                    if (descriptor.Dependencies.All(
                        d => entities.ContainsKey(d.Type) || (d.IsOptional & allowOptional)
                    ))
                    {
                        // Entities are keyed by the type the descriptor was filed under. A
                        // descriptor filed under two types is therefore stored twice but built
                        // once, because GetValue caches its value.
                        entities[dependency.Type] = descriptor.GetValue(entities);
                        dependenciesOnIteration.Add(dependency);
                    }
                }

                foreach (var dependency in dependenciesOnIteration)
                {
                    descriptors.Remove(dependency);
                }
            }
            while (!descriptors.IsEmpty() && !dependenciesOnIteration.IsEmpty()); // It means on last iteration we register at least one service
        }

        registerEntities(false);
        // Optional dependencies that were never built are read as null through ResolveOptional.
        registerEntities(true);

        if (!descriptors.IsEmpty())
        {
            var errorMessage = descriptors
                .Select(
                    e =>
                    {
                        var missingDependency = e.Value.Dependencies
                            .Select(d => d.Type)
                            .Except(entities.Keys)
                            .ToStringPretty();
                        return $"{System.Environment.NewLine}{e.Key}: {missingDependency}";
                    }
                )
                .ToStringPretty();
            Preconditions.Fail("Failed to find dependency on " + errorMessage);
        }

        return new Container(entities);
    }

    public IDescriptor Register<T>(Func<Locator, T> lambda, params Dependency[] dependencies) =>
        new Descriptor(this, typeof(T), s => lambda(s)!, dependencies);

    public IDescriptor RegisterInstance<T>(T instance, params Dependency[] dependencies) =>
        Register(_ => instance, dependencies).AsSelf();

    private record Descriptor(ContainerBuilder Builder, Type SelfType, Func<Locator, object> Lambda, Dependency[] Dependencies) : IDescriptor
    {
        private Optional<object> value;

        /// <summary>
        /// Filing under a type that is already taken replaces the earlier descriptor for that type.
        /// </summary>
        public IDescriptor As<T>() => Builder.descriptors[typeof(T)] = this;

        public IDescriptor AsSelf() => Builder.descriptors[SelfType] = this;

        /// <summary>
        /// Has no effect, since every descriptor already caches its value after the first GetValue.
        /// </summary>
        public IDescriptor SingleInstance() => this;

        public object GetValue(IDictionary<Type, object> entities)
        {
            if (!value.HasValue)
            {
                // The Locator limits Resolve to the declared dependencies.
                value = Optional<object>.Of(Lambda(new Locator(entities, Dependencies)));
            }

            return value.Value;
        }
    }

    public record Dependency(Type Type, bool IsOptional = false)
    {
        /// <summary>
        /// Lets a plain Type be passed where a Dependency is expected, and makes it a required
        /// dependency.
        /// </summary>
        public static implicit operator Dependency(Type type) => new Dependency(type);

        public override string ToString() => ToStringHelper.Create(this, "Dependency")
            .AddValue(Type)
            .AddOptional(IsOptional, v => !v, "IsOptional")
            .ToString();
    }

    public interface IDescriptor
    {
        IDescriptor As<T>();

        IDescriptor AsSelf();

        IDescriptor SingleInstance();
    }
}

public readonly record struct Locator(IDictionary<Type, object> Entities, ContainerBuilder.Dependency[] Filter)
{
    public T Resolve<T>()
    {
        // Contains compares Dependency records by value, and typeof(T) converts to a required
        // Dependency. A dependency declared optional therefore never matches here and must be read
        // through ResolveOptional.
        Preconditions.True(Filter.Contains(typeof(T)), "Proper register dependency");
        return (T)Entities[typeof(T)];
    }

    /// <summary>
    /// Does no filter check: any built entity can be read, and a missing one yields null.
    /// </summary>
    public T? ResolveOptional<T>() => (T?)Entities.GetDefault(typeof(T), null);
}
