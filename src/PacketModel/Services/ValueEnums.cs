/*
 * Lists value keys: DateRangeValueEnum picks start, end or duration, and NodeValueEnum picks a
 * per-node figure, often in unformatted and formatted pairs for time, minimum and effective data
 * rate, and retry rate.
 */
namespace PacketModel.Services
{
    using System.ComponentModel.Composition;

    public enum DateRangeValueEnum
    {
        StartTime,
        EndTime,
        Duration
    }

    public enum NodeValueEnum
    {
        Bytes,
        PacketCount,
        UnFormattedTime,
        FormattedTime,
        UnFormattedMinimumDataRate,
        FormattedMinimumDataRate,
        UnFormattedEffectiveDataRate,
        FormattedEffectiveDataRate,
        UnFormattedRetryRate,
        FormattedRetryRate,
        Image,
        ChildrenCount,
        GrandChildrenCount,
        Channel,
        FormattedInvalidPacketsPercentage,
        FormattedChannels,
        DataRatesDictionary,
        SsidList,
        GreatGrandChildrenCount,
        ApAlias
    }
}
