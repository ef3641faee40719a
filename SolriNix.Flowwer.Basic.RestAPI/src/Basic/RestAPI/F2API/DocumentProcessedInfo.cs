/*
 * Serializable data contract that pairs a processed document's numeric ID with a job ID string.
 */
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace SolriNix.Flowwer.Basic.RestAPI.F2API;

[DataContract]
public class DocumentProcessedInfo
{
    [DataMember]
    public long DocumentId { get; set; }

    [DataMember, NotNull]
    public string JobId { get; set; } = null!;
}
