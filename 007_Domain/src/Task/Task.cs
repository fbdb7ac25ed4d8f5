/*
 * Small init-only settings records; only Rake computes values.
 */
namespace Domain.Task;


public record Rake {
  public Double  Amount { init; get; }
  public Double? Cap    { init; get; }

  /// <summary>
  /// Only Cap is divided, so a cap of 3 with big blind 2 gives 1.5. Amount is returned unchanged,
  /// and a null cap stays null.
  /// </summary>
  public (Double rake, Double? cap) ToTupleInBB(Double bigBlind) => (Amount, Cap / bigBlind);

  /// <summary>
  /// A null Cap does not count as zero.
  /// </summary>
  public Boolean IsChipEv() => Amount == 0 || Cap == 0;
}

public record Roots {
  public String? InputId  { init; get; }
  public String? OutputId { init; get; }
  public String? Runouts  { init; get; }

  public override String ToString() 
    => Utilities.Strings.ToStringHelper.Create(this, "Roots")
              .AddOptional(InputId, nameof(InputId))
              .AddOptional(OutputId, nameof(OutputId))
              .AddOptional(Runouts, nameof(Runouts))
              .ToString();
}

public record SolverControl {
  public Int32? FailAt { init; get; }
}
