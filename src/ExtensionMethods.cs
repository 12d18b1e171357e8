/*
 * Small shared helpers: a date formatter, and the immutable page-of-results envelope returned by
 * the overtime queries.
 */
using System;
using System.Collections.Generic;

namespace SST.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        public static string FormatDate(this DateTime date, string format)
        {
            // Formats with the current culture, so culture-sensitive parts of the pattern follow
            // the thread culture.
            return date.ToString(format);
        }
    }
}

namespace SST.ExtensionMethods.Paging
{
    public class PagingResult<T>
    {
        public PagingResult(byte displayUserName, int totalCount, List<T> items)
        {
            DisplayUserName = displayUserName;
            TotalCount = totalCount;
            Items = items;
        }

        public byte DisplayUserName { get; }
        public int TotalCount { get; }
        public List<T> Items { get; }
    }
}
