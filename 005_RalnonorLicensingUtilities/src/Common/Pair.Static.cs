/*
 * Builds Pair<T> values and (hero, opponent) tuples by invoking a factory once per owner, IP
 * before OOP. It also converts owners between the Owner enum, integer player ids and text codes.
 * Ids follow the OOP and IP constants, so OOP is 0 and IP is 1, while Owners lists IP first.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Ralnonor.Licensing.Utilities.Common.EqualityComparer;
using Ralnonor.Licensing.Utilities.Common.Ordering;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public static class Pair
{
	public static readonly IReadOnlyList<Owner> Owners = [Owner.IP, Owner.OOP];
	public const int OOP = 0, IP = 1;

	/// <summary>
	/// Both tasks are started before either is awaited, so the two owners' work can overlap; if
	/// both fail, the IP task's exception surfaces first.
	/// </summary>
	public static async Task<Pair<T>> CreateAsync<T>(Func<Owner, Task<T>> lambda)
	{
		var taskIp = lambda(Owner.IP);
		var taskOop = lambda(Owner.OOP);
		return new(await taskIp, await taskOop);
	}

	public static async Task CreateAsync(Func<Owner, Task> lambda)
	{
		var taskIp = lambda(Owner.IP);
		var taskOop = lambda(Owner.OOP);
		await taskIp;
		await taskOop;
	}

	public static Pair<T> Create<T>(Func<Owner, T> lambda) => new(lambda(Owner.IP), lambda(Owner.OOP));
	public static Pair<T> Create<T>() where T : new() => new(new(), new());
	public static Pair<T> Create<T>(T ip, T oop) => new(ip, oop);
	/// <summary>
	/// The same value fills both slots, so a reference type is shared rather than copied. The
	/// parameterless overload instead creates two separate instances.
	/// </summary>
	public static Pair<T> Create<T>(T value) => new(value, value);

	public static (T hero, T opponent) CreateTuple<T>(Func<Owner, T> lambda) =>
		(lambda(Owner.IP), lambda(Owner.OOP));

	public static (T hero, T opponent) CreateTuple<T>() where T : new() => (new(), new());
	public static (T hero, T opponent) CreateTuple<T>(T hero, T opponent) => (hero, opponent);

	public static IEnumerable<T> Merge<TContent, T>(this Pair<TContent> pair) where TContent : IEnumerable<T> =>
		pair.IP.Concat(pair.OOP);

	public static Owner Opponent(this Owner owner) => owner switch
	{
		Owner.IP => Owner.OOP,
		Owner.OOP => Owner.IP,
		_ => owner.ThrowSwitchExpressionException<Owner>(),
	};

	public static Owner ToOpponent(this Owner owner, bool opponent) => opponent ? owner.Opponent() : owner;

	public static Owner ToOwner(int playerId) => playerId switch
	{
		OOP => Owner.OOP,
		IP => Owner.IP,
		_ => playerId.ThrowSwitchExpressionException<Owner>(),
	};

	/// <summary>
	/// Unlike ToOwner, this accepts -1 and maps it to null.
	/// </summary>
	public static string? ToOwnerId(int playerId) => playerId switch
	{
		IP => "IP",
		OOP => "OOP",
		-1 => null,
		_ => playerId.ThrowSwitchExpressionException<string?>(),
	};

	public static string Code(this Owner owner) => owner switch
	{
		Owner.IP => "IP",
		Owner.OOP => "OOP",
		_ => owner.ThrowSwitchExpressionException<string>(),
	};

	public static int ToId(this Owner owner) => owner switch
	{
		Owner.IP => IP,
		Owner.OOP => OOP,
		_ => owner.ThrowSwitchExpressionException<int>(),
	};

	/// <summary>
	/// Enum.Parse matches member names such as "IP" case-sensitively and throws on unknown text.
	/// </summary>
	public static Owner ParseOwner(string line) => Enum.Parse<Owner>(line);
}
