/*
 * Single-method contract whose Reset meaning is defined by each implementer.
 */
namespace Utilities.Concurrency;

public interface IResettable
{
    void Reset();
}
