using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.FrameworkExtensions;

/// <summary>Contains multiple common delegates to avoid instance use of them.</summary>
public static class DelegateExtensions
{
	/// <summary>Does nothing with item, just returns it or <see langword="null"/>.</summary>
	[DebuggerHidden]
	[StackTraceHidden]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ExcludeFromCodeCoverage]
	public static T PassThrough<T>(T item) => item;

	/// <summary>Returns a helper that contains a conveniently implemented <see cref="IDisposable"/> interface that contains an action that will be run on dispose.</summary>
	/// <param name="disposeMethod">Method that will be executed on dispose of result of this function.</param>
	/// <param name="failOnRepeatedDispose">Throws an exception if dispose is invoked more than once when set to <see langword="true"/>. Has no effect on software debug builds.</param>
	public static IDisposableWithInfo RunOnDispose(this Action disposeMethod, bool failOnRepeatedDispose = false) => new PureDisposableHelper(disposeMethod, failOnRepeatedDispose);

	/// <summary>Returns a helper that contains a conveniently implemented <see cref="IAsyncDisposable"/> interface that contains an <see cref="ValueTask"/> (async) that will be run on dispose.</summary>
	/// <param name="disposeMethod">Method that will be executed on <see cref="IAsyncDisposable.DisposeAsync"/> invocation.</param>
	/// <param name="failOnRepeatedDispose">Throws an exception if dispose is invoked more than once when set to <see langword="true"/>. Has no effect on software debug builds.</param>
	public static IAsyncDisposableWithInfo RunOnDispose(this Func<ValueTask> disposeMethod, bool failOnRepeatedDispose = false) => new PureAsyncDisposableHelper(disposeMethod, failOnRepeatedDispose);

	/// <summary>Does nothing deliberately</summary>
	public static readonly Action DoNothing = static () => { };

	/// <summary>Does nothing deliberately</summary>
	public static readonly Func<Task> DoNothingAsync = static () => Task.CompletedTask;

	/// <summary>Does nothing deliberately</summary>
	public static readonly Func<ValueTask> DoNothingValueTaskAsync = static () => ValueTask.CompletedTask;

	/// <summary>Creates a constructor for an item of type <typeparamref name="T"/></summary>
	/// <typeparam name="T">Type that has to be constructed</typeparam>
	/// <returns>A delegate that is able to create a new <typeparamref name="T"/> instance. This instance will have the same live time as <typeparamref name="T"/>.</returns>
	/// <remarks>The resulting <see cref="Delegate"/> is typically used with performance critical purpose, so exceptions may occur with different internal use cases.</remarks>
	public static Func<T> CreateForCtor<T>() where T : new() => static () => new();
}

/// <summary>Statics, avoiding generic static deleagte instantiation</summary>
public static class DelegateExtensions<T>
{
	/// <summary>Does nothing with item, just returns it or <see langword="null"/>.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static readonly Func<T, T> PassThrough = DelegateExtensions.PassThrough;

	/// <summary>Does nothing deliberately</summary>
	public static readonly Action<T> DoNothing = static _ => { };

	/// <summary>Does nothing deliberately</summary>
	public static readonly Func<T, Task> DoNothingAsync = static _ => Task.CompletedTask;

	/// <summary>Does nothing deliberately</summary>
	public static readonly Func<T, ValueTask> DoNothingValueTaskAsync = static _ => ValueTask.CompletedTask;
}
