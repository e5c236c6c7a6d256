namespace game
{
    /// <summary>
    /// A fixed-capacity buffer. Index 0 is the oldest entry; Add on a full buffer drops the oldest
    /// and appends, so adding the first entry again moves it to the back.
    /// </summary>
    public class RingBuffer<T>
    {
        private T[] m_items;
        private int m_start;
        private int m_count;

        public RingBuffer(int capacity)
        {
            m_items = new T[capacity];
        }

        public int Count
        {
            get { return m_count; }
        }

        public void Add(T item)
        {
            if (m_count < m_items.Length)
            {
                m_items[(m_start + m_count) % m_items.Length] = item;
                ++m_count;
            }
            else
            {
                m_items[m_start] = item;
                m_start = (m_start + 1) % m_items.Length;
            }
        }

        public T GetAt(int index)
        {
            return m_items[(m_start + index) % m_items.Length];
        }
    }
}
