/*
 * Converts plain and jagged arrays to and from protobuf-net contract classes, because a protobuf
 * message can hold a repeated field but not a repeated field of repeated fields. Each nesting
 * level is a wrapper whose Content holds wrappers of the level below, so JsonArray4 holds
 * JsonArray3 holds JsonArray2 holds JsonArray, with DoubleArray and SbyteArray types as
 * non-generic counterparts. Static Create methods build the wrappers, optionally mapping each
 * element first, and ToArray rebuilds the arrays. Visit walks a caller's array in step with the
 * stored elements. SparseJsonArray instead stores explicit (index, value) pairs plus the total
 * length.
 */
using System;
using System.Linq;
using System.Text.Json;
using Ralnonor.Licensing.Utilities.Collection;
using Ralnonor.Licensing.Utilities.Precondition;
using ProtoBuf;

namespace Ralnonor.Licensing.Utilities;

public class SerializeUtil
{
    /// <summary>
    /// Abstract contract base shared by the JsonArray wrappers; it declares no members.
    /// </summary>
    [ProtoContract]
    public abstract class JsonBase
    { }

    /// <summary>
    /// Stores elements as explicit index/value entries plus Size, so ToArray can rebuild an array
    /// of the right length from whatever entries Content holds.
    /// </summary>
    [ProtoContract]
    public class SparseJsonArray<T>
    {
        /// <summary>
        /// Protobuf field numbers identify members on the wire, so renumbering any ProtoMember in
        /// these classes makes data already serialized unreadable.
        /// </summary>
        [ProtoMember(1)]
        public SparseJsonEntry<T>[] Content { get; set; }

        /// <summary>
        /// Length of the rebuilt array; it can exceed the highest entry index, and slots with no
        /// entry stay at default(T).
        /// </summary>
        [ProtoMember(2)]
        public int Size { get; set; }

        /// <summary>
        /// Pairs each element with its position, so {a, b, c} gives entries (0, a), (1, b), (2, c)
        /// and Size 3; a null input gives null Content and Size 0.
        /// </summary>
        public static SparseJsonArray<T> Create(T[] content)
            => new SparseJsonArray<T>
            {
                Content = content?.Select((c, i) => new SparseJsonEntry<T>
                                          {
                                              Index = i,
                                              Content = c
                                          })
                                  .ToArray(),
                Size = content?.Length ?? 0
            };

        /// <summary>
        /// Maps each source element through the lambda first, then stores the mapped array as
        /// above; a null source array stays null.
        /// </summary>
        public static SparseJsonArray<T> Create<TOriginal>(TOriginal[] array, Func<TOriginal, T> lambda)
            => Create(array?.Select(lambda)
                            .ToArray());

        /// <summary>
        /// Entries are written by their stored Index in whatever order they arrive; an Index
        /// outside 0..Size-1 throws IndexOutOfRangeException.
        /// </summary>
        public T[] ToArray()
        {
            // Allocated before the null check, so null Content still yields an empty, non-null
            // array rather than null.
            T[] result = new T[this.Size];

            if(this.Content != null)
                foreach(SparseJsonEntry<T> entry in this.Content)
                    result[entry.Index] = entry.Content;

            return result;
        }

        /// <summary>
        /// Rebuilds the dense array first, then maps each element back through the lambda.
        /// </summary>
        public TOriginal[] ToArray<TOriginal>(Func<T, TOriginal> lambda)
            => ToArray()?.Select(lambda)
                        .ToArray();

        /// <summary>
        /// Calls the lambda on each caller element paired with the stored element at the same
        /// index; the caller's array may be shorter than Size, but a longer one throws when
        /// indexing past the rebuilt array.
        /// </summary>
        public void Visit<TOriginal>(TOriginal[] array, Action<TOriginal, T> lambda)
        {
            T[] content = this.ToArray();

            for(int i = 0; i < array.Length; i++)
                lambda(array[ i ], content[ i ]);
        }
    }

    [ProtoContract]
    public class SparseJsonEntry<T>
    {
        [ProtoMember(1)]
        public int Index { get; set; }

        [ProtoMember(2)]
        public T Content { get; set; }
    }

    /// <summary>
    /// Stores the array reference itself, with no per-element copy or index table.
    /// </summary>
    [ProtoContract]
    public class JsonArray<T> : JsonBase
    {
        [ProtoMember(1)]
        public T[] Content { get; set; }

        /// <summary>
        /// A null array is kept as null Content, and ToArray then returns null.
        /// </summary>
        public static JsonArray<T> Create(T[] array)
            => new JsonArray<T>
            {
                Content = array
            };

        public static JsonArray<T> Create<TOriginal>(TOriginal[] array, Func<TOriginal, T> lambda)
            => Create(array?.Select(lambda)
                            .ToArray());

        public T[] ToArray()
            => this.Content;

        public TOriginal[] ToArray<TOriginal>(Func<T, TOriginal> lambda)
            => ToArray()?.Select(lambda)
                        .ToArray();

        /// <summary>
        /// Leaves the target untouched when Content is null; otherwise the copying is done by
        /// DeepCopyTo.
        /// </summary>
        public void CopyTo(T[] target)
        {
            T[] content = this.Content;
            if(content == null)
                return;

            content.DeepCopyTo(target);
        }

        /// <summary>
        /// The length check runs before indexing, so a caller array of a different size is handled
        /// by Preconditions.Equal before any lambda call.
        /// </summary>
        public void Visit<TOriginal>(TOriginal[] array, Action<TOriginal, T> lambda)
        {
            Preconditions.Equal(array.Length, Content.Length, "array.Length");
            for(int i = 0; i < array.Length; i++)
                lambda(array[ i ], Content[ i ]);
        }
    }

    /// <summary>
    /// Each row becomes its own JsonArray, so rows may differ in length and a null row is kept as a
    /// JsonArray with null Content.
    /// </summary>
    [ProtoContract]
    public class JsonArray2<T> : JsonBase
    {
        [ProtoMember(1)]
        public JsonArray<T>[] Content { get; set; }

        /// <summary>
        /// The outer array is not null-checked; Select on a null outer array throws
        /// ArgumentNullException.
        /// </summary>
        public static JsonArray2<T> Create(T[][] array)
            => new JsonArray2<T>
            {
                Content = array.Select(JsonArray<T>.Create)
                               .ToArray()
            };

        /// <summary>
        /// The lambda is passed down to every row, so mapping happens at the innermost level only.
        /// </summary>
        public static JsonArray2<T> Create<TOriginal>(TOriginal[][] array, Func<TOriginal, T> lambda)
            => new JsonArray2<T>
            {
                Content = array.Select(a => JsonArray<T>.Create(a, lambda))
                               .ToArray()
            };

        /// <summary>
        /// Rebuilds each row through JsonArray.ToArray, preserving row lengths and null rows.
        /// </summary>
        public T[][] ToArray()
            => this.Content.Select(a => a.ToArray())
                   .ToArray();

        public TOriginal[][] ToArray<TOriginal>(Func<T, TOriginal> lambda)
            => this.Content.Select(a => a.ToArray(lambda))
                   .ToArray();

        /// <summary>
        /// Checks only the outer length here; each row's JsonArray.Visit then checks that row's
        /// length, and JsonArray3 and JsonArray4 repeat the same pattern one level up.
        /// </summary>
        public void Visit<TOriginal>(TOriginal[][] array, Action<TOriginal, T> lambda)
        {
            Preconditions.Equal(array.Length, Content.Length, "array.Length");
            for(int i = 0; i < array.Length; i++)
                Content[ i ].Visit(array[ i ], lambda);
        }
    }

    [ProtoContract]
    public class JsonArray3<T> : JsonBase
    {
        [ProtoMember(1)]
        public JsonArray2<T>[] Content { get; set; }

        public static JsonArray3<T> Create(T[][][] array)
            => new JsonArray3<T>
            {
                Content = array.Select(JsonArray2<T>.Create)
                               .ToArray()
            };

        public static JsonArray3<T> Create<TOriginal>(TOriginal[][][] array, Func<TOriginal, T> lambda)
            => new JsonArray3<T>
            {
                Content = array.Select(a => JsonArray2<T>.Create(a, lambda))
                               .ToArray()
            };

        public T[][][] ToArray()
            => this.Content.Select(a => a.ToArray())
                   .ToArray();

        public TOriginal[][][] ToArray<TOriginal>(Func<T, TOriginal> lambda)
            => this.Content.Select(a => a.ToArray(lambda))
                   .ToArray();

        public void Visit<TOriginal>(TOriginal[][][] array, Action<TOriginal, T> lambda)
        {
            Preconditions.Equal(array.Length, Content.Length, "array.Length");
            for(int i = 0; i < array.Length; i++)
                Content[ i ].Visit(array[ i ], lambda);
        }
    }

    [ProtoContract]
    public class JsonArray4<T> : JsonBase
    {
        [ProtoMember(1)]
        public JsonArray3<T>[] Content { get; set; }

        public static JsonArray4<T> Create(T[][][][] array)
            => new JsonArray4<T>
            {
                Content = array.Select(JsonArray3<T>.Create)
                               .ToArray()
            };

        public static JsonArray4<T> Create<TOriginal>(TOriginal[][][][] array, Func<TOriginal, T> lambda)
            => new JsonArray4<T>
            {
                Content = array.Select(a => JsonArray3<T>.Create(a, lambda))
                               .ToArray()
            };

        public T[][][][] ToArray()
            => this.Content.Select(a => a.ToArray())
                   .ToArray();

        public TOriginal[][][][] ToArray<TOriginal>(Func<T, TOriginal> lambda)
            => this.Content.Select(a => a.ToArray(lambda))
                   .ToArray();

        public void Visit<TOriginal>(TOriginal[][][][] array, Action<TOriginal, T> lambda)
        {
            Preconditions.Equal(array.Length, Content.Length, "array.Length");
            for(int i = 0; i < array.Length; i++)
                Content[ i ].Visit(array[ i ], lambda);
        }
    }

    /// <summary>
    /// Non-generic wrapper for double arrays, built the same way as JsonArray but without mapping
    /// or visiting.
    /// </summary>
    [ProtoContract]
    public class DoubleArray
    {
        [ProtoMember(1)]
        public double[] Content { get; set; }

        public static DoubleArray Create(double[] array)
            => new DoubleArray
            {
                Content = array
            };

        public double[] ToArray()
            => this.Content;
    }

    /// <summary>
    /// For a double[][] of 2 rows, Content holds 2 DoubleArray messages, one per row.
    /// </summary>
    [ProtoContract]
    public class DoubleArray2
    {
        [ProtoMember(1)]
        public DoubleArray[] Content { get; set; }

        public static DoubleArray2 Create(double[][] array)
            => new DoubleArray2
            {
                Content = array.Select(DoubleArray.Create)
                               .ToArray()
            };

        public double[][] ToArray()
            => this.Content.Select(a => a.ToArray())
                   .ToArray();
    }

    [ProtoContract]
    public class DoubleArray3
    {
        [ProtoMember(1)]
        public DoubleArray2[] Content { get; set; }

        public static DoubleArray3 Create(double[][][] array)
            => new DoubleArray3
            {
                Content = array.Select(DoubleArray2.Create)
                               .ToArray()
            };

        public double[][][] ToArray()
            => this.Content.Select(a => a.ToArray())
                   .ToArray();
    }

    /// <summary>
    /// Non-generic wrapper for sbyte arrays, following the DoubleArray pattern.
    /// </summary>
    [ProtoContract]
    public class SbyteArray
    {
        [ProtoMember(1)]
        public sbyte[] Content { get; set; }

        public static SbyteArray Create(sbyte[] array)
            => new SbyteArray
            {
                Content = array
            };

        public sbyte[] ToArray()
            => this.Content;
    }

    [ProtoContract]
    public class SbyteArray2
    {
        [ProtoMember(1)]
        public SbyteArray[] Content { get; set; }

        public static SbyteArray2 Create(sbyte[][] array)
            => new SbyteArray2
            {
                Content = array.Select(SbyteArray.Create)
                               .ToArray()
            };

        /// <summary>
        /// Reads each row's Content directly, which returns the same reference as calling
        /// SbyteArray.ToArray.
        /// </summary>
        public sbyte[][] ToArray()
            => this.Content.Select(a => a.Content)
                   .ToArray();
    }
}
