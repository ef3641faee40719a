/*
 * Describes a wanted document state as optional filters: tag/value pairs, status values, a flow
 * and a company. A patch type carries one document id with one tag switch. The convenience
 * constructor wraps single values into one-element collections, and ToString shows only the parts
 * that are set.
 */
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK;

public class DocumentTargetState
{
    public const string DownloadedTagXmlId = "Downloaded";

    /// <summary>
    /// Parameterless constructor for serializers; marking it Obsolete makes direct calls in code
    /// raise a warning.
    /// </summary>
    [Obsolete("For serialization")]
    public DocumentTargetState()
    {
    }

    public DocumentTargetState(
        (string tag, bool value)? tagState,
        FlowwerStatus? status = null,
        int? flowId = null,
        int? companyId = null)
    {
        // A missing tag or status leaves the collection null, not empty; ToString treats null and
        // empty alike.
        this.TagStates = tagState.HasValue ? new[] {tagState.Value} : null;
        this.StatusValues = status.HasValue ? new[] {status.Value} : null;
        this.FlowId = flowId;
        this.CompanyId = companyId;
    }

    public IReadOnlyCollection<(string tag, bool value)>? TagStates { get; set; }
    public IReadOnlyCollection<FlowwerStatus>? StatusValues { get; set; }
    public int? FlowId { get; set; }
    public int? CompanyId { get; set; }

    public override string ToString()
    {
        var parts = new List<String>();
        if (this.TagStates?.Any() == true)
        {
            parts.Add($"TagStates: [{String.Join(", ", this.TagStates)}]");
        }

        if (this.StatusValues?.Any() == true)
        {
            parts.Add($"StatusValues: [{String.Join(", ", this.StatusValues)}]");
        }

        if (this.CompanyId.HasValue)
        {
            parts.Add($"CompanyId: {CompanyId}");
        }

        if (this.FlowId.HasValue)
        {
            parts.Add($"FlowId: {FlowId}");
        }

        // Example: tag (Downloaded, true) with FlowId 3 gives "TagStates: [(Downloaded, True)] |
        // FlowId: 3", and an instance with nothing set gives an empty string.
        return String.Join(" | ", parts);
    }
}

public class DocumentTargetStatePatch
{
    public DocumentTargetStatePatch(long documentId, string tag, bool enabled)
    {
        this.DocumentId = documentId;
        this.Tag = tag;
        this.Enabled = enabled;
    }

    public long DocumentId { get; }
    public string Tag { get; }
    public bool Enabled { get; }
}
