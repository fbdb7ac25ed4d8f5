/*
 * Declares only Return, through which a value is handed back to the pool.
 */
namespace Utilities.Concurrency;

public interface IConcurrentPool<T>
{
    void Return(T value);
}
