namespace quadaTro.Functions.Raas.Messages;

/// <summary>The RAAS messages; <see cref="MessageTexts"/> gives their wording.</summary>
public enum MessageEnum { Mm01, Mm02, Mm03, Mm04, Mm05, Mm06, Mm07, Mm08, Mm09, Mm10, Mm11, Mm12, Mm13 }

public static class MessageTexts
{
    /// <summary>
    /// Any value not listed, Mm13 included, falls to the last arm, so a new member needs its own
    /// arm.
    /// </summary>
    public static string Of(MessageEnum message) => message switch
    {
        MessageEnum.Mm01 => "RAAS TEST",
        MessageEnum.Mm02 => "ON RUNWAY",
        MessageEnum.Mm03 => "APPROACHING",
        MessageEnum.Mm04 => "ON TAXIWAY",
        MessageEnum.Mm05 => "RUNWAY END",
        MessageEnum.Mm06 => "REMAINING",
        MessageEnum.Mm07 => "FLAPS",
        MessageEnum.Mm08 => "TOO HIGH",
        MessageEnum.Mm09 => "TOO FAST",
        MessageEnum.Mm10 => "ALTIMETER SETTING",
        MessageEnum.Mm11 => "LONG LANDING",
        MessageEnum.Mm12 => "DEEP LANDING",
        _ => "BRAKE, MAX REVERSE",
    };
}
