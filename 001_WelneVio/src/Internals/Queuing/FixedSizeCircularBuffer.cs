namespace WelneVio.Internals.Queuing {
    /// <summary>
    /// <see cref="ICircularBuffer{T}" /> over one array of the given capacity, allocated once.
    /// </summary>
    internal sealed class FixedSizeCircularBuffer<T> : ICircularBuffer<T> {
        private readonly T[] Items;
        // Index of the oldest item, and the number of items held.
        private int Head;
        private int Count;

        public FixedSizeCircularBuffer(int capacity) {
            Items = new T[capacity];
        }

        public void Enqueue(T item) {
            lock (Items) {
                Items[(Head + Count) % Items.Length] = item;
                if (Count == Items.Length) {
                    // Full: the new item took the oldest one's place.
                    Head = (Head + 1) % Items.Length;
                } else {
                    Count++;
                }
            }
        }

        public bool TryDequeue(out T item) {
            lock (Items) {
                if (Count == 0) {
                    item = default(T);
                    return false;
                }
                item = Items[Head];
                Items[Head] = default(T);
                Head = (Head + 1) % Items.Length;
                Count--;
                return true;
            }
        }
    }
}
