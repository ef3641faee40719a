namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Toggleable is a third state apart from plain shown or hidden; the values are explicit.
/// </summary>
public enum DocumentFieldVisibility
{
    Presented = 0, 
    Hidden = 1,
    Toggleable = 2
}
