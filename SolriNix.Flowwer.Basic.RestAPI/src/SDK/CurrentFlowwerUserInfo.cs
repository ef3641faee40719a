/*
 * Serializable record for the current user that extends the general user info with a creation
 * time, a culture, permissions and three sets of integer membership ids; the HashSets keep each
 * entry at most once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SolriNix.Flowwer.Basic.RestAPI;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class CurrentFlowwerUserInfo : FlowwerUserInfo
{
  [DataMember]
  public DateTime CreationTimeUtc { get; set; }

  [DataMember]
  public string DefaultCulture { get; set; }

  [DataMember]
  public HashSet<FlowwerPermission> Permissions { get; set; }

  [DataMember]
  public HashSet<int> CompanyMembershipExplicit { get; set; }

  [DataMember]
  public HashSet<int> CompanyMembership { get; set; }

  [DataMember]
  public HashSet<int> FlowwMembership { get; set; }
}
