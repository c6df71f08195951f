namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// What one slot of a cabin layout holds. The order is that of the seat map's own cell kinds, so a
/// value casts straight to the map's kind.
/// </summary>
public enum LayoutCellKind
{
    Empty, Seat, Aisle, WindowAisle, Door, Exit, Galley, Toilet, Bar, Stairs, Cockpit, CrewSeat, Jump, Intercom, Disaster, DisasterAisle,
}
