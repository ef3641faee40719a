using System.Collections.Concurrent;
using System.ComponentModel;

namespace SolriNix.FrameworkExtensions;

/// <summary>An <see cref="INotifyPropertyChanged"/> whose event handler can be reached through the interface.</summary>
public interface INotifyPropertyChangedEventHandlerAccess : INotifyPropertyChanged
{
}

/// <summary>Lets others raise the <see cref="INotifyPropertyChanged.PropertyChanged"/> event of an object.</summary>
public interface IPropertyChangedRaiser
{
	void RaisePropertyChanged(string propertyName);
}

/// <summary>Shares one <see cref="PropertyChangedEventArgs"/> instance per property name.</summary>
public static class PropertyChangedEventArgsCache
{
	private static readonly ConcurrentDictionary<string, PropertyChangedEventArgs> cache = new();
	private static readonly PropertyChangedEventArgs allProperties = new(null);

	/// <summary>A <see langword="null"/> name gives the instance that means all properties.</summary>
	public static PropertyChangedEventArgs GetFor(string? propertyName)
		=> propertyName is null ? allProperties : cache.GetOrAdd(propertyName, static name => new PropertyChangedEventArgs(name));
}
