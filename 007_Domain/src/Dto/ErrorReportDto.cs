/*
 * Describes an error as a code, a fixed description and an optional message. It converts to and
 * from JSON and offers a catalogue of predefined errors keyed by PF codes.
 */
using Domain.Json;

namespace Domain.Dto;

/// <summary>
/// The explicit properties reuse the positional parameter names, so the constructor values become
/// init-only properties that with-expressions can replace.
/// </summary>
public record ErrorReportDto(string ErrorCode, string ErrorDescription) : IJsonDto<ErrorReportDto>
{
    public string ErrorCode         { get; init; } = ErrorCode;

    public string ErrorDescription  { get; init; } = ErrorDescription;
    
    /// <summary>
    /// The constructor does not set this, so it stays null unless Parse finds it or a
    /// with-expression sets it.
    /// </summary>
    public string? Message          { get; init; }
    
    /// <summary>
    /// Builds the record from the two required strings first, then copies it with Message set,
    /// because Message is not a constructor parameter.
    /// </summary>
    public static ErrorReportDto Parse(JsonDeserializer deserializer)
        => deserializer.Parse(p => new ErrorReportDto(p.GetString(nameof(ErrorCode)), 
                                                      p.GetString(nameof(ErrorDescription))) with
           {
               Message = p.GetString(nameof(Message))
           });

    /// <summary>
    /// The result of each Add is carried into the next call, and the last one is returned.
    /// </summary>
    public JsonSerializer ToJsonSerializer()
    {
        JsonSerializer serializer = new JsonSerializer();
        
        serializer = serializer.Add(ErrorCode, nameof(ErrorCode));
        serializer = serializer.Add(ErrorDescription, nameof(ErrorDescription));
        serializer = serializer.Add(Message, nameof(Message));
        return serializer;
    }
    
    /// <summary>
    /// These are shared instances with Message null. A with-expression attaches details by copying
    /// the record, leaving the shared instance unchanged.
    /// </summary>
    public static readonly ErrorReportDto PF01InvalidLoginPassword      = new ("PF01", "Incorrect Username/Password combination");
    public static readonly ErrorReportDto PF02InactiveUser              = new ("PF02", "Inactive user");
    public static readonly ErrorReportDto PF03NoSession                 = new ("PF03", "No session provided");
    public static readonly ErrorReportDto PF04InvalidSession            = new ("PF04", "Invalid session");
    public static readonly ErrorReportDto PF05FraudUsage                = new ("PF05", "Fraud usage detected");
    
    public static readonly ErrorReportDto PF06TreeSizeOverflow          = new ("PF06", "Tree size overflow");
    
    public static readonly ErrorReportDto PF07NoLocalActivation         = new ("PF07", "No local activation");
    public static readonly ErrorReportDto PF08PleaseContactSupport      = new ("PF08", "Please contact support");
    public static readonly ErrorReportDto PF09IncorrectProductKey       = new ("PF09", "There was an error with key activation, please contact support");
    public static readonly ErrorReportDto PF10ActivationError           = new ("PF10", "Activation error");
    public static readonly ErrorReportDto PF11NotEnoughMemory           = new ("PF11", "Not enough memory");
    
    /// <summary>
    /// Codes from PF2000 on form a second group with four-digit numbers, separate from PF01 to PF11
    /// above.
    /// </summary>
    public static readonly ErrorReportDto PF2000NoAccess                = new ("PF2000", "No access");
    public static readonly ErrorReportDto PF2001WrongFlop               = new ("PF2001", "Wrong flop");
    public static readonly ErrorReportDto PF2002WrongExploitabilityLimit= new ("PF2002", "Wrong exploitability limit");
    public static readonly ErrorReportDto PF2003TreeMemorySizeOverflow  = new ("PF2003", "Tree memory size overflow");
    public static readonly ErrorReportDto PF2004SolverMutationTimeout   = new ("PF2004", "Solver mutation timeout");
    public static readonly ErrorReportDto PF2005NetworkError            = new ("PF2005", "Network error");
    public static readonly ErrorReportDto PF2006RemoteError             = new ("PF2006", "Remote error");
    public static readonly ErrorReportDto PF2007NoPostflop              = new ("PF2007", "No postflop available");
    public static readonly ErrorReportDto PF2008IcmNotAllowed           = new ("PF2008", "ICM is not allowed");
    public static readonly ErrorReportDto PF2009DemoUserKeyIsUsed       = new ("PF2009", "Free calculation limit reached for today");
    public static readonly ErrorReportDto PF2010DataOutsideSubtreeNotAvailable  = new ("PF2010", "Data outside of subtree is not available");
}
