/*
 * Defines the request and response records for choosing ranges: the request carries stacks, a bet
 * chain, positions, blinds, tournament and rake data, and the response carries two range strings
 * and a list of actions. Each record parses itself from a JsonDeserializer, writes itself to a
 * JsonSerializer and can render a multi-line text view. Keys always come from nameof on the
 * properties, so Parse and ToJsonSerializer read and write the same names and a serialized record
 * parses back under identical keys. Nested DTOs handle their own fields through the same calls.
 */
using System.Diagnostics.CodeAnalysis;
using Domain.Dto;
using Domain.Json;
using Utilities.Strings;

namespace Domain.Api;

public static class ChooseRangesApi
{
    /// <summary>
    /// All reference properties start as null! and are filled only by Parse or an object
    /// initializer; nothing here checks that they were set.
    /// </summary>
    public record Input : IJsonDto<Input>, IMultilined
    {
        public double[] Stacks { get; init; } = null!;
        public double[] BetsChain { get; init; } = null!;
        public PairIntDto Positions { get; init; } = null!;
        public BlindsDto Blinds { get; init; } = null!;
        public InternalApi.User.TournamentDto Tournament { get; init; } = null!;
        public RakeDto Rake { get; init; } = null!;

        /// <summary>
        /// Each field is read by its property name, so renaming a property changes the JSON key and
        /// breaks payloads written under the old name.
        /// </summary>
        public static Input Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new Input
        {
            Stacks = p.GetNumberArray<double>(nameof(Stacks)),
            BetsChain = p.GetNumberArray<double>(nameof(BetsChain)),
            Positions = p.GetDto<PairIntDto>(nameof(Positions)),
            Blinds = p.GetDto<BlindsDto>(nameof(Blinds)),
            Tournament = p.GetDto<InternalApi.User.TournamentDto>(nameof(Tournament)),
            Rake = p.GetDto<RakeDto>(nameof(Rake)),
        });

        public JsonSerializer ToJsonSerializer()
        {
            return new JsonSerializer()
                   .Add(Stacks, nameof(Stacks))
                   .Add(BetsChain, nameof(BetsChain))
                   .Add(Positions, nameof(Positions))
                   .Add(Blinds, nameof(Blinds))
                   .Add(Tournament, nameof(Tournament))
                   .Add(Rake, nameof(Rake));
        }

        /// <summary>
        /// The two double arrays go through AddBase while the nested DTOs go through Add, and the
        /// prefix is passed on to MultilineHelper.Create.
        /// </summary>
        public string ToStringMultiline(string prefix = "") =>
            MultilineHelper.Create(this, prefix)
                           .AddBase(Stacks, nameof(Stacks))
                           .AddBase(BetsChain, nameof(BetsChain))
                           .Add(Positions, nameof(Positions))
                           .Add(Blinds, nameof(Blinds))
                           .Add(Tournament, nameof(Tournament))
                           .Add(Rake, nameof(Rake))
                           .ToString();

        /// <summary>
        /// ToString returns the JSON form from the ToJson extension, so logging or interpolating a
        /// record prints its serialized fields.
        /// </summary>
        public override string ToString() => this.ToJson(false);
    }

    /// <summary>
    /// Both range strings and the action array follow the same null! rule as Input and hold real
    /// values only after Parse or an initializer.
    /// </summary>
    public record Result : IJsonDto<Result>, IMultilined
    {
        public string IpRange { get; init; } = null!;
        public string OopRange { get; init; } = null!;
        public ActionDto[] Actions { get; init; } = null!;

        public static Result Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new Result
        {
            IpRange = p.GetString(nameof(IpRange)),
            OopRange = p.GetString(nameof(OopRange)),
            Actions = p.GetDtoArray<ActionDto>(nameof(Actions)),
        });

        public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                                                   .Add(IpRange, nameof(IpRange))
                                                   .Add(OopRange, nameof(OopRange))
                                                   .Add(Actions, nameof(Actions));

        public string ToStringMultiline(string prefix = "") =>
            MultilineHelper.Create(this, prefix)
                           .Add(IpRange, nameof(IpRange))
                           .Add(OopRange, nameof(OopRange))
                           .Add(Actions, nameof(Actions))
                           .ToString();

        public override string ToString() => this.ToJson(false);

        public record ActionDto : IJsonDto<ActionDto>
        {
            public int Player { get; init; }
            public char Action { get; init; }
            public double? Amount { get; init; }

            /// <summary>
            /// Action is held as a char but read as a JSON number through GetNumber&lt;char&gt;,
            /// and Amount uses GetNumberNullable, so it may be absent and is written back as
            /// Amount.
            /// </summary>
            public static ActionDto Parse(JsonDeserializer deserializer) => deserializer.Parse(p => new ActionDto
            {
                Player = p.GetNumber<int>(nameof(Player)),
                Action = p.GetNumber<char>(nameof(Action)),
                Amount = p.GetNumberNullable<double>(nameof(Amount)),
            });

            public JsonSerializer ToJsonSerializer() => new JsonSerializer()
                                                       .Add(Player, nameof(Player))
                                                       .Add(Action, nameof(Action))
                                                       .Add(Amount, nameof(Amount));
        }
    }
}
