/*
 * Caches one creator-built value per key. Reads use the current dictionary without locking, and a
 * miss goes through AddValue.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
  internal class ThreadSafeStore<TKey, TValue>
  {
    private Dictionary<TKey, TValue> _store;
    private readonly Func<TKey, TValue> _creator;
    private readonly object _lock = new object();

    public ThreadSafeStore(Func<TKey, TValue> creator)
    {
      if (creator == null)
        throw new ArgumentNullException("creator");

      _creator = creator;
    }

    public TValue Get(TKey key)
    {
      if (_store == null)
        return AddValue(key);

      TValue value;
      if (!_store.TryGetValue(key, out value))
        return AddValue(key);

      return value;
    }

    private TValue AddValue(TKey key)
    {
      // The creator runs outside the lock, so threads that miss the same key at once may each call
      // it; only the first value stored is kept and returned to all of them.
      TValue value = _creator(key);

      lock (_lock)
      {
        if (_store == null)
        {
          _store = new Dictionary<TKey, TValue>();
          _store[key] = value;
        }
        else
        {
          // double check locking
          TValue checkValue;
          if (_store.TryGetValue(key, out checkValue))
            return checkValue;

          // Writers copy the dictionary and swap the reference instead of changing it in place, so
          // readers in Get never see a dictionary while it is being changed; each add therefore
          // costs a full copy.
          Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store);
          newStore[key] = value;
          _store = newStore;
        }

        return value;
      }
    }
  }
}
