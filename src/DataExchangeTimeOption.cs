/*
 * Lists the time-selection choices, each with a fixed explicit integer value.
 */
namespace Syrofen.DataIntegration
{
    public enum DataExchangeTimeOption
    {
        Default = 0,
        FirstTime = 1,
        LastTime = 2,
        AllTimes = 3,
        Unknown = 4,
    }
}
