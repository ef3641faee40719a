/*
 * Serializable company record that extends the reduced company data with accounting, payment,
 * document type, flow, termination, field rule and export settings. ElementId reads and writes the
 * base CompanyId, so the two names share one value. BackReferenceFlows links each active flow back
 * to this company object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.Diagnostics;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK
{
  [DataContract]
  public class CompanyInfo : CompanyInfoReduced
  {
    [DataMember]
    [Obsolete("nicht für neuen Code nutzen, ist bald weg!")]
    public int ElementId
    {
      get => base.CompanyId;
      set => base.CompanyId = value;
    }

    [DataMember]
    public Guid? AccountingId { get; set; }

    [DataMember]
    public List<string> PaymentMethods { get; set; }

    [DataMember]
    public string[] DocumentTypes { get; set; }

    [DataMember]
    public string WikiTemplate { get; set; }

    [DataMember]
    public FlowInfo[] ActiveFlows { get; set; }

    [DataMember]
    public DateTime? ExpectedTermination { get; set; }

    [DataMember]
    public DocumentFieldRuleSet DocumentFieldRules { get; set; }

    [DataMember]
    public ExportTargetType DefaultExportTarget { get; set; }

    /// <summary>
    /// Sets the link only on the flows held when it is called, so call it again after ActiveFlows
    /// is replaced.
    /// </summary>
    public void BackReferenceFlows()
    {
      foreach (FlowInfo flowInfo in ActiveFlows.EmptyIfNull())
      {
        flowInfo.Company = this;
      }
    }
  }
}
