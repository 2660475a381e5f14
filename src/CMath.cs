/// <summary>
/// Small arithmetic helpers.
/// </summary>
public static class CMath
{
    /// <summary>
    /// The whole percentage that value is of total, rounded down: 50 of 100 gives 50, 1 of 3 gives 33.
    /// </summary>
    public static float GetPercentage(int value, int total)
    {
        return value * 100 / total;
    }
}
