/*
 * Converts solver-task domain objects and their parts to serializable DTOs and back.
 * SolverTask.ToDto sends each part through the matching ToDto overload here or the DTO type's
 * static ToDto. SolverTaskDto.FromDto reverses this into a SolverTask.Builder, filling defaults
 * for absent optional fields before building. Enum mappings are paired case for case in both
 * directions. Pair types map the IP and OOP values field by field and pass null through as null.
 */
using System;
using System.Linq;
using Domain.InternalApi.Impl;
using Domain.Json;
using Domain.Task;
using Utilities.Collection;
using Utilities.Common;

namespace Domain.Dto;

public static class DtoExtentions
{
    /// <summary>
    /// A null Player, State or Phase leaves its code null, and the Raise actions are copied into a
    /// new array.
    /// </summary>
    public static RaiseRuleDto ToDto(this RaiseRule decoded)
    {
        return new RaiseRuleDto
               {
                   Player            = decoded.Player?.Code(),
                   State             = decoded.State?.Code(),
                   Phase             = decoded.Phase?.Code(),
                   RaiseNestingLimit = decoded.RaiseNestingLimit,
                   RaiseGlobalNestingLimit = decoded.RaiseGlobalNestingLimit,
                   Actions           = decoded.Raise.ToArray()
               };
    }
    
    /// <summary>
    /// Each code goes back through its metadata TryParse. RaiseRule.Create then takes the actions
    /// first and both nesting limits last.
    /// </summary>
    public static RaiseRule FromDto(this RaiseRuleDto encoded)
    {
        var player = RaiseRuleExtentions.PlayerMeta.TryParse(encoded.Player);
        var state  = RaiseRuleExtentions.StateMeta.TryParse(encoded.State);
        var phase  = PokerDomainExtentions.PhasesMeta.TryParse(encoded.Phase);

        return RaiseRule.Create(encoded.Actions,
                                player,
                                state,
                                phase,
                                encoded.RaiseNestingLimit,
                                encoded.RaiseGlobalNestingLimit);
    }
    
    public static TreeModificationDto ToDto(this TreeModification decoded)
        => new()
           {
               Operation = decoded.Operation.Code(),
               NodeId    = decoded.NodeId,
               Action    = decoded.Action,
           };

    /// <summary>
    /// The constructor takes Action before NodeId, the reverse of the DTO property order, so keep
    /// the arguments in this order.
    /// </summary>
    public static TreeModification FromDto(this TreeModificationDto encoded)
        => new(TreeModificationExtentions.Operations.Parse(encoded.Operation),
               encoded.Action,
               encoded.NodeId
              );
    
    /// <summary>
    /// JSON is produced from the DTO, so the output carries exactly the fields ToDto writes.
    /// </summary>
    public static string ToJson(this SolverTask decoded)
        => decoded.ToDto().ToJson();

    /// <summary>
    /// Stacks are written only as StacksArray, and the single Stacks value that FromDto also
    /// accepts is left unset. A Version of 0 is written as null, which FromDto reads back as 0.
    /// </summary>
    public static SolverTaskDto ToDto(this SolverTask decoded)
    {
        return new SolverTaskDto
               {
                   StacksArray = decoded.Stacks.ToArrayOrNull(),
                   Flop        = decoded.Flop,
                   Rules       = decoded.Rules.Select(s => s.ToDto()).ToArrayOrNull(),
                   ExtraAllinPotForBetThreshold = decoded.ExtraAllinPotForBetThreshold.ToDto(),
                   NoDonkAfterCall = decoded.NoDonkAfterCall,
                   Lines       = decoded.Lines.ToArrayOrNull(),
                   Modifications = decoded.Modifications.Select(s => s.ToDto()).ToArrayOrNull(),
                   PushFoldLimit = decoded.PushFoldLimit,
                   AllinThreshold = decoded.AllinThreshold,
                   RaiseAllinThreshold = decoded.RaiseAllinThreshold.ToDto(),
                   BetAllinThreshold   = decoded.BetAllinThreshold.ToDto(),
                   BetsRounding = decoded.BetsRounding,
                   PreflopBet = decoded.PreflopBet,
                   DeadPot = decoded.DeadPot,
                   IPRange = decoded.IPRange,
                   OOPRange = decoded.OOPRange,
                   Payouts = PayoutsDto.ToDto(decoded.Payouts),
                   Rake = RakeDto.ToDto(decoded.Rake),
                   Roots = RootsDto.ToDto(decoded.Roots),
                   Control = SolverControlDto.ToDto(decoded.Control),
                   EffectivePrizePool = decoded.EffectivePrizePool,
                   Version = decoded.Version!=0 ? decoded.Version : null,
               };
    }

    public static OwnerDto ToDto(this Owner owner)
    {
        // A value outside the listed cases throws SwitchExpressionException, as with the other
        // enum switches here.
        return owner switch
               {
                   Owner.IP  => OwnerDto.Ip,
                   Owner.OOP => OwnerDto.Oop,
               };
    }
    
    /// <summary>
    /// Null in gives null out, so an absent pair stays absent in the DTO.
    /// </summary>
    public static PairDoubleDto? ToDto(this Pair<double>? pair) 
        => pair == null ? null : new PairDoubleDto(pair.IP, pair.OOP);
    
    public static PairIntDto? ToDto(this Pair<int>? pair) 
        => pair == null ? null : new PairIntDto(pair.IP, pair.OOP);
    
    public static PhaseDto ToDto(this Task.PokerDomain.Phase phase)
    {
        return phase switch
               {
                   Task.PokerDomain.Phase.Preflop  => PhaseDto.Preflop,
                   Task.PokerDomain.Phase.Flop     => PhaseDto.Flop,
                   Task.PokerDomain.Phase.Turn     => PhaseDto.Turn,
                   Task.PokerDomain.Phase.River    => PhaseDto.River,
                   Task.PokerDomain.Phase.Finished => PhaseDto.Finished,
               };
    }
    
    /// <summary>
    /// Absent optional fields get defaults: NoDonkAfterCall false, BetsRounding true, DeadPot 0 and
    /// Version 0. strict chooses Build; otherwise SmartBuild is used.
    /// </summary>
    public static SolverTask FromDto(this SolverTaskDto encoded, bool strict = true)
    {
        var builder = new SolverTask.Builder
                      {
                          Stacks = encoded.StacksArray ?? 
                                   (encoded.Stacks is null or 0d ? null : [encoded.Stacks!.Value, encoded.Stacks!.Value]),
                          Flop = encoded.Flop,
                          Rules = encoded.Rules?.Select(s => s.FromDto()).ToList(),
                          ExtraAllinPotForBetThreshold = encoded.ExtraAllinPotForBetThreshold.FromDto(),
                          NoDonkAfterCall = encoded.NoDonkAfterCall ?? false,
                          Lines = encoded.Lines?.ToList(),
                          Modifications = encoded.Modifications?.Select(s => s.FromDto()).ToList(),
                          PushFoldLimit = encoded.PushFoldLimit,
                          AllinThreshold = encoded.AllinThreshold,
                          RaiseAllinThreshold = encoded.RaiseAllinThreshold.FromDto(),
                          BetAllinThreshold = encoded.BetAllinThreshold.FromDto(),
                          BetsRounding = encoded.BetsRounding ?? true,
                          PreflopBet = encoded.PreflopBet,
                          DeadPot = encoded.DeadPot ?? 0,
                          IPRange = encoded.IPRange,
                          OOPRange = encoded.OOPRange,
                          Payouts = PayoutsDto.FromDto(encoded.Payouts),
                          Rake = RakeDto.FromDto(encoded.Rake),
                          Roots = RootsDto.FromDto(encoded.Roots),
                          Control = SolverControlDto.FromDto(encoded.Control),
                          EffectivePrizePool = encoded.EffectivePrizePool,
                          Version = encoded.Version ?? 0,
                      };

        return strict ? builder.Build() : builder.SmartBuild();
    }
    
    /// <summary>
    /// A null pair yields default(TPair), which is null for reference types; otherwise composer
    /// receives IP then OOP.
    /// </summary>
    public static TPair ToDto<TDto, TPair>(this Pair<TDto>? decoded,
                                           Func<TDto, TDto, TPair> composer)
        => decoded == null ? default : composer(decoded.IP, decoded.OOP);
    
    /// <summary>
    /// Reverse of the generic ToDto: decomposer splits the DTO into IP and OOP values. The null
    /// check can only succeed when TPair is a reference or nullable type.
    /// </summary>
    public static Pair<TDto>? FromDto<TDto, TPair>(this TPair encoded,
                                                   Func<TPair , (TDto IP, TDto OOP)> decomposer)
    {
        if (encoded == null) return null;
        var (ip, oop) = decomposer(encoded);
        return new Pair<TDto>(ip, oop);
    }

    public static Owner FromDto(this OwnerDto owner)
    {
        return owner switch
               {
                   OwnerDto.Ip  => Owner.IP,
                   OwnerDto.Oop => Owner.OOP,
               };
    }
    
    /// <summary>
    /// Counterparts of the pair ToDto overloads, so a null pair also survives the round trip as
    /// null.
    /// </summary>
    public static Pair<double>? FromDto(this PairDoubleDto? encoded) 
        => encoded == null ? null : new Pair<double>(encoded.IP, encoded.OOP);
    
    public static Pair<int>? FromDto(this PairIntDto? encoded) 
        => encoded == null ? null : new Pair<int>(encoded.IP, encoded.OOP);

    /// <summary>
    /// Inverse of the Phase ToDto mapping; both switches need a case for any added phase, or that
    /// phase throws here.
    /// </summary>
    public static Task.PokerDomain.Phase FromDto(this PhaseDto phase)
    {
        return phase switch
               {
                   PhaseDto.Preflop  => Task.PokerDomain.Phase.Preflop,
                   PhaseDto.Flop     => Task.PokerDomain.Phase.Flop,
                   PhaseDto.Turn     => Task.PokerDomain.Phase.Turn,
                   PhaseDto.River    => Task.PokerDomain.Phase.River,
                   PhaseDto.Finished => Task.PokerDomain.Phase.Finished,
               };
    }
}
