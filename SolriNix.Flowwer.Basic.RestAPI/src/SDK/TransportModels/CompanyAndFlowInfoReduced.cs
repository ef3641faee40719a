namespace SolriNix.Flowwer.SDK.TransportModels;

/// <summary>
/// It often happens, that you cannot transfer <see cref="CompanyInfo"/> structed <see cref="FlowInfo"/>.
/// a) the data principle forbids circular references (one of them needs to be serialized after the other went first, but this circle is unsolvable),
/// b) the serialization architecture is streaming only at this point, i.e. only waiting data objects can be serialized,
///    and cyclic structures have no entry points.
///
/// In such cases you can move the more luxurious company data over to the <see cref="CompanyAndFlowInfoReduced"/>, which does not include cyclic
/// structures.
/// </summary>
public record CompanyAndFlowInfoReduced(
    int CompanyId,
    string CompanyName,
    int FlowId,
    string FlowName)
    : FlowInfoReduced(FlowId, FlowName);
