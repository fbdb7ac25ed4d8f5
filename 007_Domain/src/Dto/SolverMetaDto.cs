/*
 * Holds solver metadata, the IpPosition and OopPosition values plus the Stacks and Bets arrays,
 * and moves it to and from JSON. Equality and hashing are written by hand, so instances compare by
 * array contents rather than array references. ToStringMultiline gives a labelled multi-line
 * rendering alongside the single-line JSON from ToString.
 */
using Domain.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using Utilities.Comparator.Equality;
using Utilities.Strings;

namespace Domain.Dto
{
    public record SolverMetaDto : IJsonDto<SolverMetaDto>, IMultilined
    {
        /// <summary>
        /// All four properties are required, so every object initializer, including the one in
        /// Parse, must set each of them.
        /// </summary>
        public required int IpPosition { get; init; }
        public required int OopPosition { get; init; }
        public required double[] Stacks { get; init; }
        public required double[] Bets { get; init; }

        public static SolverMetaDto Parse(JsonDeserializer deserializer) =>
            deserializer.Parse(p => new SolverMetaDto
            {
                IpPosition = p.GetNumber<int>(nameof(IpPosition)),
                OopPosition = p.GetNumber<int>(nameof(OopPosition)),
                Stacks = p.GetNumberArray<double>(nameof(Stacks)),
                Bets = p.GetNumberArray<double>(nameof(Bets)),
            });

        public JsonSerializer ToJsonSerializer()
        {
            var serializer = new JsonSerializer();
            serializer = serializer.Add(IpPosition, nameof(IpPosition));
            serializer = serializer.Add(OopPosition, nameof(OopPosition));
            serializer = serializer.Add(Stacks, nameof(Stacks));
            serializer = serializer.Add(Bets, nameof(Bets));
            return serializer;
        }

        /// <summary>
        /// A record's default equality would compare the arrays by reference. This override passes
        /// all four fields to EqualsHelper instead and keeps GetHashCode, below, in step with it.
        /// </summary>
        public virtual bool Equals(SolverMetaDto? other)
        {
            if (other == null)
                return false;
            // The same instance returns true before any field is compared.
            if (object.ReferenceEquals(this, other))
                return true;
            return EqualsHelper.Create()
                .Compare(IpPosition, other.IpPosition)
                .Compare(OopPosition, other.OopPosition)
                .Compare(Stacks, other.Stacks)
                .Compare(Bets, other.Bets)
                .Result;
        }

        /// <summary>
        /// Combines the array contents, so two equal instances with separate arrays hash alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(
            IpPosition,
            OopPosition,
            EqualsHelper.GetHashCodeEnumerable(Stacks),
            EqualsHelper.GetHashCodeEnumerable(Bets)
            );

        /// <summary>
        /// The prefix is handed to MultilineHelper together with the type name, and each field is
        /// added under its property name.
        /// </summary>
        public string ToStringMultiline(string prefix = "") => MultilineHelper.Create(nameof(SolverMetaDto), prefix)
                .Add(IpPosition, nameof(IpPosition))
                .Add(OopPosition, nameof(OopPosition))
                .Add(Stacks, nameof(Stacks))
                .Add(Bets, nameof(Bets))
                .ToString();

        public override string ToString() => this.ToJson(false);
    }
}
