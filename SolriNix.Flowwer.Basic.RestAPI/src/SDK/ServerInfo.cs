using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class ServerInfo
{
    /// <summary>
    /// The currently active user. Note that there is a <see cref="FlowwerUserInfo.IsServiceUser"/> differentiation
    /// which is important and which may result in having no Company programmed in yet. This
    /// is NOT a bug.
    /// </summary>
    [DataMember]
    public CurrentFlowwerUserInfo? Self { get; set; }

    /// <summary>
    /// The configuration of the current site.
    /// </summary>
    [DataMember]
    public SiteInformation? Site { get; set; }

    /// <summary>
    /// The theme of the current site.
    /// </summary>
    [DataMember]
    public ThemeInfo Theme { get; set; } = null!;
}
