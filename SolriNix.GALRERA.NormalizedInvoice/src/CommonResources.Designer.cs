namespace SolriNix.GALRERA.NormalizedInvoice;

using System;


/// <summary>
///    An object for strongly typed resources.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class CommonResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal CommonResources() {
    }

    /// <summary>
    ///    The ResourceManager instance that is used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolriNix.GALRERA.NormalizedInvoice.CommonResources", typeof(CommonResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    /// <summary>
    ///    Overrides the current thread's CurrentUICulture property for all
    ///    resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    /// <summary>
    ///    Looks up a localized resource of type System.Byte[].
    /// </summary>
    internal static byte[] DORTAREN_SignetOnly {
        get {
            object obj = ResourceManager.GetObject("DORTAREN_SignetOnly", resourceCulture);
            return ((byte[])(obj));
        }
    }

    /// <summary>
    ///    Looks up a localized resource of type System.Byte[].
    /// </summary>
    internal static byte[] logo_flowwer {
        get {
            object obj = ResourceManager.GetObject("logo_flowwer", resourceCulture);
            return ((byte[])(obj));
        }
    }
}
