/*
 * Lifecycle states: starting, active, stopping and stopped, plus an Invalid marker.
 */
namespace SageInternal
{
    public enum SageStatus
    {
        Starting,
        Active,
        Stopping,
        Stopped,
        Invalid,
    }
}
