using System;

namespace SimEnvConnEngine
{
    /// <summary>
    /// A simulator event or message from the engine: its text, the event id it came with and, for
    /// frame events, the simulator's frame rate and speed.
    /// </summary>
    public class SimEnvEventArgs : EventArgs
    {
        public string Message { get; }
        /// <summary>The SYSTEMEVENTS or EVENTS id the message was raised for, if any.</summary>
        public Enum Kind { get; }
        public float FrameForSecond { get; }
        public float SimSpeed { get; }

        public SimEnvEventArgs(string message) => Message = message;

        public SimEnvEventArgs(string message, Enum kind)
        {
            Message = message;
            Kind = kind;
        }

        public SimEnvEventArgs(string message, Enum kind, float frameForSecond, float simSpeed) : this(message, kind)
        {
            FrameForSecond = frameForSecond;
            SimSpeed = simSpeed;
        }
    }

    /// <summary>A frame played: its index and recorded time (DateTime.MinValue when playback ended).</summary>
    public class SimEnvInfoPlayFrameEventArgs : EventArgs
    {
        public double Index { get; }
        public DateTime DateLogRow { get; }

        public SimEnvInfoPlayFrameEventArgs(double index, DateTime dateLogRow)
        {
            Index = index;
            DateLogRow = dateLogRow;
        }
    }

    /// <summary>The number of frames the instant-replay buffer holds after a new one came in.</summary>
    public class InstantReplayRecordedFrameInfo : EventArgs
    {
        public int NumberOfRecordedFrames { get; }

        public InstantReplayRecordedFrameInfo(int numberOfRecordedFrames) => NumberOfRecordedFrames = numberOfRecordedFrames;
    }

    public class RecordedFlightInfoEventArgs : EventArgs
    {
        public int NumberOfRecordedFrames { get; }

        public RecordedFlightInfoEventArgs(int numberOfRecordedFrames) => NumberOfRecordedFrames = numberOfRecordedFrames;
    }

    public class PlayFlightInfoEventArgs : EventArgs
    {
    }

    /// <summary>Data received for a simulator object, as the registered structure.</summary>
    public class SimEnvRecvSimobjectDataEventArgs : EventArgs
    {
        public string Message { get; }
        public object Data { get; }

        public SimEnvRecvSimobjectDataEventArgs(string message, object data)
        {
            Message = message;
            Data = data;
        }
    }

    /// <summary>A control of the in-simulator panel that changed: its name and new value.</summary>
    public class SimEnvSDK : EventArgs
    {
        public string Name { get; }
        public double Value { get; }

        public SimEnvSDK(string name, double value)
        {
            Name = name;
            Value = value;
        }
    }
}
