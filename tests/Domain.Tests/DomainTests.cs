using Domain.Dto;
using Domain.InternalApi.Impl;
using Domain.InternalApi.User;
using Domain.Json;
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

    private static void AssertMatches<T>(EnumMeta<T> meta) where T : struct, Enum
    {
        Assert.Equal(Enum.GetValues<T>(), meta.Values);
        Assert.All(Enum.GetValues<T>(), v => Assert.Equal(v, meta.Parse(meta.Code(v))));
    }
}
