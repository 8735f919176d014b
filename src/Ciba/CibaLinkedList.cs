using System;
using System.Collections.Generic;

/// <summary>
/// LinkedList with ForEach and an in-place stable Sort.
/// </summary>
public class CibaLinkedList<T> : LinkedList<T>
{
    public void ForEach(Action<T> action)
    {
        foreach (T item in this)
        {
            action(item);
        }
    }

    /// <summary>
    /// Stable insertion sort: an item moves before another only when comparison(other, item) &gt; 0,
    /// so a comparison that never returns 0 is fine.
    /// </summary>
    public void Sort(Comparison<T> comparison)
    {
        LinkedListNode<T> node = First;
        while (node != null)
        {
            LinkedListNode<T> next = node.Next;
            LinkedListNode<T> before = node.Previous;
            while (before != null && comparison(before.Value, node.Value) > 0)
            {
                before = before.Previous;
            }
            if (before != node.Previous)
            {
                Remove(node);
                if (before == null)
                {
                    AddFirst(node);
                }
                else
                {
                    AddAfter(before, node);
                }
            }
            node = next;
        }
    }
}
