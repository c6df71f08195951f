namespace quadaTro.Functions.Raas.Messages;

/// <summary>The RAAS messages; <see cref="MessageTexts"/> gives their wording.</summary>
public enum MessageEnum { Mm01, Mm02, Mm03, Mm04, Mm05, Mm06 }

public static class MessageTexts
{
    public static string Of(MessageEnum message) => message switch
    {
        MessageEnum.Mm01 => "RAAS TEST",
        MessageEnum.Mm02 => "ON RUNWAY",
        MessageEnum.Mm03 => "APPROACHING",
        MessageEnum.Mm04 => "ON TAXIWAY",
        MessageEnum.Mm05 => "RUNWAY END",
        _ => "REMAINING",
    };
}
