// Replacement for NGUI's BetterList<T>: a growable list whose buffer and size are open to the
// caller, so loops can run to `size` and read by index without copying.
using System;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public System.Collections.Generic.IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	public T this[int i]
	{
		get { return buffer[i]; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] newBuffer = new T[buffer == null ? 32 : buffer.Length * 2];
			if (buffer != null) Array.Copy(buffer, newBuffer, size);
			buffer = newBuffer;
		}
		buffer[size++] = item;
	}

	/// <summary>
	/// Removes the first occurrence of the item, keeping the order of the rest.
	/// </summary>
	public bool Remove(T item)
	{
		if (buffer == null) return false;
		int index = Array.IndexOf(buffer, item, 0, size);
		if (index < 0) return false;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
		return true;
	}

	/// <summary>
	/// Empties the list; the buffer is kept for reuse.
	/// </summary>
	public void Clear()
	{
		if (buffer != null) Array.Clear(buffer, 0, size);
		size = 0;
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		if (size > 0) Array.Copy(buffer, result, size);
		return result;
	}
}
