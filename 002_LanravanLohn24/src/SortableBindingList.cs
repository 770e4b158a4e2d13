/*
 * Adds sorting to a BindingList so bound grids can sort by a property through ApplySortCore, using
 * a PropertyComparer. It can optionally keep the first and/or last item in place while the rest
 * are sorted. Sorting rearranges the underlying list in place and then raises a Reset change, so
 * bound controls reread everything. Sort(IComparer) sorts directly and leaves the recorded sort
 * state alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lanravan.Lohn24;

/// <summary> 
/// Erweitert <see cref="T:System.ComponentModel.BindingList`1"/> um Sortierungsparameter. 
/// </summary> 
/// <typeparam name="T">Typ des BindingList</typeparam> 
public class SortableBindingList<T> : BindingList<T>
{
    private bool m_IsSorted;
    private ListSortDirection m_SortDirection;
    private PropertyDescriptor m_SortProperty;
    private bool m_IgnoreFirstEntry;
    private bool m_IgnoreLastEntry;

    /// <summary> 
    /// Ruft ab, ob die Items in der Liste sortierbar sind. 
    /// </summary> 
    protected override bool SupportsSortingCore => true;

    /// <summary> 
    /// Ruft ab, ob die Items in der Liste bereits sortiert wurden. 
    /// </summary> 
    protected override bool IsSortedCore => m_IsSorted;

    /// <summary> 
    /// Ruft den aktuellen Sortierungsmodus ab. 
    /// </summary> 
    protected override ListSortDirection SortDirectionCore => m_SortDirection;

    /// <summary> 
    /// Liefert die Property, nach der die Items sortiert sind. 
    /// </summary> 
    protected override PropertyDescriptor SortPropertyCore => m_SortProperty;

    public bool IgnoreLastEntryOnSort
    {
        get => m_IgnoreLastEntry;
        set => m_IgnoreLastEntry = value;
    }

    public bool IgnoreFirstEntryOnSort
    {
        get => m_IgnoreFirstEntry;
        set => m_IgnoreFirstEntry = value;
    }

    protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
    {
        //Get list to sort 
        var itemsList = (List<T>)Items;
        if (itemsList != null && itemsList.Count > 0)
        {
            var propertyComparer = new PropertyComparer<T>(prop, direction);
            // First and last are captured before anything is removed, so they can be put back in
            // their original positions.
            var firstEntry = itemsList[0];
            var lastEntry = itemsList[itemsList.Count - 1];
            var originalCount = itemsList.Count;

            if ((m_IgnoreFirstEntry || m_IgnoreLastEntry))
            {
                // A single item with either flag is removed only once, so that both flags together
                // do not try to remove from an empty list.
                if (itemsList.Count == 1)
                {
                    itemsList.RemoveAt(0);
                }
                else
                {
                    // With two items and both flags, removing the first leaves the old last item
                    // at index 0, which is then removed. The sort then runs on an empty list.
                    if (m_IgnoreFirstEntry)
                        itemsList.RemoveAt(0);
                    if (m_IgnoreLastEntry)
                        itemsList.RemoveAt(itemsList.Count - 1);
                }
            }

            itemsList.Sort(propertyComparer);

            if ((m_IgnoreFirstEntry || m_IgnoreLastEntry))
            {
                // originalCount is used because itemsList.Count has changed after the removals.
                if (originalCount == 1)
                {
                    itemsList.Add(firstEntry);
                }
                else
                {
                    if (m_IgnoreFirstEntry)
                        itemsList.Insert(0, firstEntry);
                    if (m_IgnoreLastEntry)
                        itemsList.Add(lastEntry);
                }
            }

            m_IsSorted = true;
            //save values 
            m_SortDirection = direction;
            m_SortProperty = prop;
        }
        else
        {
            // An empty list is marked unsorted, but the Reset below is still raised.
            m_IsSorted = false;
        }

        // Reset with index -1 makes bound controls reread the whole list rather than one item.
        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    protected override void RemoveSortCore()
    {
        // Only the flag is cleared; the items keep their sorted order.
        m_IsSorted = false;
    }

    /// <summary>
    /// Ignores both keep-in-place flags and does not update IsSortedCore, the direction or the sort
    /// property.
    /// </summary>
    public void Sort(IComparer<T> comparer)
    {
        ((List<T>)Items).Sort(comparer);
        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }
}
