/*
 * Wraps a single array in a serializable struct.
 */
using UnityEngine;

[System.Serializable]
public struct BasicArrayWrapper<T> {
    public T[] Arr;
}
