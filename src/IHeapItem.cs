/*
 * Contract for heap elements: comparable, and each tracks its own heap position.
 */
using UnityEngine;
using System;

public interface IHeapItem<T> : IComparable<T>
{
	int heapIndex
	{
		get;
		set;
	}
}
