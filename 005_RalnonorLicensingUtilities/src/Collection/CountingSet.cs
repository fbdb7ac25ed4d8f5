/*
 * Counts how often each item was added: a dictionary maps each distinct item to its count and a
 * list records distinct items in first-added order. Add updates both, so Count is the number of
 * distinct items and ItemCount the total of all counts; adding a, b, a gives Count 2 and ItemCount
 * 3. The indexer follows the list's order, while enumeration, equality and ToString use the
 * dictionary.
 */
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection
{
    public class CountingSet<T> : IReadOnlyList<(T item, int count)>
    {
        private readonly IDictionary<T, int> content;
        private readonly IList<T> keys;

        //Dictionary<T, int> と List<T>を持つ。要素を無視するとO(1), 要素を取ると総数分O(n)

        private CountingSet(IDictionary<T, int> content, IList<T> keys)
        {
            this.content = content;
            this.keys = keys;
        }

        public static CountingSet<T> Create() => new CountingSet<T>(new Dictionary<T, int>(), new List<T>());

        public static CountingSet<T> Create(IEnumerable<T> enumerable)
        {
            var set = Create();
            foreach (var item in enumerable)
                set.Add(item);
            return set;
        }

        /// <summary>
        /// Index 0 is the first distinct item added, paired with its current count.
        /// </summary>
        public (T item, int count) this[int index] => (keys[index], content[keys[index]]);

        public void Add(T t)
        {
            if (content.TryGetValue(t, out var count))
                content[t] = count + 1;
            else
            {
                content[t] = 1;
                keys.Add(t);
            }
        }

        public int Count => content.Count;
        public int ItemCount => content.Select(a => a.Value).Sum();

        /// <summary>
        /// Compares only the count maps, not the order of the key lists.
        /// </summary>
        protected bool Equals(CountingSet<T> other) => EqualsHelper.Create().Compare(content, other.content).Result;

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CountingSet<T>)obj);
        }

        public override int GetHashCode() => EqualsHelper.GetHashCodeSingle(content);

        public IEnumerator<(T item, int count)> GetEnumerator() => content.Select(a => (a.Key, a.Value)).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private static string ToString(KeyValuePair<T, int> pair)
        {
            // An item seen once prints alone; otherwise its count follows a star, as in a*3.
            if (pair.Value == 1) return pair.Key.ToStringPretty();
            return $"{pair.Key.ToStringPretty()}*{pair.Value}";
        }

        public override string ToString() => content.Select(ToString).ToStringPretty();
    }
}
