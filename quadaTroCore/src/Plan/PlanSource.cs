namespace quadaTro.Core.Plan;

/// <summary>Where a flight plan was fetched from.</summary>
public enum PlanSource
{
    SimBrief,
    MyBrief,
}
