/*
 * Checks the domain DTOs. JSON and protobuf round trips must keep every set field and leave unset
 * optional ones null. Records must compare and hash by the contents of their array members. Each
 * enum meta table must list its enum's values in declaration order and parse its own codes back.
 * Each test builds its values directly and needs no shared state or call order.
 */
using Domain.Dto;
using Domain.InternalApi.Impl;
using Domain.InternalApi.User;
using Domain.Json;
using Domain.PokerParser.Parsing;
using Domain.Task;
using Google.Protobuf;
using Utilities.Common;
using Xunit;

namespace Domain.Tests;

public class DomainTests
{
    [Fact]
    public void CompoundTaskKeyRoundTripsThroughJson()
    {
        var key = new CompoundTaskKeyDto
        {
            Task = new SolverTaskDto
            {
                StacksArray = [900, 800],
                Flop = "AcKs9d",
                PreflopBet = 100,
                ExtraAllinPotForBetThreshold = new PairDoubleDto(0.5, 0.25),
            },
            Sizing = 3,
        };

        // ToJson writes camelCase member names, which the Contains check on the raw text relies
        // on. Payouts is never set, so it must come back null.
        var json = key.ToJson();
        var back = CompoundTaskKeyDto.Parse(json);

        Assert.Contains("\"stacksArray\"", json);
        Assert.Equal(new double[] { 900, 800 }, back.Task.StacksArray);
        Assert.Equal("AcKs9d", back.Task.Flop);
        Assert.Equal(100, back.Task.PreflopBet);
        Assert.Equal(new PairDoubleDto(0.5, 0.25), back.Task.ExtraAllinPotForBetThreshold);
        Assert.Equal(3, back.Sizing);
        Assert.Null(back.Task.Payouts);
    }

    [Fact]
    public void ProtobufMessageRoundTripsThroughItsParser()
    {
        var cache = new AccessorCacheDto { TaskJson = "{}", WithSymmetry = true, SuitMapper = 7 };
        // Content uses a collection initializer, so the two floats are added to the message's
        // existing repeated field. Protobuf messages compare by value, so Equal checks every field
        // after ToByteArray and ParseFrom.
        cache.Weights.Add(new AccessorCacheEntryDto { NodeIndex = 4, Owner = OwnerDto.Oop, Content = { 0.25f, 0.75f } });

        var back = AccessorCacheDto.Parser.ParseFrom(cache.ToByteArray());

        Assert.Equal(cache, back);
        Assert.Equal(OwnerDto.Oop, back.Weights[0].Owner);
    }

    [Fact]
    public void EnumMetaTablesMatchTheirEnums()
    {
        AssertMatches(TreeEnhancerModeExtentions.TreeEnhancerModeMeta);
        AssertMatches(LicenseTypeExtentions.Licenses);
        AssertMatches(MelrarelSubscriptionTypeExtentions.MelrarelSubscriptions);
    }

    [Fact]
    public void OptionalFieldsStayNullThroughJson()
    {
        var record = HistoryRecordDto.Parse(new HistoryRecordDto { Id = Guid.NewGuid() }.ToJson());
        var hand = HandHistoryDto.Parse(new HandHistoryDto { HandID = "7" }.ToJson());

        Assert.Null(record.EffectivePrizePool);
        Assert.Null(hand.When);
        Assert.Null(hand.HasSmallBlind);
        Assert.Null(hand.IsPartialHistory);
    }

    [Fact]
    public void EqualDtosHashAlikeAndCopiesCompareByContent()
    {
        var settings = new MttSettingsDto { Distribution = [50, 30, 20] };
        var meta = new SolverMetaDto { IpPosition = 1, OopPosition = 2, Stacks = [900, 800], Bets = [10, 20] };
        var container = new SolverTaskContainer
        {
            Meta = null, GameHistory = null, Tournament = null, BlindStructure = null,
            MttSettings = null, BatchMeta = null, HasSmallBlind = null, Sizing = 2,
        };

        // The with copies get fresh arrays holding the same numbers. Finding them in a set that
        // holds the original shows that equality and hashing follow array contents, not
        // references.
        Assert.Contains(settings with { Distribution = [50, 30, 20] }, new HashSet<MttSettingsDto> { settings });
        Assert.Contains(meta with { Stacks = [900, 800], Bets = [10, 20] }, new HashSet<SolverMetaDto> { meta });
        Assert.NotEqual(container, container with { Sizing = 3 });
    }

    [Fact]
    public void UncappedRakeAndFoldCountingTagAreKept()
    {
        // A rake with no Cap counts as non-empty. Setting Cap to 0 makes it empty, even though
        // Amount stays 0.05.
        Assert.False(new RakeDto { Amount = 0.05 }.IsEmpty);
        Assert.True(new RakeDto { Amount = 0.05, Cap = 0 }.IsEmpty);
        Assert.Equal(PokerDomain.Tag.Fold, PokerDomain.CountingTag.Fold.ToTag());
    }

    private static void AssertMatches<T>(EnumMeta<T> meta) where T : struct, Enum
    {
        // Values must match Enum.GetValues in order, and for each value, Code followed by Parse
        // must give that value back.
        Assert.Equal(Enum.GetValues<T>(), meta.Values);
        Assert.All(Enum.GetValues<T>(), v => Assert.Equal(v, meta.Parse(meta.Code(v))));
    }
}
