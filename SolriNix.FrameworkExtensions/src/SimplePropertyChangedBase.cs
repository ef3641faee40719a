using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace SolriNix.FrameworkExtensions;

/// <summary>
/// Provides notifications when properties' values are set.
/// </summary>
[DataContract]
public class SimplePropertyChangedBase : INotifyPropertyChangedEventHandlerAccess, INotifyPropertyChanged, IPropertyChangedRaiser
{
	/// <inheritdoc/>
	public event PropertyChangedEventHandler PropertyChanged
	{
		// The null check must run before the handler is added, so the hook fires only on the
		// change from no listeners to one.
		add
		{
			var listenerNewlyAttached = InternalPropertyChanged is null;
			InternalPropertyChanged += value;

			if (listenerNewlyAttached)
			{
				this.FirstPropertyChangedListenerAttached();
			}
		}
		remove
		{
			// Removal happens first; the hook fires when the invocation list is empty afterwards.
			this.InternalPropertyChanged -= value;

			if (this.InternalPropertyChanged is null)
			{
				this.LastPropertyChangedListenerDetached();
			}
		}
	}

	private event PropertyChangedEventHandler? InternalPropertyChanged;

	/// <summary>
	/// Is any handler attached?
	/// </summary>
	protected bool IsPropertyChangedListenerAttached => InternalPropertyChanged is not null;

	/// <summary>
	/// The explicit implementation forwards to the protected virtual method, so overrides also
	/// apply to calls made through the interface.
	/// </summary>
	void IPropertyChangedRaiser.RaisePropertyChanged(string propertyName)
	{
		this.RaisePropertyChanged(propertyName);
	}

	/// <inheritdoc/>
	protected virtual void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
	{
		// Raise event when the property is changed
		this.InternalPropertyChanged?.Invoke(this, PropertyChangedEventArgsCache.GetFor(propertyName));
	}

	/// <summary>
	/// Raised when the first <see cref="PropertyChanged"/> listener is attached.
	/// </summary>
	/// <remarks>
	/// For performance reasons you must explicitly call the base method at the start of your overridden version.
	/// </remarks>
	protected virtual void FirstPropertyChangedListenerAttached()
	{
	}

	/// <summary>
	/// Raised when the last <see cref="PropertyChanged"/> listener is detached.
	/// </summary>
	/// <remarks>
	/// For performance reasons you must explicitly call the base method at the end of your overridden version.
	/// </remarks>
	protected virtual void LastPropertyChangedListenerDetached()
	{
	}
}
