/*
 * Covers DataContract XML serialization of polymorphic object graphs, disposal helpers with a
 * disposable base class, and change notification, flag bags and progress reporting. The nested
 * data contracts model a Drawing whose Main shape may be a derived type. Circle is a known type
 * declared on Shape, while Square is only registered at run time. Resource, Person, Flags and
 * Recorder are minimal subclasses or implementations that expose counters or state for the
 * assertions.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Linq;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.GenericCollections;
using SolriNix.FrameworkExtensions.Xml;

namespace FLOWWER.Tests.Framework;

public class LifecycleAndXmlTests
{
    [DataContract]
    [KnownType(typeof(Circle))]
    public class Shape
    {
        [DataMember] public string? Name { get; set; }
    }

    [DataContract]
    public class Circle : Shape
    {
        [DataMember] public double Radius { get; set; }
    }

    [DataContract]
    public class Drawing
    {
        [DataMember] public Shape? Main { get; set; }
    }

    [DataContract]
    public class Square : Shape
    {
    }

    private sealed class Resource : DisposableBaseWithFinalizerCheck
    {
        /// <summary>
        /// Counts Dispose(bool) calls, so the test can show the base class runs it only once.
        /// </summary>
        public int DisposeCalls;
        protected override void Dispose(bool disposing) => DisposeCalls++;
    }

    private sealed class Person : SimplePropertyChangedBase
    {
        private string? name;
        public int Attached;
        public string? Name
        {
            get => name;
            set { name = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Rises when the first PropertyChanged subscriber is attached and falls when the last one
        /// is removed.
        /// </summary>
        protected override void FirstPropertyChangedListenerAttached() => Attached++;
        protected override void LastPropertyChangedListenerDetached() => Attached--;
    }

    private sealed class Flags : FlagsBase
    {
        /// <summary>
        /// Enabled defaults to true and also reads the OldEnabled key, as the initializer in the
        /// test shows.
        /// </summary>
        public bool Enabled { get => Get(true, new HashSet<string> { "OldEnabled" }); set => Set(value); }
        /// <summary>
        /// Has no default, so an unset Optional reads as null.
        /// </summary>
        public bool? Optional { get => Get(); set => Set(value); }
    }

    private sealed class Recorder : IProgress<(double fraction, string? customText)>
    {
        public readonly List<(double, string?)> Reports = [];
        public void Report((double fraction, string? customText) value) => Reports.Add(value);
    }

    [Fact]
    public void DataContractXmlRoundTripsDerivedTypes()
    {
        // Circle is found through the KnownType attribute, so it serializes without any
        // registration.
        var element = new Drawing { Main = new Circle { Name = "c", Radius = 2 } }.Serialize();
        var copy = element.Deserialize<Drawing>();
        // Square is registered and scanning is switched on for this call; the last assertion shows
        // that serializing Square without the scan flag still throws.
        DataContractSerialization.RegisterKnownTypes<Drawing>([typeof(Square)]);
        var square = new Drawing { Main = new Square { Name = "s" } }.Serialize(autoScanAllAppDomainAssembliesForDerivedTypes: true);

        Assert.Equal(2, Assert.IsType<Circle>(copy.Main).Radius);
        Assert.IsType<Square>(square.Deserialize<Drawing>(autoScanAllAppDomainAssembliesForDerivedTypes: true).Main);
        // A null element deserializes to null instead of throwing.
        Assert.Null(((XElement)null!).Deserialize<Drawing>());
        Assert.Null(new XElement("empty").NullIfEmpty());
        Assert.NotNull(element.NullIfEmpty());
        Assert.ThrowsAny<SerializationException>(() => new Drawing { Main = new Square() }.Serialize());
    }

    [Fact]
    public void DisposalRunsOnceAndReportsIt()
    {
        var runs = 0;
        var onDispose = DelegateExtensions.RunOnDispose(() => runs++);
        var strict = DelegateExtensions.RunOnDispose(() => { }, failOnRepeatedDispose: true);
        var resource = new Resource();
        var disposedEvents = 0;
        resource.Disposed += (_, _) => disposedEvents++;
        IDisposable?[] items = [new Resource(), null];
        var asyncRuns = 0;
        var asyncDispose = DelegateExtensions.RunOnDispose(() => { asyncRuns++; return ValueTask.CompletedTask; });

        onDispose.Dispose();
        // The second Dispose does nothing for the default helper, so runs stays at 1.
        onDispose.Dispose();
        // This instance was created with failOnRepeatedDispose, so the next Dispose, made in the
        // asserts, throws ObjectDisposedException.
        strict.Dispose();
        resource.Dispose();
        // The base class ignores the second call: Disposed fires once and Dispose(bool) runs once.
        resource.Dispose();
        // DisposeAll skips the null entry and disposes the rest.
        items.DisposeAll();
        asyncDispose.DisposeAsync().AsTask().Wait();
        Resource? field = new Resource();
        // Disposes the object and clears the variable through ref.
        DisposableExtensions.DisposeAndSetNull(ref field);

        Assert.Equal(1, runs);
        Assert.True(onDispose.IsDisposed);
        Assert.Throws<ObjectDisposedException>(() => strict.Dispose());
        Assert.True(resource.IsDisposed);
        Assert.Equal(1, disposedEvents);
        Assert.Equal(1, resource.DisposeCalls);
        Assert.True(((Resource)items[0]!).IsDisposed);
        Assert.Equal(1, asyncRuns);
        Assert.Null(field);
    }

    [Fact]
    public void ChangeNotificationFlagsAndProgress()
    {
        var person = new Person();
        var changed = new List<string?>();
        PropertyChangedEventHandler handler = (_, e) => changed.Add(e.PropertyName);
        person.PropertyChanged += handler;
        person.Name = "Ann";
        // Removing the only handler triggers LastPropertyChangedListenerDetached, which brings
        // Attached back to 0; the following change to Bob is not recorded.
        person.PropertyChanged -= handler;
        person.Name = "Bob";
        // Setting OldEnabled to false makes Enabled read false.
        var flags = new Flags { ["OldEnabled"] = false };
        var fresh = new Flags();
        var recorder = new Recorder();

        // Report(25, 100) becomes the fraction 0.25 and the text 25 / 100, each number formatted
        // with n0.
        recorder.Report(25, 100);
        recorder.Report(0.5, "half");

        Assert.Equal(["Name"], changed);
        Assert.Equal(0, person.Attached);
        Assert.False(flags.Enabled);
        Assert.True(fresh.Enabled);
        Assert.True(fresh["Enabled"]);
        // A null stored under Enabled falls back to the default true.
        Assert.True(new Flags { ["Enabled"] = null }.Enabled);
        Assert.Null(fresh.Optional);
        fresh.Optional = false;
        Assert.False(fresh.Optional);
        Assert.Equal((0.25, $"{25.0:n0} / {100.0:n0}"), recorder.Reports[0]);
        Assert.Equal((0.5, "half"), recorder.Reports[1]);
    }
}
