using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using SolriNix.Flowwer.Enums;
using System;
using System.Collections.Generic;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.Flowwer.SDK;

/// <summary>
/// Names the stage being acted on and, for ForApproval, who should approve next.
/// </summary>
[DataContract]
public class ApproveDocumentData
{
  [DataMember]
  public FlowwerStatus AtStage { get; set; }

  /// <summary>
  /// optional, but required if next Stage is 'ForApproval'.
  /// Must contain 1 or more unique entries, that are valid CompanyMembers.
  /// </summary>
  [DataMember(IsRequired = false)]
  public List<Guid>? Nominees { get; set; }

  /// <summary>
  /// optional and does nothing unless 'AtStage = ForApproval'
  /// Used to force a user not to prepare or take an approval but to approve(only allowed if user is Nominee)
  /// </summary>
  [DataMember(IsRequired = false)]
  public Guid? UserToApproveFor { get; set; }
}
