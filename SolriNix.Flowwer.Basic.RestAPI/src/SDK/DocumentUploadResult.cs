/*
 * Serializable result of a document upload, holding a numeric element id and an optional name.
 */
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class DocumentUploadResult
{
    [DataMember]
    public long ElementId { get; set; }

    [DataMember]
    public string? Name { get; set; }
}
