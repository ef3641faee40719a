namespace SolriNix.FrameworkExtensions;

/// <summary>Asynchronous counterpart of <see cref="Func{TResult}"/>.</summary>
public delegate Task<TResult> AsyncFunc<TResult>();

/// <summary>Asynchronous counterpart of <see cref="Func{T1, TResult}"/>.</summary>
public delegate Task<TResult> AsyncFunc<in T1, TResult>(T1 arg1);

/// <summary>Asynchronous counterpart of <see cref="Func{T1, T2, TResult}"/>.</summary>
public delegate Task<TResult> AsyncFunc<in T1, in T2, TResult>(T1 arg1, T2 arg2);

/// <summary>Asynchronous counterpart of <see cref="Action{T1}"/>.</summary>
public delegate Task AsyncAction<in T1>(T1 arg1);

/// <summary>Asynchronous counterpart of <see cref="Action{T1, T2}"/>.</summary>
public delegate Task AsyncAction<in T1, in T2>(T1 arg1, T2 arg2);
