using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SolriNix.FrameworkExtensions.Diagnostics;

/// <summary>
/// Diagnostics functions for .Net
/// </summary>
public static class DebuggerTools
{
    static DebuggerTools()
    {
        // Any CryptographicException while opening or searching the store is swallowed and leaves
        // IsDortarenValidatedUser false.
        try
        {
            //First we check if the current machine has those certificates - indicates if the user is a valid user (that works at solrinix)
            using var store = new X509Store(StoreLocation.CurrentUser);
            // OpenExistingOnly does not create the store, so a missing store ends in the catch
            // below.
            store.Open(OpenFlags.OpenExistingOnly);
            var dortarenCert1 = store.Certificates.Find(X509FindType.FindByThumbprint, "CBB3DB71B05DFA3716A1E5F2A14F71BC88D3D4A3", false).Cast<X509Certificate2>().ToArray();
            var dortarenCert2 = store.Certificates.Find(X509FindType.FindByThumbprint, "DE2F80B88E24CEC6C752B6EEE20E7BF1BAE3B55B", false).Cast<X509Certificate2>().ToArray();
            var dortarenCert3 = store.Certificates.Find(X509FindType.FindByThumbprint, "AE13438A1F16E216233C5019CA36193EB76B3198", false).Cast<X509Certificate2>().ToArray();

            // Only a matching certificate with a private key counts. Find is called with validOnly
            // false, so expired or untrusted certificates match as well.
            IsDortarenValidatedUser = dortarenCert1.Concat(dortarenCert2).Concat(dortarenCert3).Any(c => c.HasPrivateKey);
        }
        catch (CryptographicException)
        {
        }
    }


    /// <summary>
    /// returns if the SolriNix lib has been executed by a SolriNix employee
    /// </summary>
    public static bool IsDortarenValidatedUser { get; }

    /// <summary>
    /// returns if the SolriNix lib has been executed by a SolriNix employee and is currently debugged by visual studio
    /// </summary>
    public static bool IsDortarenValidatedUserDebugging => DebuggerTools.IsDortarenValidatedUser && Debugger.IsAttached;

    /// <summary>
    /// signals the developer a warning (by throwing an exception) when 'condition' evaluates to false
    /// </summary>
    public static void Assert(
        [DoesNotReturnIf(false)]
        bool condition,
       [CallerArgumentExpression(nameof(condition))]
       string? conditionExpression = null)
    {
        // Does nothing for other users. Debug.Assert is also dropped when this library is built
        // without DEBUG. DoesNotReturnIf still lets callers' nullable analysis assume the
        // condition holds.
        if (IsDortarenValidatedUser)
        {
            Debug.Assert(condition, conditionExpression ?? "Debug.Assert failed");
        }
    }

    /// <summary>
    /// signals the developer a warning (by throwing an exception) when 'condition' evaluates to false
    /// </summary>
    [Obsolete("just use Debug.Assert() instead")]
    [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "to support existing code, parameter 'message' is kept temporarily")]
    public static void Assert(
        [DoesNotReturnIf(false)]
        bool condition,
        [InterpolatedStringHandlerArgument(nameof(condition))]
        ref Debug.AssertInterpolatedStringHandler message)
    {
        Assert(condition);
    }

    /// <summary>
    /// breaks into the attached debugger (if any) when 'condition' evaluates to true
    /// </summary>
    public static void BreakWhen(bool condition,
        [CallerArgumentExpression(nameof(condition))]
        string? reason = null)
    {
        if (condition)
        {
            // reason is the caller's expression text unless null is passed explicitly.
            DoBreakWithReason(reason ?? "?NONE!");
        }
    }

    /// <summary>
    /// breaks into the attached debugger (if any)
    /// </summary>
    public static void Break(string reason)
    {
        DoBreakWithReason(reason);
    }

    private static void DoBreakWithReason(string reason)
    {
        // The message is logged even without a debugger. Break is only called when a debugger is
        // attached, so a run without one continues.
        Debugger.Log(1, "Break", "break for reason: " + reason);
        if (Debugger.IsAttached)
        {
            Debugger.Break();
        }
    }
}
