namespace SolriNix.FrameworkExtensions;

/// <summary>An <see cref="IDisposable"/> that tells whether it has been disposed.</summary>
public interface IDisposableWithInfo : IDisposable
{
	/// <summary><see langword="true"/> once the object has been disposed</summary>
	bool IsDisposed { get; }

	/// <summary>Raised on the first dispose.</summary>
	event EventHandler? Disposed;
}

/// <summary>An <see cref="IAsyncDisposable"/> that tells whether it has been disposed.</summary>
public interface IAsyncDisposableWithInfo : IAsyncDisposable
{
	/// <summary><see langword="true"/> once the object has been disposed</summary>
	bool IsDisposed { get; }

	/// <summary>Raised on the first dispose.</summary>
	event EventHandler? Disposed;
}

/// <summary>Runs an action on the first dispose, see <see cref="DelegateExtensions.RunOnDispose(Action, bool)"/>.</summary>
internal sealed class PureDisposableHelper(Action disposeMethod, bool failOnRepeatedDispose) : IDisposableWithInfo
{
	public bool IsDisposed { get; private set; }

	public event EventHandler? Disposed;

	public void Dispose()
	{
		if (IsDisposed)
		{
			if (failOnRepeatedDispose)
				throw new ObjectDisposedException(nameof(PureDisposableHelper));
			return;
		}
		IsDisposed = true;
		disposeMethod();
		Disposed?.Invoke(this, EventArgs.Empty);
	}
}

/// <summary>Runs an asynchronous action on the first dispose, see <see cref="DelegateExtensions.RunOnDispose(Func{ValueTask}, bool)"/>.</summary>
internal sealed class PureAsyncDisposableHelper(Func<ValueTask> disposeMethod, bool failOnRepeatedDispose) : IAsyncDisposableWithInfo
{
	public bool IsDisposed { get; private set; }

	public event EventHandler? Disposed;

	public async ValueTask DisposeAsync()
	{
		if (IsDisposed)
		{
			if (failOnRepeatedDispose)
				throw new ObjectDisposedException(nameof(PureAsyncDisposableHelper));
			return;
		}
		IsDisposed = true;
		await disposeMethod();
		Disposed?.Invoke(this, EventArgs.Empty);
	}
}
