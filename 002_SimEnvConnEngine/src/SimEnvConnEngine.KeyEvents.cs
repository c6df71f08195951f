/*
 * Exposes the engine's slider, heading, eye, bank, pitch, menu and connection events through
 * custom add and remove accessors instead of plain field-like events. Each accessor passes its own
 * backing delegate field by reference to one of two shared static helpers, which update that field
 * in place. The helpers use a compare-and-swap retry loop, so subscriptions and unsubscriptions
 * made at the same moment from different threads are not lost.
 */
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
		/// Slider events come as pressed and released pairs, each with its own field, so press and
		/// release subscribers are kept apart.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> SliderBackwardKeyPressed
		{
			add { AddHandler(ref sliderBackwardKeyPressedHandlers, value); }
			remove { RemoveHandler(ref sliderBackwardKeyPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> SliderBackwardKeyReleased
		{
			add { AddHandler(ref sliderBackwardKeyReleasedHandlers, value); }
			remove { RemoveHandler(ref sliderBackwardKeyReleasedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> SliderForwardKeyPressed
		{
			add { AddHandler(ref sliderForwardKeyPressedHandlers, value); }
			remove { RemoveHandler(ref sliderForwardKeyPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> SliderForwardKeyReleased
		{
			add { AddHandler(ref sliderForwardKeyReleasedHandlers, value); }
			remove { RemoveHandler(ref sliderForwardKeyReleasedHandlers, value); }
		}

		/// <summary>
		/// Heading, eye, bank and pitch events expose only a pressed event per direction.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> HDGRightPressed
		{
			add { AddHandler(ref hdgRightPressedHandlers, value); }
			remove { RemoveHandler(ref hdgRightPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> HDGLeftPressed
		{
			add { AddHandler(ref hdgLeftPressedHandlers, value); }
			remove { RemoveHandler(ref hdgLeftPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> EyeUpPressed
		{
			add { AddHandler(ref eyeUpPressedHandlers, value); }
			remove { RemoveHandler(ref eyeUpPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeDownPressed
		{
			add { AddHandler(ref eyeDownPressedHandlers, value); }
			remove { RemoveHandler(ref eyeDownPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeBackwardPressed
		{
			add { AddHandler(ref eyeBackwardPressedHandlers, value); }
			remove { RemoveHandler(ref eyeBackwardPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeForwardPressed
		{
			add { AddHandler(ref eyeForwardPressedHandlers, value); }
			remove { RemoveHandler(ref eyeForwardPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeRightPressed
		{
			add { AddHandler(ref eyeRightPressedHandlers, value); }
			remove { RemoveHandler(ref eyeRightPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> EyeLeftPressed
		{
			add { AddHandler(ref eyeLeftPressedHandlers, value); }
			remove { RemoveHandler(ref eyeLeftPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> BankLeftPressed
		{
			add { AddHandler(ref bankLeftPressedHandlers, value); }
			remove { RemoveHandler(ref bankLeftPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> BankRightPressed
		{
			add { AddHandler(ref bankRightPressedHandlers, value); }
			remove { RemoveHandler(ref bankRightPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> PitchUpPressed
		{
			add { AddHandler(ref pitchUpPressedHandlers, value); }
			remove { RemoveHandler(ref pitchUpPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> PitchDownPressed
		{
			add { AddHandler(ref pitchDownPressedHandlers, value); }
			remove { RemoveHandler(ref pitchDownPressedHandlers, value); }
		}

		/// <summary>
		/// Menu events follow the same pattern; each menu action has its own handler field, so
		/// subscribing to one never touches another.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> LoadMenuPressed
		{
			add { AddHandler(ref loadMenuPressedHandlers, value); }
			remove { RemoveHandler(ref loadMenuPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartStopRecordingMenuPressed
		{
			add { AddHandler(ref startStopRecordingMenuPressedHandlers, value); }
			remove { RemoveHandler(ref startStopRecordingMenuPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartPausePlayMenuPressed
		{
			add { AddHandler(ref startPausePlayMenuPressedHandlers, value); }
			remove { RemoveHandler(ref startPausePlayMenuPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> StopPlayMenuPressed
		{
			add { AddHandler(ref stopPlayMenuPressedHandlers, value); }
			remove { RemoveHandler(ref stopPlayMenuPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> ResumeFlightMenuPressed
		{
			add { AddHandler(ref resumeFlightMenuPressedHandlers, value); }
			remove { RemoveHandler(ref resumeFlightMenuPressedHandlers, value); }
		}

		public event EventHandler<SimEnvEventArgs> StartVideoRenderingMenuPressed
		{
			add { AddHandler(ref startVideoRenderingMenuPressedHandlers, value); }
			remove { RemoveHandler(ref startVideoRenderingMenuPressedHandlers, value); }
		}
		public event EventHandler<SimEnvEventArgs> StopVideoRenderingMenuPressed
		{
			add { AddHandler(ref stopVideoRenderingMenuPressedHandlers, value); }
			remove { RemoveHandler(ref stopVideoRenderingMenuPressedHandlers, value); }
		}

		/// <summary>
		/// Connection notifications use the same helpers as the key events.
		/// </summary>
		public event EventHandler<SimEnvEventArgs> Connected
		{
			add { AddHandler(ref connectedHandlers, value); }
			remove { RemoveHandler(ref connectedHandlers, value); }
		}
		#region Private Members

		/// <summary>
		/// Delegates are immutable, so a new combined delegate is built from a snapshot and
		/// published only if the field still holds that snapshot. For example, with A stored, one
		/// thread adds B while another has already stored A+C: CompareExchange returns A+C, which
		/// differs from A, so the loop combines A+C with B and tries again. Adding the same handler
		/// twice leaves it in the list twice.
		/// </summary>
		private static void AddHandler(ref EventHandler<SimEnvEventArgs> handlers, EventHandler<SimEnvEventArgs> value)
		{
			EventHandler<SimEnvEventArgs> current = handlers;
			EventHandler<SimEnvEventArgs> expected;
			do
			{
				expected = current;
				// When the field is null, Delegate.Combine returns value itself, so the first
				// subscriber is stored directly.
				EventHandler<SimEnvEventArgs> combined = (EventHandler<SimEnvEventArgs>)Delegate.Combine(expected, value);
				// CompareExchange compares references and always returns the value it found. That
				// returned value becomes the next snapshot if the swap failed.
				current = Interlocked.CompareExchange(ref handlers, combined, expected);
			}
			while (current != expected);
		}

		/// <summary>
		/// Works like AddHandler but builds the list without value. Delegate.Remove drops only the
		/// last occurrence, so a handler added twice must be removed twice. Removing the only
		/// handler leaves null.
		/// </summary>
		private static void RemoveHandler(ref EventHandler<SimEnvEventArgs> handlers, EventHandler<SimEnvEventArgs> value)
		{
			EventHandler<SimEnvEventArgs> current = handlers;
			EventHandler<SimEnvEventArgs> expected;
			do
			{
				expected = current;
				// If value is not in the list, Remove returns the same instance. The swap then
				// writes back an unchanged field and the loop ends after one pass.
				EventHandler<SimEnvEventArgs> remaining = (EventHandler<SimEnvEventArgs>)Delegate.Remove(expected, value);
				current = Interlocked.CompareExchange(ref handlers, remaining, expected);
			}
			while (current != expected);
		}

		#endregion
    }
}
