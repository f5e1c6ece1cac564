using System;
using System.Runtime.InteropServices;

namespace TalvaRel.Midi
{
    internal static class MidiMethods
    {
        #region MidiInConstants

        #region MidiInErrors

        /// <summary>
        /// winmm functions return 0 on success and an error code otherwise.
        /// </summary>
        internal const int MMSYSERR_NOERROR = 0;                       // no error
        #endregion

        #region MidiInFlags

        /// <summary>
        /// When passed as dwFlags, midiInOpen treats dwCallback as a function pointer.
        /// </summary>
        internal const int CALLBACK_FUNCTION = 0x00030000;    // dwCallback is a procedure address

        #endregion
        #endregion

        #region MidiInFunctions


        /// <summary>
        /// Device IDs for midiInOpen run from 0 to this count minus one.
        /// </summary>
        [DllImport("winmm.dll")]
        internal static extern int midiInGetNumDevs();



        [DllImport("winmm.dll")]
        internal static extern int midiInClose(IntPtr hMidiIn);



        // Instead of a callback method pointer, you may use an IntPtr. 
        // However, you must then marshal the pointer to a callback method by hand.
        [DllImport("winmm.dll")]
        internal static extern int midiInOpen(out IntPtr lphMidiIn, int uDeviceID, MidiInProc dwCallback, IntPtr dwCallbackInstance, int dwFlags);



        [DllImport("winmm.dll")]
        internal static extern int midiInStart(IntPtr hMidiIn);



        [DllImport("winmm.dll")]
        internal static extern int midiInStop(IntPtr hMidiIn);





        #endregion

        #region MidiInCallbackDefinition


        /// <summary>
        /// The delegate given to midiInOpen must stay referenced until midiInClose, or it may be
        /// collected while winmm still calls it.
        /// </summary>
        internal delegate void MidiInProc(IntPtr hMidiIn, UInt32 wMsg, IntPtr dwInstance, UInt32 dwParam1, UInt32 dwParam2);

        #endregion


    }

}
