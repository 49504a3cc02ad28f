/*
 * Presents a typed dictionary over an inner Dictionary<string, object>. Each key is stored as its
 * ToString() text and each value as an object. Typed reads cast values back to TValue. The
 * enumerators turn stored string keys back into TKey with Convert.ChangeType, so a key type has to
 * round-trip through its string form. Keys and Values are read-only views over the inner
 * dictionary's own key and value collections. Two distinct keys whose ToString() text is the same
 * land on one entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bramero.Foundation
{
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable, IDictionary, ICollection
	{			
		/// <summary>
		/// Wraps the inner string/object enumerator. The generic Current converts the stored key
		/// and casts the value; for example, with TKey int the stored "42" comes back as 42. Key,
		/// Value and Entry expose the raw stored string key and object value.
		/// </summary>
		public sealed class ObjectKVEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>, IDisposable, IEnumerator, IDictionaryEnumerator
		{
			private IEnumerator<KeyValuePair<string, object>> containingEnumerator;

			public ObjectKVEnumerator(IEnumerator<KeyValuePair<string, object>> containingEnumerator)
			{
				this.containingEnumerator = containingEnumerator;
			}

			public KeyValuePair<TKey, TValue> Current => new KeyValuePair<TKey, TValue>((TKey)Convert.ChangeType(containingEnumerator.Current.Key, typeof(TKey)), (TValue)containingEnumerator.Current.Value);

			/// <summary>
			/// Through the non-generic interface, callers get the raw KeyValuePair&lt;string,
			/// object&gt; rather than the converted pair.
			/// </summary>
			object IEnumerator.Current => containingEnumerator.Current;

			public DictionaryEntry Entry => new DictionaryEntry(Key, Value);

			public object Key => containingEnumerator.Current.Key;

			public object Value => containingEnumerator.Current.Value;

			public void Dispose()
			{
                containingEnumerator.Dispose();
			}

            /// <summary>
            /// Both explicit members forward to the inner enumerator, so the position is shared
            /// with it.
            /// </summary>
            bool IEnumerator.MoveNext ()
            {
                return containingEnumerator.MoveNext ();
            }

            void IEnumerator.Reset()
			{
				 containingEnumerator.Reset ();
			}
		}

		/// <summary>
		/// Converts each element of the inner sequence from O to T with Convert.ChangeType.
		/// KeyCollection uses it with O as string, turning stored key text back into TKey.
		/// ValueCollection uses it with O as object.
		/// </summary>
		public sealed class ObjectEnumerator<T, O>: IEnumerator<T>, IDisposable, IEnumerator
		{
			private IEnumerator<O> containingEnumerator;

			public ObjectEnumerator(IEnumerator<O> containingEnumerator)
			{
				this.containingEnumerator = containingEnumerator;
			}

			public T Current => (T)Convert.ChangeType(containingEnumerator.Current, typeof(T));

			object IEnumerator.Current => containingEnumerator.Current;

			public void Dispose()
			{
				containingEnumerator.Dispose();
			}

	        bool IEnumerator.MoveNext ()
	        {
	            return containingEnumerator.MoveNext ();
	        }

	        void IEnumerator.Reset()
			{
				 containingEnumerator.Reset ();
			}
		}

        /// <summary>
        /// Read-only key view. Count and membership come from the inner key collection, and every
        /// mutator throws NotSupportedException.
        /// </summary>
        [Serializable]
		public sealed class KeyCollection : ICollection<TKey>, IEnumerable<TKey>, IEnumerable, ICollection
		{
			private ICollection<string> containingKeyCollection;
			internal KeyCollection(ICollection<string> keyCollection)
			{
				this.containingKeyCollection = keyCollection;
			}

			public int Count => containingKeyCollection.Count;

			public void CopyTo(TKey[] array, int arrayIndex)
			{
				throw new NotImplementedException();
			}

			public IEnumerator<TKey> GetEnumerator()
			{
				return new ObjectEnumerator<TKey, string>(containingKeyCollection.GetEnumerator());
			}

			void ICollection<TKey>.Add(TKey item)
			{
				throw new NotSupportedException();
			}

			void ICollection<TKey>.Clear()
			{
				throw new NotSupportedException();
			}

			bool ICollection<TKey>.Contains(TKey item)
			{
				// Matches the key's ToString() text, the same form Add stores.
				return containingKeyCollection.Contains(item.ToString());
			}

			bool ICollection<TKey>.Remove(TKey item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<TKey>.IsReadOnly => true;

			bool ICollection.IsSynchronized => false;

			object ICollection.SyncRoot 
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				throw new NotImplementedException();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

        /// <summary>
        /// Read-only value view over the inner boxed values. Contains uses the inner collection's
        /// object comparison.
        /// </summary>
        [Serializable]
		public sealed class ValueCollection: ICollection<TValue>, IEnumerable<TValue>, IEnumerable, ICollection
		{
			private ICollection<object> containingValueCollection;
			internal ValueCollection(ICollection<object> valueCollection)
			{
				this.containingValueCollection = valueCollection;
			}

			public int Count => containingValueCollection.Count;

			public void CopyTo(TValue[] array, int arrayIndex)
			{
				throw new NotImplementedException();
			}

			public IEnumerator<TValue> GetEnumerator()
			{
				return new ObjectEnumerator<TValue, object>(containingValueCollection.GetEnumerator());
			}

			void ICollection<TValue>.Add(TValue item)
			{
				throw new NotSupportedException();
			}

			void ICollection<TValue>.Clear()
			{
				throw new NotSupportedException();
			}

			bool ICollection<TValue>.Contains(TValue item)
			{
				return containingValueCollection.Contains(item);
			}

			bool ICollection<TValue>.Remove(TValue item)
			{
				throw new NotSupportedException();
			}

			bool ICollection<TValue>.IsReadOnly => true;

			bool ICollection.IsSynchronized => false;

			object ICollection.SyncRoot
			{
				get
				{
					throw new NotImplementedException();
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				throw new NotImplementedException();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}


        /// <summary>
        /// Holds every entry, keyed by the ToString() text of the TKey.
        /// </summary>
        private readonly IDictionary<string, object> containingDictionary;

        private readonly KeyCollection keyCollection;

        private readonly ValueCollection valueCollection;

		public SerializableDictionary()
		{
			containingDictionary = new Dictionary<string, object>();
			// Both views wrap the inner dictionary's live Keys and Values collections, so later
			// adds and removes show through them without rebuilding.
			keyCollection = new KeyCollection(containingDictionary.Keys);
			valueCollection = new ValueCollection(containingDictionary.Values);
		}

		/// <summary>
		/// Clears first and then adds entry by entry. If two source keys share the same ToString()
		/// text, Add throws ArgumentException on the second one, leaving a partial copy.
		/// </summary>
		public void CopyFrom(IDictionary<TKey, TValue> dictionary)
		{
			containingDictionary.Clear();
			foreach (var kv in dictionary)
			{
				Add(kv.Key, kv.Value);
			}
		}

		public int Count => containingDictionary.Count;

		public KeyCollection Keys => keyCollection;

		public ValueCollection Values => valueCollection;

		/// <summary>
		/// The getter throws KeyNotFoundException for a missing key; the setter adds the key or
		/// overwrites it. A null reference key fails at ToString() before it reaches the inner
		/// dictionary.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				return (TValue)containingDictionary[key.ToString()];
			} 
			set
			{
				containingDictionary[key.ToString()] = value;
			}
		}

		public bool ContainsKey(TKey key)
		{
			return containingDictionary.ContainsKey(key.ToString());
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return new ObjectKVEnumerator(containingDictionary.GetEnumerator());
		}

		/// <summary>
		/// On a miss, value is set to default(TValue) and the method returns false.
		/// </summary>
		public bool TryGetValue(TKey key, out TValue value)
		{
            object box;
            bool result = containingDictionary.TryGetValue(key.ToString(), out box);
            if (result)
            {
                value = (TValue)box;
                return result;
            }
			value = default;
            return result;
		}

		/// <summary>
		/// Throws ArgumentException when the key's string form is already present.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			containingDictionary.Add(key.ToString(), value);
		}

		public bool Remove(TKey key)
		{
			return containingDictionary.Remove(key.ToString());
		}

		public void Clear()
		{
			containingDictionary.Clear();
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			throw new NotImplementedException();
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Clear()
		{
			containingDictionary.Clear();
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			throw new NotImplementedException();
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
		{
			throw new NotImplementedException();
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			throw new NotImplementedException();
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => containingDictionary.IsReadOnly;

		bool ICollection.IsSynchronized => throw new NotImplementedException();

		object ICollection.SyncRoot => throw new NotImplementedException();

		void ICollection.CopyTo(Array array, int index)
		{
			throw new NotImplementedException();
		}

		bool IDictionary.IsFixedSize => throw new NotImplementedException();

		bool IDictionary.IsReadOnly => containingDictionary.IsReadOnly;

		ICollection IDictionary.Keys => throw new NotImplementedException();

		ICollection IDictionary.Values => throw new NotImplementedException();

		/// <summary>
		/// Takes any object key by its ToString() text and stores the value without a type check. A
		/// value that is not a TValue then makes a later typed read throw InvalidCastException.
		/// </summary>
		object IDictionary.this[object key] 
		{
			get
			{
				return containingDictionary[key.ToString()];
			}
			set
			{
				containingDictionary[key.ToString()] = value;
			}
		}

		void IDictionary.Add(object key, object value)
		{
			throw new NotImplementedException();
		}

		void IDictionary.Clear()
		{
			containingDictionary.Clear();
		}

		bool IDictionary.Contains(object key)
		{
			throw new NotImplementedException();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			throw new NotImplementedException();
		}

		void IDictionary.Remove(object key)
		{
			containingDictionary.Remove(key.ToString());
		}

		/// <summary>
		/// Returns ObjectKVEnumerator, whose non-generic Current yields raw string/object pairs.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
