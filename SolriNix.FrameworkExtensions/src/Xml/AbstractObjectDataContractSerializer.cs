using System;

namespace SolriNix.FrameworkExtensions.Xml
{
	/// <summary>
	/// Obsolete placeholder; use DataContractSerialization instead.
	/// </summary>
	[Obsolete("-> DataContractSerialization", true)]
	public class AbstractObjectDataContractSerializer<T>
	{
	}
}
