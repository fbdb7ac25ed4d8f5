/*
 * Contract for types with a parameterless Reset that returns nothing.
 */
namespace Ralnonor.Licensing.Utilities.Concurrency;

public interface IResettable
{
    void Reset();
}
