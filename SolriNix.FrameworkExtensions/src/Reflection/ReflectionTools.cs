using System.Reflection;

namespace SolriNix.FrameworkExtensions.Reflection;

/// <summary>Type look-ups over the assemblies loaded into the current app domain.</summary>
public static class ReflectionTools
{
	/// <summary>All concrete types of the loaded assemblies that can be assigned to <paramref name="baseType"/>, itself included.</summary>
	public static IEnumerable<Type> GetAllMatchingTypesInCurrentAppDomain(Type baseType)
	{
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type?[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				types = ex.Types;
			}

			foreach (var type in types)
			{
				if (type is { IsAbstract: false, IsInterface: false, ContainsGenericParameters: false } && baseType.IsAssignableFrom(type))
					yield return type;
			}
		}
	}
}
