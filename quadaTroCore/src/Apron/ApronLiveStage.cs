namespace quadaTro.Core.Apron;

public enum ApronLiveStage { Stopped, Starting, WaitingSim, CreatingVehicles, NoModel, Error, Ready }
