using Newtonsoft.Json;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK.RuleModels;

namespace FLOWWER.Tests;

public class ApprovalRuleSetTests
{
    [Fact]
    public void NewRuleSetHasFiveStagesThatSurviveJsonRoundTrip()
    {
        var set = ApprovalRuleSet.CreateNew();
        set[FlowwerStatus.Stage3].RequiredSigners = 2;
        set[FlowwerStatus.Stage3].Name = "Checks";

        var json = JsonConvert.SerializeObject(set);
        var copy = JsonConvert.DeserializeObject<ApprovalRuleSet>(json);

        Assert.Contains("\"StageRules\"", json);
        Assert.Equal(new[] { FlowwerStatus.Stage1, FlowwerStatus.Stage2, FlowwerStatus.Stage3, FlowwerStatus.Stage4, FlowwerStatus.Stage5 }, copy.AllRules.Select(r => r.Stage));
        Assert.Equal(2, copy[FlowwerStatus.Stage3].RequiredSigners);
        Assert.Equal("Checks", copy[FlowwerStatus.Stage3].Name);
        Assert.Equal(set.Version, copy.Version);
    }
}
