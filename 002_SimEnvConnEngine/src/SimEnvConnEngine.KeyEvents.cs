using Microsoft.FlightSimulator.SimConnect;
using System;
using System.Drawing.Imaging;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows.Forms;

namespace SimEnvConnEngine
{ 
    public abstract partial class SimEnvConnEngine
    {
		/// <summary>
		/// Every event keeps its handlers in its own field, and add and remove must pass the same
		/// field. Pairing an event with another event's field would make its subscribers fire on
		/// the wrong key or menu command.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> SliderBackwardKeyPressed
		{
			add { AddHandler(ref m_ProxyInfo, value); }
			remove { RemoveHandler(ref m_ProxyInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> SliderBackwardKeyReleased
		{
			add { AddHandler(ref m_ThreadInfo, value); }
			remove { RemoveHandler(ref m_ThreadInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> SliderForwardKeyPressed
		{
			add { AddHandler(ref m_ProducerInfo, value); }
			remove { RemoveHandler(ref m_ProducerInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> SliderForwardKeyReleased
		{
			add { AddHandler(ref _SpecificationInfo, value); }
			remove { RemoveHandler(ref _SpecificationInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> HDGRightPressed
		{
			add { AddHandler(ref m_FieldInfo, value); }
			remove { RemoveHandler(ref m_FieldInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> HDGLeftPressed
		{
			add { AddHandler(ref _AuthenticationInfo, value); }
			remove { RemoveHandler(ref _AuthenticationInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> EyeUpPressed
		{
			add { AddHandler(ref m_ProcessInfo, value); }
			remove { RemoveHandler(ref m_ProcessInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeDownPressed
		{
			add { AddHandler(ref m_PoolInfo, value); }
			remove { RemoveHandler(ref m_PoolInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeBackwardPressed
		{
			add { AddHandler(ref tokenInfo, value); }
			remove { RemoveHandler(ref tokenInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeForwardPressed
		{
			add { AddHandler(ref _ParamInfo, value); }
			remove { RemoveHandler(ref _ParamInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeRightPressed
		{
			add { AddHandler(ref m_FilterInfo, value); }
			remove { RemoveHandler(ref m_FilterInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeLeftPressed
		{
			add { AddHandler(ref dispatcherInfo, value); }
			remove { RemoveHandler(ref dispatcherInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> BankLeftPressed
		{
			add { AddHandler(ref statusInfo, value); }
			remove { RemoveHandler(ref statusInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> BankRightPressed
		{
			add { AddHandler(ref _QueueInfo, value); }
			remove { RemoveHandler(ref _QueueInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> PitchUpPressed
		{
			add { AddHandler(ref issuerInfo, value); }
			remove { RemoveHandler(ref issuerInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> PitchDownPressed
		{
			add { AddHandler(ref paramsInfo, value); }
			remove { RemoveHandler(ref paramsInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> LoadMenuPressed
		{
			add { AddHandler(ref m_RulesInfo, value); }
			remove { RemoveHandler(ref m_RulesInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartStopRecordingMenuPressed
		{
			add { AddHandler(ref m_ClientInfo, value); }
			remove { RemoveHandler(ref m_ClientInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartPausePlayMenuPressed
		{
			add { AddHandler(ref globalInfo, value); }
			remove { RemoveHandler(ref globalInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> StopPlayMenuPressed
		{
			add { AddHandler(ref m_PublisherInfo, value); }
			remove { RemoveHandler(ref m_PublisherInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> ResumeFlightMenuPressed
		{
			add { AddHandler(ref m_InterpreterInfo, value); }
			remove { RemoveHandler(ref m_InterpreterInfo, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartVideoRenderingMenuPressed
		{
			add { AddHandler(ref procInfo, value); }
			remove { RemoveHandler(ref procInfo, value); }
		}
		public event EventHandler<SimEnvEventArgs> StopVideoRenderingMenuPressed
		{
			add { AddHandler(ref m_TestsMapper, value); }
			remove { RemoveHandler(ref m_TestsMapper, value); }
		}

		/// <summary>
		/// Uses the same lock-free add and remove as the key and menu events.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> Connected
		{
			add { AddHandler(ref schemaMapper, value); }
			remove { RemoveHandler(ref schemaMapper, value); }
		}
		#region Private Members

		/// <summary>
		/// Adds a handler to one event's backing field without a lock. Delegates are immutable, so
		/// the new list is built off to the side and published only if the field still holds the
		/// list it was built from; the retry keeps two subscribers from overwriting each other.
		/// </summary>
		private static void AddHandler(ref EventHandler<SimEnvEventArgs> handlers, EventHandler<SimEnvEventArgs> value)
		{
			EventHandler<SimEnvEventArgs> current = handlers;
			EventHandler<SimEnvEventArgs> expected;
			do
			{
				expected = current;
				EventHandler<SimEnvEventArgs> combined = (EventHandler<SimEnvEventArgs>)Delegate.Combine(expected, value);
				// Stores the combined list only if the field still equals expected, and returns
				// the value that was actually there. Any other value means another thread changed
				// the field in between, so the loop rebuilds from that newer list.
				current = Interlocked.CompareExchange(ref handlers, combined, expected);
			}
			while (current != expected);
		}

		/// <summary>
		/// Mirror of AddHandler. Removing a handler that was never added leaves the list unchanged,
		/// and removing the last one leaves the field null, which then means no subscribers.
		/// </summary>
		private static void RemoveHandler(ref EventHandler<SimEnvEventArgs> handlers, EventHandler<SimEnvEventArgs> value)
		{
			EventHandler<SimEnvEventArgs> current = handlers;
			EventHandler<SimEnvEventArgs> expected;
			do
			{
				expected = current;
				// Delegate.Remove takes out only the last matching entry, so a handler added twice
				// stays subscribed once after one removal.
				EventHandler<SimEnvEventArgs> remaining = (EventHandler<SimEnvEventArgs>)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref handlers, remaining, expected);
			}
			while (current != expected);
		}

		#endregion
    }
}
