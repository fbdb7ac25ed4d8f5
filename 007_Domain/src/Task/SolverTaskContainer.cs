/*
 * Holds the optional parts of a solver task in one immutable record whose equality is by content.
 * Equals compares JSON text that ToJson renders from all eight fields, and a Lazy keeps that text
 * per instance. ToStringMultiline dumps the same fields in readable form.
 */
using Domain.Dto;
using Domain.Json;
using Utilities.Strings;
using Domain.InternalApi.User;

namespace Domain.Task;

public partial record SolverTaskContainer : IMultilined
{
	/// <summary>
	/// Every field is null, so ToNullIfDefault on this instance returns null.
	/// </summary>
	public static readonly SolverTaskContainer Empty = new()
	{
		Meta = null,
		GameHistory = null,
		Tournament = null,
		BlindStructure = null,
		MttSettings = null,
		BatchMeta = null,
		HasSmallBlind = null,
		Sizing = null,
	};

	public required SolverMetaDto? Meta { get; init; }
	public required GameHistoryDto? GameHistory { get; init; }
	public required TournamentDto? Tournament { get; init; }
	public required BlindStructureDto? BlindStructure { get; init; }
	public required MttSettingsDto? MttSettings { get; init; }
	public required BatchMetaDto? BatchMeta { get; init; }
	public required bool? HasSmallBlind { get; init; }
	public required int? Sizing { get; init; }
	#region Caches
	/// <summary>
	/// Built at most once, on the first Equals call; because the properties are init-only, the
	/// cached text stays in step with the fields.
	/// </summary>
	private readonly Lazy<string> json;
	#endregion

	public SolverTaskContainer()
	{
		json = new(() => ToJson());
	}
	/// <summary>
	/// A with-expression copy gets its own JSON cache, built from its own fields.
	/// </summary>
	protected SolverTaskContainer(SolverTaskContainer original)
	{
		json = new(() => ToJson());
		Meta = original.Meta;
		GameHistory = original.GameHistory;
		Tournament = original.Tournament;
		BlindStructure = original.BlindStructure;
		MttSettings = original.MttSettings;
		BatchMeta = original.BatchMeta;
		HasSmallBlind = original.HasSmallBlind;
		Sizing = original.Sizing;
	}
	/// <summary>
	/// Returns this as soon as any field is set, and null only when all eight are null, so callers
	/// can fold an all-empty container into null.
	/// </summary>
	public SolverTaskContainer ToNullIfDefault()
	{
		if (Meta is not null) return this;
		if (GameHistory is not null) return this;
		if (Tournament is not null) return this;
		if (BlindStructure is not null) return this;
		if (MttSettings is not null) return this;
		if (BatchMeta is not null) return this;
		if (HasSmallBlind is not null) return this;
		if (Sizing is not null) return this;

		return null;
	}

	public virtual bool Equals(SolverTaskContainer? other)
	{
		if (other is null) return false;
		if (ReferenceEquals(this, other)) return true;

		// Two containers are equal exactly when their JSON texts match, which builds both caches
		// on first use.
		return Equals(json.Value, other.json.Value);
	}

	/// <summary>
	/// A constant keeps equal containers hashing alike without building the JSON, at the cost of
	/// every instance sharing one hash bucket.
	/// </summary>
	public override int GetHashCode()
		=> 0;

	string ToJson()
	{
		var serializer = new JsonSerializer();

		// The serializer is reassigned from each Add call; the field order here fixes the JSON
		// text that equality compares.
		serializer = serializer.Add(Meta, nameof(Meta));
		serializer = serializer.Add(GameHistory, nameof(GameHistory));
		serializer = serializer.Add(Tournament, nameof(Tournament));
		serializer = serializer.Add(BlindStructure, nameof(BlindStructure));
		serializer = serializer.Add(MttSettings, nameof(MttSettings));
		serializer = serializer.Add(BatchMeta, nameof(BatchMeta));
		serializer = serializer.Add(HasSmallBlind, nameof(HasSmallBlind));
		serializer = serializer.Add(Sizing, nameof(Sizing));

		return serializer.ToJson();
	}

	public string ToStringMultiline(string prefix = "")
		=> MultilineHelper.Create(this, nameof(SolverTaskContainer), prefix)
		.Add(Meta, nameof(Meta))
		.Add(GameHistory, nameof(GameHistory))
		.Add(Tournament, nameof(Tournament))
		.Add(BlindStructure, nameof(BlindStructure))
		.Add(MttSettings, nameof(MttSettings))
		.Add(BatchMeta, nameof(BatchMeta))
		.Add(HasSmallBlind, nameof(HasSmallBlind))
		.Add(Sizing, nameof(Sizing))
		.ToString();
}
