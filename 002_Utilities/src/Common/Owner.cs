/*
 * Two-valued enumeration, IP or OOP, with no behavior of its own.
 */
namespace Utilities.Common;

public enum Owner
{
    IP,
    OOP
}
