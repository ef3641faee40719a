/*
 * Immutable pair of a flow's id and name, used for transport.
 */
namespace SolriNix.Flowwer.SDK.TransportModels;

public record FlowInfoReduced(int FlowId, string FlowName)
{
}
