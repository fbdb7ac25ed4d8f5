/*
 * Keeps a multi-dictionary together with its reverse, which the public constructor builds by
 * turning each entry's value into a key and its key into a value, so values can be looked up back
 * to their keys.
 */
using System.Diagnostics.CodeAnalysis;
using Ralnonor.Licensing.Utilities.Strings;
namespace Ralnonor.Licensing.Utilities.Collection
{
    /// <summary>
    /// 逆引きが可能な辞書
    /// </summary>
    public readonly struct BiMultiDictionary<TKey, TValue>
    {
        public MultiDictionary<TKey, TValue> Dictionary { get; }

        private MultiDictionary<TValue, TKey> Backward { get; }

        private BiMultiDictionary(MultiDictionary<TKey, TValue> dictionary, MultiDictionary<TValue, TKey> backward)
        {
            Dictionary = dictionary;
            Backward = backward;
        }

        public BiMultiDictionary(MultiDictionary<TKey, TValue> dictionary) :
            this(dictionary, dictionary.ToMultiDictionary(e => e.Value, e => e.Key))
        {
        }

        /// <summary>
        /// Both instances share the same two map objects, so Flip returns them swapped without
        /// rebuilding either.
        /// </summary>
        public BiMultiDictionary<TValue, TKey> Flip => new BiMultiDictionary<TValue, TKey>(Backward, Dictionary);

        public override string ToString() => ToStringHelper.Create(this).ToString();
    }
}
