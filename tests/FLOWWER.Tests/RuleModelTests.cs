/*
 * Checks field rule sets, which decide per stage whether a document field is required and whether
 * it is visible, hidden or toggleable. It also checks the editable rule set with its version
 * migration and its JSON and XML round trips. Approval rule sets are tested for their per-stage
 * indexers, activity and sealing. Edits made after a copy has been serialized show that the copy
 * does not follow later changes to the original.
 */
using Newtonsoft.Json;
using SolriNix.FrameworkExtensions.Xml;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.SDK.RuleModels;

namespace FLOWWER.Tests;

public class RuleModelTests
{
    [Fact]
    public void FieldRulesDecideRequiredAndVisibleFields()
    {
        // DocumentType's rule names only the field, and the set does not keep it.
        var set = EffectiveDocumentFieldRuleSet.CreateNewV2(
        [
            new DocumentFieldRule(DocumentField.InvoiceNumber) { RequiredStage = FlowwerStatus.Stage2 },
            new DocumentFieldRule(DocumentField.Iban, DocumentFieldVisibility.Hidden),
            new DocumentFieldRule(DocumentField.SupplierName),
            new DocumentFieldRule(DocumentField.DocumentType),
        ]);
        IEffectiveDocumentFieldRuleSet rules = set;

        Assert.True(rules.IsRequired(DocumentField.InvoiceNumber));
        // InvoiceNumber counts as required overall and at Stage2, but not at Stage1.
        Assert.True(rules.IsRequired(FlowwerStatus.Stage2, DocumentField.InvoiceNumber));
        Assert.False(rules.IsRequired(FlowwerStatus.Stage1, DocumentField.InvoiceNumber));
        Assert.True(rules.IsVisible(DocumentField.InvoiceNumber));
        Assert.True(rules.IsHidden(DocumentField.Iban));
        Assert.True(rules.IsToggleable(DocumentField.SupplierName));
        // Only SupplierName counts: Iban is hidden, InvoiceNumber is visible and DocumentType is
        // not in the set.
        Assert.Equal(1, rules.GetCountOfToggleableFields());
        Assert.False(rules.Contains(DocumentField.DocumentType));
        Assert.Null(set.GetRule(DocumentField.Bic));
        // A field with no rule gets null from GetRule, while GetRuleOrFactoryDefault builds a
        // factory default that is toggleable.
        Assert.True(set.GetRuleOrFactoryDefault(nameof(DocumentField.Bic)).IsFactoryDefault);
        Assert.Equal(DocumentFieldVisibility.Toggleable, set.GetRuleOrFactoryDefault(nameof(DocumentField.Bic)).Visibility);
        // After SetToV1, the Stage2 requirement no longer makes InvoiceNumber required.
        set.SetToV1();
        Assert.False(set.IsRequired(nameof(DocumentField.InvoiceNumber)));
        // Two rules for the same field name throw ArgumentException.
        Assert.Throws<ArgumentException>(() => EffectiveDocumentFieldRuleSet.CreateNewV2([new DocumentFieldRule("A"), new DocumentFieldRule("A")]));
    }

    [Fact]
    public void RuleSetEditsMigratesAndSerializes()
    {
        var set = DocumentFieldRuleSet.CreateNewV2();
        set.SetRequiredStage(DocumentField.Total, FlowwerStatus.Approved);
        set.SetVisibility(DocumentField.Bic, DocumentFieldVisibility.Hidden);
        set.SetRequiredForApproved(DocumentField.DueDate, true);
        set.SetIgnoreInherited(DocumentField.Total);

        // The copy is made through Newtonsoft JSON before ClearRequiredStage, so it still has
        // Total required at Approved.
        var copy = JsonConvert.DeserializeObject<DocumentFieldRuleSet>(JsonConvert.SerializeObject(set))!;
        copy.Version = 0;
        // Resetting Version to 0 reruns the migrations from there. Afterwards Total has no
        // required stage but is RequiredForApproved, and Version equals CurrentVersion.
        copy.ApplyMigrations();
        set.ClearRequiredStage(DocumentField.Total);

        Assert.Equal(DocumentFieldRuleSet.CurrentVersion, copy.Version);
        Assert.Null(copy.GetRule(DocumentField.Total).RequiredStage);
        Assert.True(copy.GetRule(DocumentField.Total).RequiredForApproved);
        Assert.True(copy.IsRequiredForApproved(nameof(DocumentField.DueDate)));
        Assert.True(copy.IsHidden(nameof(DocumentField.Bic)));
        Assert.True(copy.IsIgnoreInherited(DocumentField.Total));
        // The XML Serialize and Deserialize extensions keep the ignore-inherited flag as well.
        Assert.True(set.Serialize().Deserialize<DocumentFieldRuleSet>().IsIgnoreInherited(DocumentField.Total));
        Assert.False(set.IsRequired(nameof(DocumentField.Total)));
        // Set returns false when the flag is already set, and Clear returns true when it removes
        // the flag.
        Assert.False(set.SetIgnoreInherited(DocumentField.Total));
        Assert.True(set.ClearIgnoreInherited(DocumentField.Total));
        Assert.Equal(8, DocumentFieldRuleSet.Stages.Count);
        var negative = DocumentFieldRuleSet.CreateNewV2();
        negative.Version = -1;
        // A negative version throws InvalidOperationException instead of migrating.
        Assert.Throws<InvalidOperationException>(() => negative.ApplyMigrations());
    }

    [Fact]
    public void ApprovalRuleSetIndexersActivityAndSealing()
    {
        var set = ApprovalRuleSet.CreateNew();
        // The indexer returns Stage2's rule, which starts out inactive.
        var stage2 = set[FlowwerStatus.Stage2];
        IReadOnlyApprovalRuleSet readOnly = set;
        var signer = new Signer(new UserIdent { UserGuid = Guid.NewGuid(), LoginName = "ann" }) { NotificationMode = NotificationMode.ToBeNominatedInPreviousStage, CanInheritApproval = true };

        Assert.False(stage2.Active);
        stage2.RequiredSigners = 1;
        stage2.Signers.Add(signer);
        set.Supervisors.Add(new UserKey { LoginName = "boss", UserGuid = Guid.NewGuid() });

        // Once Stage2 has a required count of 1 and a signer, it becomes active.
        Assert.True(stage2.Active);
        // Both are true once this signer, nominated in the previous stage and able to inherit
        // approval, is in the stage.
        Assert.True(stage2.HasNominees);
        Assert.True(stage2.CanAnyInheritApproval);
        Assert.True(set[FlowwerStatus.Stage1].UnskippableStage);
        Assert.Same(stage2, readOnly[FlowwerStatus.Stage2]);
        // Approved has no rule. The plain indexer returns null for it, while passing true throws
        // ArgumentOutOfRangeException.
        Assert.Null(set[FlowwerStatus.Approved]);
        Assert.Throws<ArgumentOutOfRangeException>(() => set[FlowwerStatus.Approved, true]);
        Assert.Equal("boss", readOnly.Supervisors.Single().LoginName);
        // The copy takes the guid, login name, notification mode and inheritance flag from the
        // signer.
        var copy = Signer.BuildFromReadOnlyInterface(signer);
        Assert.Equal((signer.UserGuid, "ann", NotificationMode.ToBeNominatedInPreviousStage, true), (copy.UserGuid, copy.LoginName, copy.NotificationMode, copy.CanInheritApproval));

        // After sealing, property setters throw InvalidOperationException and collections reject
        // changes with NotSupportedException.
        set.SealAndSetReadOnly(willGetPersisted: true);

        Assert.True(set.GetIsSealed());
        Assert.Throws<InvalidOperationException>(() => stage2.RequiredSigners = 2);
        Assert.Throws<InvalidOperationException>(() => set.Version = "x");
        Assert.Throws<NotSupportedException>(() => set.Supervisors.Clear());
        // The stages are written under StageRules. The reloaded set lists Stage1 to Stage5 and
        // keeps Stage2's signer count, its signer and the supervisor.
        var json = JsonConvert.SerializeObject(set);
        var reloaded = JsonConvert.DeserializeObject<ApprovalRuleSet>(json)!;
        Assert.Contains("\"StageRules\"", json);
        Assert.Equal([FlowwerStatus.Stage1, FlowwerStatus.Stage2, FlowwerStatus.Stage3, FlowwerStatus.Stage4, FlowwerStatus.Stage5], reloaded.AllRules.Select(r => r.Stage));
        Assert.Equal(1, reloaded[FlowwerStatus.Stage2].RequiredSigners);
        Assert.Equal("ann", reloaded[FlowwerStatus.Stage2].Signers.Single().LoginName);
        Assert.Equal("boss", reloaded.Supervisors.Single().LoginName);
    }
}
