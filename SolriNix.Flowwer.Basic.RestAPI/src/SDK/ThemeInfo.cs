using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK;

/// <summary>
/// The color theme of a site, transfered to the GUI implementation.
/// The <see cref="MainColor"/>, the <see cref="ContrastColor"/> and the
/// <see cref="WorkspaceColor"/> can be adjusted per site.
/// </summary>
public class ThemeInfo
{
    /// <summary>
    /// The contrast default uses the four-digit #RGBA form, with an alpha channel.
    /// </summary>
    public const string DefaultMainColor = "#438bc6";
    public const string DefaultContrastColor = "#FFFD";
    public const string DefaultWorkspaceColor = "#e8ecfa";
    public const string DefaultKost2Name = "KOST2";

    /// <summary>
    /// Copies the color settings of this instance to <paramref name="other"/>.
    /// </summary>
    public void CopyTo(ThemeInfo other)
    {
        other.MainColor = this.MainColor;
        other.ContrastColor = this.ContrastColor;
        other.WorkspaceColor = this.WorkspaceColor;
        // Copied along with MainColor so the brightness flag cannot go out of step with the colour
        // it describes.
        other.MainColorIsBright = this.MainColorIsBright;
    }

    [DataMember]
    public string MainColor { get; set; } = DefaultMainColor;

    [DataMember]
    public string ContrastColor { get; set; } = DefaultContrastColor;

    [DataMember]
    public string WorkspaceColor { get; set; } = DefaultWorkspaceColor;

    [DataMember]
    public bool MainColorIsBright { get; set; }

    [DataMember]
    public string? FinancialAccountingCommentName { get; set; }

    [DataMember]
    public string Kost2Name { get; set; } = DefaultKost2Name;
}
