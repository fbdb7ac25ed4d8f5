/*
 * Ways of modelling knockouts. Auto is value 0, the default.
 */
namespace Domain.Task;

public enum KnockoutsModel
{
    Auto,
    Flat,
    Proportional
}
