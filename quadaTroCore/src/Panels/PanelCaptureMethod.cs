namespace quadaTro.Core.Panels;

/// <summary>How panel textures are captured from the simulator (Settings → Panels → advanced).</summary>
public enum PanelCaptureMethod { PresentBackBuffer, FrameBoundary, EclBarriers, EclBare }
