/*
 * Carries the outcome of parsing one game history: a required status, optional failure details,
 * the parsed hand, and hero and history identifiers. It converts to and from JSON by property name
 * and can render itself as multiline text.
 */
using Domain.Json;
using Domain.PokerParser.Parsing;
using Utilities.Strings;

namespace Domain.Dto;

public record GameHistoryDto: IJsonDto<GameHistoryDto>, IMultilined
{
    /// <summary>
    /// required makes every object initializer, including the one in Parse, set it; the other
    /// fields may stay null.
    /// </summary>
    public required string ParseStatus            { get; init; }
    public          string? FailureDetails        { get; init; }
    public          HandHistoryDto? History       { get; init; }
    public          string? HeroId                { get; init; }
    public          string? HistoryId             { get; init; }
    public          string? HistoryIdDetailed     { get; init; }
    public          string? HeroHand              { get; init; }

    public static GameHistoryDto Parse(JsonDeserializer deserializer) 
        => deserializer.Parse(p => new GameHistoryDto
                                   { 
                                       ParseStatus = p.GetString(nameof(ParseStatus)),
                                       FailureDetails = p.GetString(nameof(FailureDetails)), 
                                       History = p.GetDto<HandHistoryDto>(nameof(History)), 
                                       HeroId = p.GetString(nameof(HeroId)),
                                       HistoryId = p.GetString(nameof(HistoryId)),
                                       HistoryIdDetailed = p.GetString(nameof(HistoryIdDetailed)), 
                                       HeroHand = p.GetString(nameof(HeroHand))
                                   });

    /// <summary>
    /// Fields are added under the same nameof keys that Parse reads, so Parse can read the output
    /// back.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        JsonSerializer serializer = new ();
        
        serializer = serializer.Add(ParseStatus, nameof(ParseStatus));
        serializer = serializer.Add(FailureDetails, nameof(FailureDetails));
        serializer = serializer.Add(History, nameof(History));
        serializer = serializer.Add(HeroId, nameof(HeroId));
        serializer = serializer.Add(HistoryId, nameof(HistoryId));
        serializer = serializer.Add(HistoryIdDetailed, nameof(HistoryIdDetailed));
        serializer = serializer.Add(HeroHand, nameof(HeroHand));

        return serializer;
    }
    
    /// <summary>
    /// Lists the same fields in the same order as the JSON form, with prefix passed to
    /// MultilineHelper.Create.
    /// </summary>
    public string ToStringMultiline(string prefix = "")
        => MultilineHelper.Create(nameof(GameHistoryDto), prefix)
                          .Add(ParseStatus, nameof(ParseStatus))
                          .Add(FailureDetails, nameof(FailureDetails))
                          .Add(History, nameof(History))
                          .Add(HeroId, nameof(HeroId))
                          .Add(HistoryId, nameof(HistoryId))
                          .Add(HistoryIdDetailed, nameof(HistoryIdDetailed))
                          .Add(HeroHand, nameof(HeroHand))
                          .ToString();

    /// <summary>
    /// Replaces the record's generated member listing with the JSON text.
    /// </summary>
    public override string ToString() => this.ToJson();
}
