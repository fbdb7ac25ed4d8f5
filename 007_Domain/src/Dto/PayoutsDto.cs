/*
 * Carries a payout description between the domain Payouts type and its JSON form: table stacks,
 * optional bets, stacks on other tables, an encoded places string, and knockout or
 * progressive-knockout settings. ToDto and FromDto convert to and from Payouts, using
 * PayoutsEncoder to turn the places list into a compact string. Parse and ToJsonSerializer read
 * and write the same fields, keyed by property name. Enhance merges payout settings from a second
 * instance onto this one's table data. Validate checks the result, whose payout kind depends on
 * which of Places, Knockout and ProgressiveKnockouts are non-null.
 */
using System.Text;
using Domain.Json;
using Domain.Task;
using Utilities.Collection;
using Utilities.Precondition;
using Utilities.Strings;

namespace Domain.Dto;

public partial record PayoutsDto : IJsonDto<PayoutsDto>, IMultilined
{
	public PairIntDto? Positions { get; init; }

	public double[]? StacksOnTheTable { get; init; }

	public double[]? BetsOnTheTable { get; init; }

	public double[]? StacksOnOtherTables { get; init; }

	public string? Places { get; init; }

	public double? Knockout { get; init; }

	public double[]? ProgressiveKnockouts { get; init; }

	public int? KnockoutsPlacesFrom { get; init; }

	public int? KnockoutsPlacesTo { get; init; }

	public string? KnockoutsModel { get; init; }

	public string? ProgressiveKnockoutsModel { get; init; }

	/// <summary>
	/// Keeps this instance's Positions, table stacks, bets and knockout place range, and takes
	/// every other payout field from payouts, so a null field there clears the one here; a null
	/// payouts returns this unchanged.
	/// </summary>
	public PayoutsDto Enhance(PayoutsDto payouts, double? bounty = null)
	{
		if (payouts == null) return this;

		double[]? progressiveKnockouts = null;

		if (payouts.ProgressiveKnockouts != null)
		{
			// One progressive bounty is needed per player: those at this table plus those on other
			// tables from payouts. The existing array must not be longer than this count, because
			// Enumerable.Repeat throws on a negative count.
			var stacksCount = (this.StacksOnTheTable?.Length ?? 0) + (payouts.StacksOnOtherTables?.Length ?? 0);

			progressiveKnockouts = this.ProgressiveKnockouts ?? [];
			// Pads the existing bounties with bounty, or with 1 when none is given; for example, 3
			// table stacks, 2 other stacks, existing [5, 5] and bounty 2 give [5, 5, 2, 2, 2].
			progressiveKnockouts = progressiveKnockouts.Concat(Enumerable.Repeat(bounty ?? 1, stacksCount - progressiveKnockouts.Length)).ToArray();
		}

		return this with
		{
			StacksOnOtherTables = payouts.StacksOnOtherTables,
			Places = payouts.Places,
			Knockout = payouts.Knockout,
			ProgressiveKnockouts = progressiveKnockouts,
			KnockoutsModel = payouts.KnockoutsModel,
			ProgressiveKnockoutsModel = payouts.ProgressiveKnockoutsModel
		};
	}

	/// <summary>
	/// Asserts each rule through the Utilities.Precondition helpers, passing the checked expression
	/// as text for the message.
	/// </summary>
	public void Validate()
	{
		this.Positions.NotNull(nameof(this.Positions));

		this.StacksOnTheTable.NotNull(nameof(this.StacksOnTheTable));
		this.StacksOnTheTable!.All(v => v > 0).True(nameof(this.StacksOnTheTable) + ".All(v => v > 0)");
		// At least one payout kind must be present: places, a fixed knockout, or progressive
		// knockouts.
		this.IsEmpty().False(nameof(this.IsEmpty)+"()");

		if (this.BetsOnTheTable != null)
		{
			// Bets are optional, but when given they must hold at least one value and none may be
			// negative; unlike stacks, zero is allowed.
			this.BetsOnTheTable.IsEmpty().False(nameof(this.BetsOnTheTable) + ".IsEmpty()");
			this.BetsOnTheTable.All(v => v >= 0).True(nameof(this.BetsOnTheTable) + ".All(v => v >= 0)");
		}

		if (this.WithPlaces())
		{
			this.Places!.IsEmpty().False(nameof(this.Places) + ".IsEmpty()");
			this.Places!.All(v => v > 0).True(nameof(this.Places) + ".All(v => v > 0)");
		}

		if (this.StacksOnOtherTables != null)
		{
			this.StacksOnOtherTables!.IsEmpty().False(nameof(this.StacksOnOtherTables) + ".IsEmpty()");
			this.StacksOnOtherTables!.All(v => v > 0).True(nameof(this.StacksOnOtherTables) + ".All(v => v > 0)");
		}

		if (this.IsKo())
		{
			// A knockout must be positive, and its place range needs both ends or neither, which
			// matches FromDto dropping a half-given range.
			this.Knockout!.Value.Positive(nameof(this.Knockout) + ".Value");
			(this.KnockoutsPlacesFrom != null).Equal(this.KnockoutsPlacesTo != null, nameof(this.KnockoutsPlacesFrom) + ".HasValue");
		}
		else
		{
			// Without a knockout, a knockouts model or place range must be absent.
			this.KnockoutsModel.Null(nameof(this.KnockoutsModel));
			this.KnockoutsPlacesFrom.HasValue.False(nameof(this.KnockoutsPlacesFrom)+".HasValue");
			this.KnockoutsPlacesTo.HasValue.False(nameof(this.KnockoutsPlacesTo)+".HasValue");
		}

		if (this.IsPko())
		{
			this.ProgressiveKnockouts!.IsEmpty().False(nameof(this.ProgressiveKnockouts) + ".IsEmpty()");
			// Needs one bounty per stack across this table and other tables, the same count that
			// Enhance pads to.
			this.ProgressiveKnockouts!.Length.Equal(this.StacksOnTheTable!.Length + (this.StacksOnOtherTables?.Length ?? 0), nameof(this.ProgressiveKnockouts) + ".Length");
			this.ProgressiveKnockouts!.All(v => v > 0).True(nameof(this.ProgressiveKnockouts) + ".All(v => v > 0)");
		}
		else
		{
			ProgressiveKnockoutsModel.Null(nameof(this.ProgressiveKnockoutsModel));
		}
	}

	public bool IsEmpty() => !this.WithPlaces() && !this.IsKo() && !this.IsPko();

	public bool WithPlaces() => this.Places != null;

	public bool IsKo() => this.Knockout != null;

	public bool IsPko() => this.ProgressiveKnockouts != null;

	/// <summary>
	/// Places become a run-length string through PayoutsEncoder.Encode, and an Auto model is
	/// written as null so that it is left out of the JSON; a null input yields null despite the
	/// non-nullable return type.
	/// </summary>
	public static PayoutsDto ToDto(Payouts decoded)
	{
		if (decoded == null) return null!;

		return new PayoutsDto
		{
			Positions = decoded.Positions?.ToDto(),
			StacksOnTheTable = decoded.StacksOnTheTable.ToArrayOrNull(),
			BetsOnTheTable = decoded.BetsOnTheTable.ToArrayOrNull(),
			StacksOnOtherTables = decoded.StacksOnOtherTables.ToArrayOrNull(),

			Places = PayoutsEncoder.Encode(decoded.Places.ToArrayOrNull()),

			Knockout = decoded.Knockout,

			ProgressiveKnockouts = decoded.ProgressiveKnockouts.ToArrayOrNull(),
			KnockoutsPlacesFrom = decoded.KnockoutsPlacesRange?.Item1,
			KnockoutsPlacesTo = decoded.KnockoutsPlacesRange?.Item2,

			KnockoutsModel = decoded.KnockoutsModel == Domain.Task.KnockoutsModel.Auto ? null : decoded.KnockoutsModel.Code(),
			ProgressiveKnockoutsModel = decoded.ProgressiveKnockoutsModel == Domain.Task.ProgressiveKnockoutsModel.Auto ? null : decoded.ProgressiveKnockoutsModel.Code()
		};
	}


	/// <summary>
	/// Reverses ToDto: the place range is built only when both ends are present, and a missing or
	/// unparsable model code falls back to the enum's default value through GetValueOrDefault.
	/// </summary>
	public static Payouts? FromDto(PayoutsDto encoded)
	{
		if (encoded == null) return null;

		return new Payouts
		{
			Positions = encoded.Positions?.FromDto(),
			StacksOnTheTable = encoded.StacksOnTheTable.ToImmutableArraySafe(),
			BetsOnTheTable = encoded.BetsOnTheTable.ToImmutableArraySafe(),
			StacksOnOtherTables = encoded.StacksOnOtherTables.ToImmutableArraySafe(),

			Places = PayoutsEncoder.Decode(encoded.Places),
		
			Knockout = encoded.Knockout,

			ProgressiveKnockouts = encoded.ProgressiveKnockouts.ToImmutableArraySafe(),
			KnockoutsPlacesRange = encoded.KnockoutsPlacesFrom == null || encoded.KnockoutsPlacesTo == null ? null : (encoded.KnockoutsPlacesFrom.Value, encoded.KnockoutsPlacesTo.Value),

			KnockoutsModel = KnockoutsModelExtentions.KnockoutsModelMeta.TryParse(encoded.KnockoutsModel).GetValueOrDefault(),
			ProgressiveKnockoutsModel = KnockoutsModelExtentions.ProgressiveKnockoutsModelMeta.TryParse(encoded.ProgressiveKnockoutsModel).GetValueOrDefault(),
		};
	}

	/// <summary>
	/// JSON keys are the property names taken via nameof, so renaming a property changes the key
	/// that Parse expects and that ToJsonSerializer writes.
	/// </summary>
	public static PayoutsDto Parse(JsonDeserializer deserializer) =>
			deserializer.Parse(p => new PayoutsDto
			{
				Positions = p.GetDto<PairIntDto>(nameof(Positions)),
				StacksOnTheTable = p.GetNumberArray<double>(nameof(StacksOnTheTable)),
				BetsOnTheTable = p.GetNumberArray<double>(nameof(BetsOnTheTable)),
				StacksOnOtherTables = p.GetNumberArray<double>(nameof(StacksOnOtherTables)),
				Places = p.GetString(nameof(Places)),
				Knockout = p.GetNumberNullable<double>(nameof(Knockout)),
				ProgressiveKnockouts = p.GetNumberArray<double>(nameof(ProgressiveKnockouts)),
				KnockoutsPlacesFrom = p.GetNumberNullable<int>(nameof(KnockoutsPlacesFrom)),
				KnockoutsPlacesTo = p.GetNumberNullable<int>(nameof(KnockoutsPlacesTo)),
				KnockoutsModel = p.GetString(nameof(KnockoutsModel)),
				ProgressiveKnockoutsModel = p.GetString(nameof(ProgressiveKnockoutsModel))
			});

	/// <summary>
	/// Writes the same keys, in the same order, that Parse reads.
	/// </summary>
	public JsonSerializer ToJsonSerializer() =>
		new JsonSerializer()
			.Add(this.Positions, nameof(this.Positions))
			.Add(this.StacksOnTheTable, nameof(this.StacksOnTheTable))
			.Add(this.BetsOnTheTable, nameof(this.BetsOnTheTable))
			.Add(this.StacksOnOtherTables, nameof(this.StacksOnOtherTables))
			.Add(this.Places, nameof(this.Places))
			.Add(this.Knockout, nameof(this.Knockout))
			.Add(this.ProgressiveKnockouts, nameof(this.ProgressiveKnockouts))
			.Add(this.KnockoutsPlacesFrom, nameof(this.KnockoutsPlacesFrom))
			.Add(this.KnockoutsPlacesTo, nameof(this.KnockoutsPlacesTo))
			.Add(this.KnockoutsModel, nameof(this.KnockoutsModel))
			.Add(this.ProgressiveKnockoutsModel, nameof(this.ProgressiveKnockoutsModel));

	/// <summary>
	/// Lists the same fields as the JSON form through MultilineHelper, using the given prefix.
	/// </summary>
	public string ToStringMultiline(string prefix = "") =>
		MultilineHelper.Create(this, nameof(PayoutsDto), prefix)
			.AddBase(this.Positions, nameof(this.Positions))
			.AddBase(this.StacksOnTheTable, nameof(this.StacksOnTheTable))
			.AddBase(this.BetsOnTheTable, nameof(this.BetsOnTheTable))
			.AddBase(this.StacksOnOtherTables, nameof(this.StacksOnOtherTables))
			.AddBase(this.Places, nameof(this.Places))
			.Add(this.Knockout, nameof(this.Knockout))
			.AddBase(this.ProgressiveKnockouts, nameof(this.ProgressiveKnockouts))
			.Add(this.KnockoutsPlacesFrom, nameof(this.KnockoutsPlacesFrom))
			.Add(this.KnockoutsPlacesTo, nameof(this.KnockoutsPlacesTo))
			.Add(this.KnockoutsModel, nameof(this.KnockoutsModel))
			.Add(this.ProgressiveKnockoutsModel, nameof(this.ProgressiveKnockoutsModel))
			.ToString();
}
