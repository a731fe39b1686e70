/*
 * Searches the WPF visual tree upward for the nearest object of a type, and downward for the first
 * descendant of a type, optionally with a given name.
 */
using System.Windows;
using System.Windows.Media;

namespace GalraDor.TaurusConfigurator.WPF.View;

public static class DependencyObjectHelper
{
    /// <summary>
    /// The starting object itself counts as a match. The walk follows visual parents only and
    /// returns null once it passes the root without a match.
    /// </summary>
    public static T FindAncestor<T>(this DependencyObject currentObject)
        where T : DependencyObject
    {
        do
        {
            if (currentObject is T target)
            {
                return target;
            }

            currentObject = VisualTreeHelper.GetParent(currentObject);
        }
        while (currentObject is not null);

        return null;
    }

    /// <summary>
    /// Searches depth-first in child order, and a null input returns null. A child of type T whose
    /// Name differs is skipped together with its subtree, because only children not of type T are
    /// searched into.
    /// </summary>
    public static T FindChild<T>(this DependencyObject currentObject, string childName = null)
        where T : DependencyObject
    {
        if (currentObject == null)
        {
            return null;
        }

        T result = null;
        var childrenCount = VisualTreeHelper.GetChildrenCount(currentObject);

        for (var i = 0; i < childrenCount; i++)
        {
            var child = VisualTreeHelper.GetChild(currentObject, i);
            if (child is T)
            {
                if (string.IsNullOrEmpty(childName))
                {
                    result = (T)child;
                    break;
                }

                var elem = child as FrameworkElement;
                if (elem is not null && elem.Name == childName)
                {
                    result = (T)child;
                    break;
                }
            }
            else
            {
                result = child.FindChild<T>(childName);
                if (result != null)
                {
                    break;
                }
            }
        }

        return result;
    }
}
