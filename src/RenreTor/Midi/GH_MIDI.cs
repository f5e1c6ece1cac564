/*
 * Declares P/Invoke wrappers for the winmm.dll MIDI input functions and the callback signature
 * they use, plus small enums and an interface describing input state, control kind and value mode.
 */
using System;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;

namespace RenreTor.Midi
{
	internal interface ICategoryIndexed
	{
		ushort CategoryIndex { get; }
	}

	internal static class MidiNative
	{
		internal const int CallbackNull = 0;

		/// <summary>
		/// Passed as the flags argument of MidiInOpen so that its callback argument is used as the
		/// function that receives input messages.
		/// </summary>
		internal const int CallbackFunction = 196608;

		/// <summary>
		/// Keep a delegate of this type referenced while the device is open, because native code
		/// holds only its function pointer.
		/// </summary>
		internal delegate void MidiInProc(IntPtr handle, uint message, IntPtr instance, uint param1, uint param2);

		[DllImport("winmm.dll", EntryPoint = "midiInGetNumDevs")]
		internal static extern int MidiInGetNumDevs();

		[DllImport("winmm.dll", EntryPoint = "midiInClose")]
		internal static extern int MidiInClose(IntPtr handle);

		[DllImport("winmm.dll", EntryPoint = "midiInOpen")]
		internal static extern int MidiInOpen(out IntPtr handle, int deviceId, MidiNative.MidiInProc callback, IntPtr instance, int flags);

		[DllImport("winmm.dll", EntryPoint = "midiInStart")]
		internal static extern int MidiInStart(IntPtr handle);

		[DllImport("winmm.dll", EntryPoint = "midiInStop")]
		internal static extern int MidiInStop(IntPtr handle);
	}

	internal enum MidiInputState
	{
		None = 0,
		Opened = 1,
		Started = 2,
		Stopped = 3
	}

	internal enum MidiControlKind
	{
		None = 0,
		Note = 1,
		Controller = 2
	}

	internal enum MidiValueMode
	{
		Absolute = 1,
		Relative = 2
	}
}
