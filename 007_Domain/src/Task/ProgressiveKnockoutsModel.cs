/*
 * Ways of modelling progressive knockouts. Auto is value 0, the default.
 */
namespace Domain.Task;

public enum ProgressiveKnockoutsModel
{
    Auto,
    TrueBounty,
    Proportional
}
