using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Log levels in ascending order.
    /// </summary>
    public enum Loglevels : byte
    {
        /// <summary>
        /// Levels are compared by value. A level of N lets through messages at N and above, and
        /// None (5) filters everything out.
        /// </summary>
        All = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Exception = 4,
        None = 5
    }
}
