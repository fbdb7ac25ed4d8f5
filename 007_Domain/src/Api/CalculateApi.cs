/*
 * Gives each CalculationSource value a string code through the EnumMeta table CalculationSources,
 * and exposes that lookup as the Code extension method on the enum.
 */
using Domain.Dto;
using Domain.Json;
using Utilities.Common;

namespace Domain.Api;

/// <summary>
/// Sources from which a calculation can be started, with their codes.
/// </summary>
public static class CalculateApi
{
    /// <summary>
    /// The lookup goes through the table below, so a new enum member needs a matching pair there.
    /// </summary>
    public static string Code(this CalculationSource calculationSource) => CalculationSources.Code(calculationSource);
    public static readonly EnumMeta<CalculationSource> CalculationSources = new([
        (CalculationSource.Unknown, "Unknown"),
        (CalculationSource.HistoryClick, "HistoryClick"),
        (CalculationSource.HistoryCalculate, "HistoryCalculate"),
        (CalculationSource.HistoryOpen, "HistoryOpen"),
        (CalculationSource.HistoryLoad, "HistoryLoad"),
        (CalculationSource.RecentHistory, "RecentHistory"),
    ]);

    public enum CalculationSource
    {
        Unknown = 0,
        HistoryClick = 1,
        HistoryCalculate = 2,
        HistoryOpen = 3,
        HistoryLoad = 4,
        RecentHistory = 5,
    }
}
