namespace RalbeTra.Models
{
    /// <summary>
    /// Status the basket submission endpoints return for a request that succeeded.
    /// </summary>
    public enum ApiStatus
    {
        Success = 1
    }
}
