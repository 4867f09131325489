namespace WelneVio.Internals.Queuing {
    /// <summary>
    /// A first-in first-out queue of fixed capacity that several threads may share.
    /// </summary>
    internal interface ICircularBuffer<T> {
        /// <summary>
        /// Appends an item. When the buffer is full, the oldest item gives way to it.
        /// </summary>
        void Enqueue(T item);

        /// <summary>
        /// Takes out the oldest item; false when the buffer is empty.
        /// </summary>
        bool TryDequeue(out T item);
    }
}
