namespace quadaTro.Controls;

/// <summary>Horizontal alignment of a table column; End is the trailing edge, as Right.</summary>
public enum ColumnAlign { Left, Right, Center, End = Right }

/// <summary>
/// Who a chat line is from; it picks the bubble's tone and icon. The radio names are the same
/// bubbles: the pilot is self, the controller replies, other traffic is the grey tower bubble and
/// CPDLC is data.
/// </summary>
public enum SkChatKind
{
    Self, Reply, Aircraft, Data, Tower,
    Pilot = Self, Controller = Reply, TrafficPilot = Tower, Cpdlc = Data,
}

public enum SkFramePointerKind { Down, Move, Up, Cancel }

/// <summary>How a frame fills its view: letterboxed whole (the default), stretched, or one device pixel per frame pixel.</summary>
public enum SkFrameFit { Contain, Stretch, Native, FillCrop, OneToOne = Native }

/// <summary>The look of a tab strip; the default is the tab row with an underlined pick.</summary>
public enum SkStripStyle
{
    Tabs, Nav, Segmented,
    Bevel, Blocks, Box, Button, Buttons, Folder, LatticeFill, Neutral, Panel, Pill, Rail, Row,
    StaggeredIcons, Subtle, Theme, Underline,
    Tab = Tabs, Segment = Segmented,
    /// <summary>The career page's module list: a side column like <see cref="Nav"/>.</summary>
    Soft = Nav,
    /// <summary>The Captain PA window's announcement list: a side column like <see cref="Nav"/>.</summary>
    Pills = Nav,
}

public enum SkRemotePointer { Move, Down, Up, Cancel }

/// <summary>What a seat-map slot holds.</summary>
public enum SeatMapCellKind
{
    Empty, Seat, Aisle, WindowAisle, Door, Exit, Galley, Toilet, Bar, Stairs, Cockpit, CrewSeat, Jump, Intercom, Disaster, DisasterAisle,
}

/// <summary>A passenger's age band, which sets the figure's size.</summary>
public enum PaxSize { Adult, Child, Tot, Infant }
