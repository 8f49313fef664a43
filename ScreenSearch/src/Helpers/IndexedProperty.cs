using System;

namespace ScreenSearch.Helpers
{
    /// <summary>
    /// An indexer over a getter and an optional setter, so bindings can use Property[Key].
    /// </summary>
    public class IndexedProperty<TKey, TValue>
    {
        readonly Func<TKey, TValue> _getter;
        readonly Action<TKey, TValue> _setter;

        public IndexedProperty(Func<TKey, TValue> getter, Action<TKey, TValue> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        public TValue this[TKey key]
        {
            get { return _getter(key); }
            set { _setter?.Invoke(key, value); }
        }
    }
}
