namespace Domain.Settings;

// Struct containing information about limiting for example parallelism. "Unlimited" means that
// there are no upper bounds set, or that it's not needed.
public readonly record struct ThreadLimit(int Limit)
{
    /// <summary>
    /// Zero is the unlimited sentinel, so a limit of 0 never means "no threads allowed".
    /// </summary>
    public static readonly ThreadLimit Unlimited = new(0);

    public static ThreadLimit Min(ThreadLimit limit1, ThreadLimit limit2)
    {
        // Unlimited is ignored rather than treated as the smallest value, e.g. Min(Unlimited, 4)
        // is 4 and Min(Unlimited, Unlimited) stays Unlimited.
        if (limit1.IsUnlimited()) return limit2;
        if (limit2.IsUnlimited()) return limit1;
        return new ThreadLimit(Math.Min(limit1.Limit, limit2.Limit));
    }

    public bool IsUnlimited()
    {
        return Limit == 0;
    }

    public static implicit operator ThreadLimit(int limit)
    {
        return new ThreadLimit(limit);
    }
}
