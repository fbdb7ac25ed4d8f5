/*
 * Pairs each value of the two knockout model enums with a string code through EnumMeta tables, and
 * exposes those codes as Code extension methods: one for KnockoutsModel and one for
 * ProgressiveKnockoutsModel. In both tables every code is spelled the same as its enum member.
 */
using static Domain.Task.PokerDomain;
using Utilities.Common;

namespace Domain.Task;

public static class KnockoutsModelExtentions {
    public static readonly EnumMeta<KnockoutsModel> KnockoutsModelMeta = new(new (KnockoutsModel enumeration, string code)[]
    {
        (KnockoutsModel.Auto, "Auto"),
        (KnockoutsModel.Flat, "Flat"),
        (KnockoutsModel.Proportional, "Proportional"),
    });
        
    public static string Code(this KnockoutsModel knockoutsModel) => KnockoutsModelMeta.Code(knockoutsModel);
    public static readonly EnumMeta<ProgressiveKnockoutsModel> ProgressiveKnockoutsModelMeta = new(new (ProgressiveKnockoutsModel enumeration, string code)[]
    {
        (ProgressiveKnockoutsModel.Auto, "Auto"),
        (ProgressiveKnockoutsModel.TrueBounty, "TrueBounty"),
        (ProgressiveKnockoutsModel.Proportional, "Proportional"),
    });

    public static string Code(this ProgressiveKnockoutsModel progressiveKnockoutsModel) => ProgressiveKnockoutsModelMeta.Code(progressiveKnockoutsModel);
}
