/*
 * Sets the contract the key structs here follow: a numeric Value, a static Transform to the
 * storage number, and implicit conversions both ways for plain and nullable forms. TStorage must
 * be a numeric struct with min and max values.
 */
using System.Numerics;

namespace SolriNix.Flowwer.GuardedKeys;

public interface
    IGuardedKey<TSelf, TStorage>
    : IComparable<TSelf>
    where TSelf : struct, IGuardedKey<TSelf, TStorage>
    where TStorage : struct, INumber<TStorage>, IMinMaxValue<TStorage>
{
    static abstract Func<TSelf, TStorage> Transform { get; }

    TStorage Value { get; }

    // conversions between TSelf and TStorage.
    static abstract implicit operator TStorage(TSelf self);
    static abstract implicit operator TSelf(TStorage storageId);

    // conversions between Nullable<TSelf> and Nullable<TStorage>(int?).
    static abstract implicit operator TStorage?(TSelf? self);
    static abstract implicit operator TSelf?(TStorage? storageId);

    /// <summary>
    /// A default interface method, so keys order by their stored number; for example 3 sorts before
    /// 10.
    /// </summary>
    int IComparable<TSelf>.CompareTo(TSelf other) => Value.CompareTo(other.Value);
}
