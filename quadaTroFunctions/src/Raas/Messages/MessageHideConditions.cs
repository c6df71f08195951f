namespace quadaTro.Functions.Raas.Messages;

/// <summary>When a shown message is taken down before its time runs out.</summary>
public sealed record MessageHideConditions(ConditionCheck? When, bool OnGround, bool Airborne, bool OnRunway, bool OffRunway);
