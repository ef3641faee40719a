namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Toggle is a third state apart from plain shown or hidden; the values are explicit.
/// </summary>
public enum DocumentFieldVisibility
{
    Visible = 0, 
    Hidden = 1,
    Toggle = 2
}
