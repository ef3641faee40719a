using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using SolriNix.FrameworkExtensions.Reflection;

namespace SolriNix.FrameworkExtensions.Xml;
/// <summary>
/// This static class allows accessing <see cref="DataContractSerializer"/>-based functionality without
/// explicitly creating an instance.
/// </summary>
public static class DataContractSerialization
{
    /// <summary>
    /// Cache of known types per serialized root type. It is filled either by the first auto-scan
    /// for that type or by RegisterKnownTypes, which overwrites any entry. It is read only when
    /// auto-scan is requested, so registered types have no effect otherwise.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, Type[]> autoScanDict = new();

    /// <summary>
    /// Serializes a data object using the <see cref="DataContractSerializer"/> class.
    /// </summary>
    /// <param name="data">The data object.</param>
    /// <param name="configurator"><see cref="DataContractSerializerSettings"/> can be applied using an <see cref="Action{T}"/>.</param>
    /// <param name="autoScanAllAppDomainAssembliesForDerivedTypes">Enables automatic scanning for derived types within the current app domain.</param>
    /// <returns></returns>
    public static XElement Serialize<T>(this T data, Action<DataContractSerializerSettings>? configurator = null, bool autoScanAllAppDomainAssembliesForDerivedTypes = false)
    {
        var xDoc = new XDocument();
        // The writer must be disposed before Root is read, because disposing it flushes the
        // written nodes into the document.
        using (var xmlWriter = xDoc.CreateWriter())
        {
            xmlWriter.Serialize(data, configurator, autoScanAllAppDomainAssembliesForDerivedTypes);
        }
        return xDoc.Root;
    }

    /// <summary>
    /// Serializes a data object using the <see cref="DataContractSerializer"/> class.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="data">The data object.</param>
    /// <param name="configurator"><see cref="DataContractSerializerSettings"/> can be applied using an <see cref="Action{T}"/>.</param>
    /// <param name="autoScanAllAppDomainAssembliesForDerivedTypes">Enables automatic scanning for derived types within the current app domain.</param>
    public static void Serialize<T>(this XmlWriter writer, T data, Action<DataContractSerializerSettings>? configurator = null, bool autoScanAllAppDomainAssembliesForDerivedTypes = false)
    {
        var ser = CreateSerializer<T>(configurator, autoScanAllAppDomainAssembliesForDerivedTypes);
        ser.WriteObject(writer, data);
    }

    /// <summary>
    /// Deserializes a data contract object from an <see cref="XElement"/>.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="configurator"><see cref="DataContractSerializerSettings"/> can be applied using an <see cref="Action{T}"/>.</param>
    /// <param name="autoScanAllAppDomainAssembliesForDerivedTypes">Enables automatic scanning for derived types within the current app domain.</param>
    /// <returns></returns>
    public static T Deserialize<T>(this XElement element, Action<DataContractSerializerSettings>? configurator = null, bool autoScanAllAppDomainAssembliesForDerivedTypes = false)
        where T : class
    {
        // A missing element yields null rather than an exception; the class constraint on T is
        // what allows returning null.
        if (element == null)
            return null;

        using var reader = element.CreateReader();
        return reader.Deserialize<T>(configurator, autoScanAllAppDomainAssembliesForDerivedTypes);
    }

    /// <summary>
    /// Deserializes a data contract object from an <see cref="XmlReader"/>.
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> instance.</param>
    /// <param name="configurator"><see cref="DataContractSerializerSettings"/> can be applied using an <see cref="Action{T}"/>.</param>
    /// <param name="autoScanAllAppDomainAssembliesForDerivedTypes">Enables automatic scanning for derived types within the current app domain.</param>
    /// <returns></returns>
    public static T Deserialize<T>(this XmlReader reader, Action<DataContractSerializerSettings>? configurator = null, bool autoScanAllAppDomainAssembliesForDerivedTypes = false)
    {
        var ser = CreateSerializer<T>(configurator, autoScanAllAppDomainAssembliesForDerivedTypes);
        return (T)ser.ReadObject(reader);
    }

    /// <summary>
    /// Allows to register a type or a set of types as known by the <see cref="DataContractSerializer"/> in advance.
    /// </summary>
    /// <typeparam name="T">The type of the target class for the serializer.</typeparam>
    /// <param name="types">This method restricts the list of automatically found types to the ones passed in.</param>
    public static void RegisterKnownTypes<T>(IEnumerable<Type> types) => autoScanDict[typeof(T)] = types.ToArray();

    /// <summary>
    /// A new serializer is built on every call; only the known-type list is cached between calls.
    /// </summary>
    private static DataContractSerializer CreateSerializer<T>(Action<DataContractSerializerSettings>? configurator, bool autoScanAllAppDomainAssembliesForDerivedTypes)
    {
        var type = typeof(T);
        var serializerSettings = new DataContractSerializerSettings();

        // The app-domain scan runs at most once per stored type, and later calls reuse the cached
        // array. An array registered for T beforehand replaces the scan entirely.
        if (autoScanAllAppDomainAssembliesForDerivedTypes)
            serializerSettings.KnownTypes = autoScanDict.GetOrAdd(type, static (key) => ReflectionTools.GetAllMatchingTypesInCurrentAppDomain(key).ToArray());

        // This runs after the known types are set, so the configurator can replace or extend them.
        configurator?.Invoke(serializerSettings);

        return new DataContractSerializer(type, serializerSettings);
    }
}
