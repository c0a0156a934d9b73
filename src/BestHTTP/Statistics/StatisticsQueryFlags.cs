/*
 * Holds bit flags for statistics queries, where All sets every bit of the byte and so covers all
 * three categories.
 */
using System;

namespace BestHTTP.Statistics
{
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 1 << 1,
        Cookies = 1 << 2,

        All = 0xFF
    }
}
