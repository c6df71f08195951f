using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>The career actions the pages call that go straight to the engine.</summary>
public sealed partial class CareerFunctions
{
    /// <summary>
    /// Every action here hands its engine call to Do, so all of them share whatever Do does around
    /// the call. New actions follow the same pattern.
    /// </summary>
    public Task<CareerResult> GenerateScheduleAsync(ScheduleFilter filter) => Do(s => Engine.Generate(s, filter));

    public Task<CareerResult> AcceptScheduleAsync() => Do(Engine.Accept);

    public Task<CareerResult> UseEnergyDrinkAsync() => Do(Engine.UseEnergyDrink);

    /// <summary>
    /// The same Buy path as BuyShopItemAsync with a fixed item id. This string and the one for the
    /// skip pack must match the ids the engine's Buy accepts.
    /// </summary>
    public Task<CareerResult> BuyEnergyDrinkAsync() => Do(s => Engine.Buy(s, "energyDrink"));

    public Task<CareerResult> BuySkipPackAsync() => Do(s => Engine.Buy(s, "skipPack"));

    public Task<CareerResult> BuyShopItemAsync(string id) => Do(s => Engine.Buy(s, id));

    public Task<CareerResult> PayOffDebtAsync() => Do(Engine.PayOffDebt);

    public Task<CareerResult> SetHomeBaseAsync(string hub) => Do(s => Engine.SetHomeBase(s, hub));

    public Task<CareerResult> StartTrainingAsync(string code) => Do(s => Engine.StartTraining(s, code));

    public Task<CareerResult> SelectExamFlightAsync(string code, ExamFlightOption option) => Do(s => Engine.SelectExamFlight(s, code, option));

    public Task<CareerResult> AbandonExamAsync() => Do(Engine.AbandonExam);

    public Task<CareerResult> ApplyAsync(AirlineOffer offer, double fee) => Do(s => Engine.Apply(s, offer, fee));

    public Task<CareerResult> AcceptApplicationAsync(string id) => Do(s => Engine.AcceptApplication(s, id));

    /// <summary>
    /// The id may be null; it goes to the engine unchanged.
    /// </summary>
    public Task<CareerResult> MarkMailReadAsync(string? id) => Do(s => Engine.MarkMailRead(s, id));

    public Task<CareerResult> DeleteMailAsync(string id) => Do(s => Engine.DeleteMail(s, id));

    public Task<CareerResult> ClaimAchievementAsync(string id) => Do(s => Engine.ClaimAchievement(s, id));

    public Task<CareerResult> ClaimChallengeAsync(string template) => Do(s => Engine.ClaimChallenge(s, template));

    public Task<CareerResult> AcceptMissionAsync(string id) => Do(s => Engine.AcceptMission(s, id));

    public Task<CareerResult> DeclineMissionAsync(string id) => Do(s => Engine.DeclineMission(s, id));
}
