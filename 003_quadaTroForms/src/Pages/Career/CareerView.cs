/*
 * Base for the career module views. It keeps the functions layer and the store, and declares the
 * Show and Activated hooks that CareerPage calls on the selected view. It also offers Run, which
 * disables a button for the length of an async call, and formatting helpers for money, stars,
 * distances, licence status, ranks and key/value grids. Stars, CareerRank and CompanyRank clamp
 * their input: Stars(3) is three filled and two empty stars, and CareerRank(9) uses level 7.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

/// <summary>
/// 生涯各模块页的基类：Flex，关联功能层与 Store；由 CareerPage 壳统一调用，各自把 <c>CareerState</c> 渲染进控件。
/// </summary>
public abstract class CareerView : Flex
{
    protected CareerView(CareerFunctions functions, CareerStore store)
    {
        Functions = functions;
        Store = store;
        Gap = 4f;
    }

    protected CareerFunctions Functions { get; }

    protected CareerStore Store { get; }

    /// <summary>
    /// Reads the store on each access, so it can differ from the state passed to Show.
    /// </summary>
    protected CareerState Save => Store.Save;

    /// <summary>渲染当前存档（<paramref name="s"/> 可能为 null）。</summary>
    public abstract void Show(CareerState s);

    /// <summary>本页被切到前台时的钩子。默认无动作。</summary>
    public virtual void Activated() { }

    /// <summary>执行一次功能调用：禁用触发按钮直到结果返回。</summary>
    protected static async Task<CareerResult> Run(SkKey key, Func<Task<CareerResult>> action)
    {
        // A null key is allowed. Finally re-enables the key even when the action throws, and the
        // exception still reaches the caller.
        if (key != null) key.Enabled = false;
        try { return await action(); }
        finally { if (key != null) key.Enabled = true; }
    }

    /// <summary>
    /// Invariant culture keeps digits and separators fixed: Money(-1234.6) rounds to -1235 and
    /// gives "-$1,235", and Nm(12345) gives "12,345 NM".
    /// </summary>
    protected static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>美元金额（取整 + 千分位 + $ 前缀；负数前缀为 -$。例 <c>-$1,234</c>）。</summary>
    public static string Money(double v) => (v < 0 ? "-$" : "$") + Math.Abs(Math.Round(v)).ToString("#,0", Inv);

    /// <summary>0–5 星字符串（共 5 位）。</summary>
    public static string Stars(int tier) => new string('★', Math.Max(0, Math.Min(5, tier))) + new string('☆', 5 - Math.Max(0, Math.Min(5, tier)));

    /// <summary>航程的表达：≤0 示为 <c>-- NM</c>（无航路航程）。</summary>
    public static string Nm(int nm) => nm <= 0 ? "-- NM" : nm.ToString("#,0", Inv) + " NM";

    /// <summary>执照状态 key 翻译：已持有 / 训练中 / 锁定。</summary>
    public static string LicenseStatus(CareerState s, string code)
    {
        // A missing code leaves stateKey null; that, or any value other than "owned" or
        // "training", maps to locked.
        s.LicenseState.TryGetValue(code, out var stateKey);
        return Tr.T(stateKey == "owned" ? "career.owned" : stateKey == "training" ? "career.training" : "career.locked");
    }

    /// <summary>生涯等级翻译：career.level.N（1 起，共 7 级）。</summary>
    public static string CareerRank(int level) => Tr.T("career.level." + Math.Max(1, Math.Min(7, level)));

    /// <summary>航司知名度（0–5）翻译：career.companyRank.N。</summary>
    public static string CompanyRank(int rank) => Tr.T("career.companyRank." + Math.Max(0, Math.Min(5, rank)));

    /// <summary>一个区块内 <c>[标签] [值]</c> 表格（列数由调用方定）。</summary>
    protected static KeyValueGrid Grid(int columns, params string[] keys)
    {
        // Each key serves as both the entry id and its label's text key, and every value starts as
        // "--".
        var g = new KeyValueGrid { Columns = columns };
        foreach (var key in keys) g.Add(key, (UiText)key, "--");
        return g;
    }
}
