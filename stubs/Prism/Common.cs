// Stand-in for Prism.Common (Prism 8): the key and value store behind DialogParameters, filled
// with Add or a collection initializer.
using System.Collections;
using System.Collections.Generic;

namespace Prism.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        /// <summary>
        /// The value last added under key, or the type's default when there is none.
        /// </summary>
        public T GetValue<T>(string key)
        {
            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                if (_entries[i].Key == key) return (T)_entries[i].Value;
            }
            return default!;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
