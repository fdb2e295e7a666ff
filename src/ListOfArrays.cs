/*
 * A list of arrays that survives Unity serialization by flattening itself into two buffers: every
 * element in order, and each array's length. Before serializing it refills the buffers; after
 * deserializing it slices the values back into arrays by those lengths.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListOfArrays<T> : List<T[]>, ISerializationCallbackReceiver {
    [SerializeField]
    private List<T> values = new List<T>();
    [SerializeField]
    private List<int> lengths = new List<int>();

    public void OnBeforeSerialize() {
        values.Clear();
        lengths.Clear();

        // Example: [[a, b], [c]] yields values [a, b, c] and lengths [2, 1].
        for (int i = 0; i < Count; i++) {
            T[] arr = this[i];
            foreach (T element in arr) {
                values.Add(element);
            }
            lengths.Add(arr.Length);
        }
    }

    /// <summary>
    /// Rebuilds the list from the buffers, then clears them so the data exists only once.
    /// </summary>
    public void OnAfterDeserialize() {
        Clear();
        // k is the running read position in values and is never reset between arrays.
        int k = 0;
        for (int i = 0; i < lengths.Count; i++) {
            int length = lengths[i];
            Add(new T[length]);
            for (int j = 0; j < length; j++) {
                this[i][j] = values[k];
                k++;
            }
        }

        values.Clear();
        lengths.Clear();
    }
}
