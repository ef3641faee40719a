using System.Diagnostics;
using SolriNix.FrameworkExtensions.Diagnostics;
// ReSharper disable NotAccessedPositionalProperty.Global

namespace SolriNix.FrameworkExtensions;

/// <summary>Reusable, basic, <see cref="IDisposableWithInfo">disposable</see> class that is based on the default disposable pattern containing some basic features like:
/// - suppression of the finalizer by calling GC.SuppressFinalize(this) in the dispose method
/// - IsDisposed boolean with get accessor
/// - Abstract Dispose(bool disposing) method to override and implement Dispose pattern method
/// - Finalizer (~Ctor) that calls Dispose(false) if the object was not disposed before
/// - Safe to dispose more than one time.
/// - <see cref="Disposed"/> event to hook into dispose event of an object, e.g. for reference counting; raised only on the first dispose
/// </summary>
public abstract class DisposableBaseWithFinalizerCheck : IDisposableWithInfo
{
	/// <summary>Contains the stack trace of the constructor of the object</summary>
	readonly StackTrace constructor = new(2, false);

	/// <summary>Ctor</summary>
	protected DisposableBaseWithFinalizerCheck()
	{
	}

	/// <summary>Descendant classes can override this method to dispose managed objects, but should
	/// always leave out references to already disposed objects. Unmanaged objects should always be
	/// released here!</summary>
	/// <param name="disposing"></param>
	protected abstract void Dispose(bool disposing);

	/// <summary>This <see cref="EventHandler"/> is called if the object that implements this remembered interface is disposed.</summary>
	public event EventHandler? Disposed;

	/// <summary><see langword="true"/> if this object has already been Disposed</summary>
	public bool IsDisposed
	{
		get;
		private set;
	}

	/// <summary>Finalizer that runs the dispose pattern with <c>disposing</c> set to <see langword="false"/> if the object was not disposed.</summary>
	~DisposableBaseWithFinalizerCheck()
	{
		// Runs only when Dispose() was never called, since Dispose() suppresses finalization.
		Dispose(false);
	}

#pragma warning disable CA1063 // Objects called with dispose don't need another dispose visibility

	/// <summary>IDisposable implementation that calls the dispose pattern</summary>
	public void Dispose()
	{
		// A repeated call returns here, so Dispose(true) and the Disposed event run only once.
		if (IsDisposed)
			return;
		try
		{
			// Suppressed before Dispose(true), so the finalizer does not run even if Dispose(true)
			// throws.
			GC.SuppressFinalize(this); // all programmed disposes are "correct" disposes, no finalizer needed anymore
			Dispose(true); // use dispose pattern = true, since this comes from generated dispose
		} finally
		{
			// Set in finally, so a throwing Dispose(true) still marks the object disposed and
			// raises the event before the exception propagates.
			IsDisposed = true;
			Disposed?.Invoke(this, EventArgs.Empty);
		}
	}

#pragma warning restore CA1063 // Objects called with dispose don't need another dispose visibility
}
