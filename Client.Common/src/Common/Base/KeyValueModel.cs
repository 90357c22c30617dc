/*
 * Pairs a key with a value; the constructor sets both, and both stay writable.
 */
namespace Client.Common.Base
{
    public class KeyValueModel<TKey, TValue>
    {
        public KeyValueModel(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}
