// Stand-in for NGUI (BetterList<T>): a list whose public size field the scripts loop over.
using System.Collections.Generic;

public class BetterList<T>
{
	T[] buffer = new T[8];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	// Walks by index, so an item removed while the loop runs does not break it.
	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int index = System.Array.IndexOf(buffer, item, 0, size);
		if (index < 0) return false;
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		size--;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public void Clear()
	{
		System.Array.Clear(buffer, 0, size);
		size = 0;
	}
}
