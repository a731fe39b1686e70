// Stand-in for Syncfusion.Data.WPF's Syncfusion.Data.Extensions (not served here): the sequence
// helpers DesignViewModel calls, ForEach on a collection and IndexOf on an array.
using System;
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions;

public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (T item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// Position of the first item equal to <paramref name="value"/>, or -1.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, T value)
    {
        int index = 0;
        foreach (T item in source)
        {
            if (EqualityComparer<T>.Default.Equals(item, value))
            {
                return index;
            }
            index++;
        }
        return -1;
    }
}
