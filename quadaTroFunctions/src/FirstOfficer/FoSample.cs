namespace quadaTro.Functions.FirstOfficer;

/// <summary>One reading of the aircraft the first officer watches.</summary>
public readonly record struct FoSample(bool OnGround, double Ias, double Agl, double Altitude, double VerticalSpeed,
    double N1, int FlapsIndex, double RotateSpeed);
