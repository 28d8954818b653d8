// Stand-in for NGUI: BetterList<T>, a list that exposes its buffer and size.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer;
    public int size = 0;

    public delegate int CompareFunc(T left, T right);

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    void grow()
    {
        T[] next = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0) Array.Copy(buffer, next, size);
        buffer = next;
    }

    public void Clear() { size = 0; }

    public void Release() { size = 0; buffer = null; }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) grow();
        buffer[size++] = item;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public int IndexOf(T item)
    {
        if (buffer == null) return -1;
        return Array.IndexOf(buffer, item, 0, size);
    }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public T Pop()
    {
        if (buffer == null || size == 0) return default(T);
        T val = buffer[--size];
        buffer[size] = default(T);
        return val;
    }

    public T[] ToArray()
    {
        // A fresh array of exactly size items is returned here, whereas NGUI's BetterList trims
        // its buffer and returns that buffer itself, so writes to the result here never reach the
        // list.
        T[] arr = new T[size];
        if (size > 0) Array.Copy(buffer, arr, size);
        return arr;
    }

    public void Sort(CompareFunc comparer)
    {
        if (size < 2) return;
        // A stable insertion sort, so equal items keep their order.
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            while (j >= 0 && comparer(buffer[j], item) > 0) { buffer[j + 1] = buffer[j]; --j; }
            buffer[j + 1] = item;
        }
    }
}
