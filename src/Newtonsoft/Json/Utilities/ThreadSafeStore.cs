/*
 * Caches values computed from keys by a supplied creator function, reading without a lock and
 * writing under one. Get looks in the current dictionary and, on a miss, calls AddValue, which
 * runs the creator before taking the lock so a slow creator does not hold other writers.
 * Concurrent misses for one key may each run the creator, but every caller gets back the value
 * stored first.
 */
namespace Newtonsoft.Json.Utilities
{
    using System;
    using System.Collections.Generic;

    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }
            this._creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (this._store == null)
            {
                return this.AddValue(key);
            }
            TValue local;
            if (!this._store.TryGetValue(key, out local))
            {
                return this.AddValue(key);
            }
            return local;
        }

        private TValue AddValue(TKey key)
        {
            TValue local = this._creator(key);
            lock (this._lock)
            {
                if (this._store == null)
                {
                    this._store = new Dictionary<TKey, TValue>();
                    this._store[key] = local;
                    return local;
                }
                TValue local2;
                // Another thread stored this key while the creator ran, so its value wins and the
                // one just created is dropped.
                if (this._store.TryGetValue(key, out local2))
                {
                    return local2;
                }
                // Later additions copy the current entries into a new dictionary and then swap the
                // reference, instead of writing into the dictionary that lock-free readers in Get
                // may be using.
                Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(this._store);
                dictionary[key] = local;
                this._store = dictionary;
            }
            return local;
        }
    }
}
