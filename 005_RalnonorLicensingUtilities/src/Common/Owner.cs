/*
 * Two-value enumeration with no explicit values, so IP is 0 and OOP is 1.
 */
namespace Ralnonor.Licensing.Utilities.Common;

public enum Owner
{
    IP,
    OOP,
}
