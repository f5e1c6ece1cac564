/*
 * Opens a Windows MIDI input device through native wrappers and turns incoming messages into
 * per-key state for 88 piano keys. A callback decodes note-on, note-off and sustain-pedal
 * messages. UpdateMidiDataNow recomputes a decaying strength for each key when called. The
 * expected order of calls is Open, then Start, and later Stop and Close. NoteOn, NoteOff and
 * ReleasePedal share the per-key arrays with the update method.
 */
using System;
using System.Linq;
using NativeMethods = RenreTor.Midi.MidiNative;

namespace TalvaRel.Midi
{
    public class StartMidiPort
    {
        const uint MMSYSERR_NOERROR = 0;
        const int CALLBACK_FUNCTION = 0x30000;
        /// <summary>
        /// Message code for short MIDI data. The callback ignores every other message.
        /// </summary>
        const uint MIM_DATA = 0x3C3;
        const uint NOTE_ON = 0x90;
        const uint NOTE_OFF = 0x80;
        const uint CONTROL_CHANGE = 0xB0;

        nint callbackHandle = System.IntPtr.Zero;

        /// <summary>
        /// Held in a field so the delegate handed to the native open call stays referenced for as
        /// long as this instance lives.
        /// </summary>
        readonly NativeMethods.MidiInProc midiInProc;

        nint midiInHandle;
        uint startTime;

        /// <summary>
        /// True while the sustain pedal is down. While it is true, releasing a key is put off until
        /// ReleasePedal runs.
        /// </summary>
        public bool pedalState = false;

        /// <summary>
        /// Last strength derived from velocity for each key, or 0 once the key is released.
        /// keyStrengthWithDecay holds the value that UpdateMidiDataNow computes from it.
        /// </summary>
        public int[] keyStrengths;
        public int[] keyStrengthWithDecay;
        /// <summary>
        /// Tick-count time of each key's most recent note-on, which the decay is measured from.
        /// </summary>
        readonly uint[] keyPressTimes;

        /// <summary>
        /// Highest strength since the last update, so a note pressed and released between two
        /// updates is still shown once.
        /// </summary>
        readonly int[] peakStrengths;
        readonly bool[] keysDown;
        /// <summary>
        /// Marks the keys whose decayed value still needs recomputing.
        /// </summary>
        readonly bool[] keysActive;

        public StartMidiPort()
        {
            this.midiInProc = new NativeMethods.MidiInProc(MidiProc);
            this.midiInHandle = System.IntPtr.Zero;
            // One entry per piano key, with index 0 for the lowest key.
            this.keyStrengths = new int[88];
            this.keyStrengthWithDecay = new int[88];
            this.keysDown = new bool[88];

            this.keyPressTimes = new uint[88];
            this.keysActive = new bool[88];
            this.peakStrengths = new int[88];
        }

        /// <summary>
        /// System上の入力MIDIポート数を返します。
        /// </summary>
        public static int InputCount
        {
            get
            {
                return NativeMethods.MidiInGetNumDevs();
            }
        }

        /// <summary>
        /// MIDI入力をクローズします。
        /// </summary>
        /// <returns>成功すれば true。</returns>
        public bool Close()
        {
            // The handle is cleared whatever the native call returns.
            bool result = (NativeMethods.MidiInClose(this.midiInHandle) == MMSYSERR_NOERROR);

            this.midiInHandle = System.IntPtr.Zero;

            return result;
        }

        /// <summary>
        /// MIDI入力をオープンします。
        /// </summary>
        /// <param name="id">入力ポートのインデックス。</param>
        /// <returns>成功すれば true。</returns>
        public bool Open(int id = 0)
        {
            nint m = System.IntPtr.Zero;
            // CALLBACK_FUNCTION makes the driver deliver messages to midiInProc. Start still has
            // to be called before data arrives.
            return (NativeMethods.MidiInOpen(out this.midiInHandle, id, this.midiInProc, m, CALLBACK_FUNCTION) == MMSYSERR_NOERROR);
        }

        public uint GetNowMiliseconds()
        {
            // TickCount wraps as a signed value. The unsigned cast keeps the elapsed-time
            // subtraction in the update correct across that wrap.
            return (UInt32)Environment.TickCount;
        }

        /// <summary>
        /// MIDI入力を開始します。
        /// </summary>
        /// <returns>成功すれば true。</returns>
        public bool Start()
        {
            this.startTime = GetNowMiliseconds();
            return (NativeMethods.MidiInStart(this.midiInHandle) == MMSYSERR_NOERROR);
        }

        /// <summary>
        /// MIDI入力を停止します。
        /// </summary>
        /// <returns>成功すれば true。</returns>
        public bool Stop()
        {
            return (NativeMethods.MidiInStop(this.midiInHandle) == MMSYSERR_NOERROR);
        }

        /// <summary>
        /// Only active keys are recomputed. A released key shows its peak for one call, then drops
        /// to 0 and becomes inactive.
        /// </summary>
        public void UpdateMidiDataNow()
        {
            for (int i = 0; i < 88; i++)
            {
                if (this.keysActive[i])
                {
                    if (this.keyStrengths[i] == 0)
                    {
                        if (this.peakStrengths[i] > 0)
                        {
                            this.keyStrengthWithDecay[i] = this.peakStrengths[i];
                            this.peakStrengths[i] = 0;
                        }
                        else
                        {
                            this.keyStrengthWithDecay[i] = 0;
                            this.keysActive[i] = false;
                        }
                    }
                    else
                    {
                        // The peak is cleared while the key is held, so releasing the key later
                        // does not replay it.
                        this.peakStrengths[i] = 0;

                        uint thisTime = GetNowMiliseconds();
                        uint wroteTime = this.keyPressTimes[i];

                        // w falls linearly over 3000 ms and is then raised to the fourth power.
                        // After 1500 ms, w is 0.5 to the fourth power, or 0.0625, so a strength of
                        // 100 becomes 6. From 3000 ms on, the key drops to 0 and becomes inactive.
                        double w = 1.0 - (thisTime - wroteTime) / 3000.0;
                        w = w <= 0.0 ? 0.0 : w * w * w * w;

                        if (w <= 0.0)
                        {
                            this.keyStrengthWithDecay[i] = 0;
                            this.keysActive[i] = false;
                        }
                        else
                        {
                            this.keyStrengthWithDecay[i] = (int)(this.keyStrengths[i] * w);
                        }
                    }
                }
            }
        }

        private void NoteOn(uint noteNo, int strength, uint timeSpan)
        {
            this.keysActive[(int)noteNo] = true;
            this.keysDown[(int)noteNo] = true;
            this.keyStrengths[(int)noteNo] = strength;
            // Keeps the highest strength among presses that arrive between two updates.
            this.peakStrengths[(int)noteNo] = System.Math.Max(this.peakStrengths[(int)noteNo], strength);
            // Each new press restarts the decay.
            this.keyPressTimes[(int)noteNo] = (uint)GetNowMiliseconds();
        }

        private void NoteOff(uint noteNo)
        {
            this.keysDown[(int)noteNo] = false;
            if (!pedalState)
            {
                // Marking the key active makes the next update handle the release.
                this.keysActive[(int)noteNo] = true;
                this.keyStrengths[(int)noteNo] = 0;
            }
        }

        private void ReleasePedal()
        {
            for (int i = 0; i < 88; i++)
            {
                // Only keys that are no longer held and still sounding are released. Keys still
                // held keep their strength.
                if (!this.keysDown[i] && this.keyStrengths[i] != 0)
                {
                    this.keysActive[i] = true;
                    this.keyStrengths[i] = 0;
                }
            }
        }

        /// <summary>
        /// MIDI入力で呼び出されるコールバックメソッド。
        /// </summary>
        public void MidiProc(nint hMidiIn, uint wMsg, nint dwInstance, uint dwParam1, uint timeSpan)
        {
            this.callbackHandle = hMidiIn;

            if (wMsg == MIM_DATA)
            {
                uint velocity = dwParam1;
                // The status byte and note number come from the low 16 bits, while velocity keeps
                // the full, unmasked parameter.
                dwParam1 &= 0xffff;

                uint status = 0;
                status = ((dwParam1) & 0xFF);


                // The whole status byte is compared, so only note-ons (0x90) and note-offs (0x80)
                // on channel 0 match.
                if (status == NOTE_ON)
                {
                    uint noteNo = 0;
                    noteNo = ((dwParam1 >> 8) & 0xFF);
                    // MIDI note 21 becomes index 0. Lower notes wrap around as unsigned values and
                    // fail the check below, as do notes above 108.
                    noteNo -= 21;
                    // Strength is a linear mapping of the full unmasked parameter through fixed
                    // constants.
                    int kst = (int)((velocity - 74896.0) / 82575.36);

                    if (noteNo < 88)
                    {
                        NoteOn(noteNo, kst, timeSpan);
                    }
                }
                else if (status == NOTE_OFF)
                {
                    uint noteNo = 0;
                    noteNo = ((dwParam1 >> 8) & 0xFF);
                    noteNo -= 21;

                    if (noteNo < 88)
                    {
                        NoteOff(noteNo);
                    }
                }
                else if (status == CONTROL_CHANGE && ((dwParam1 >> 8) & 0xFF) == 64)
                {

                    var value = velocity > 4169816;


                    // Only a change of pedal state has an effect. Lifting the pedal releases every
                    // key that is no longer held.
                    if (this.pedalState != value)
                    {
                        this.pedalState = value;

                        if (!this.pedalState)
                        {
                            ReleasePedal();
                        }
                    }
                }
            }
        }

        #region セラフ エヴェント (RAISE EVENT)エヴェントは実行 Raise(Actcuation) ハンドと関数を伝達する

        //Custom EVENT 定義 
        public event EventHandler<MidiEventArgs> RaiseMidiEvent;

        //Custom EVENT 実行する Argument 条件1) 保護された条件2) 仮想
        protected virtual void OnRaiseCustomEvent(MidiEventArgs e)
        {
            // The null-conditional call makes raising the event with no subscribers do nothing.
            this.RaiseMidiEvent?.Invoke(this, e);
        }

        
        /// <summary>
        /// エヴェント実行 Avtivate = Raise
        /// </summary>
        void RaiseCurrentState()
        {
            // The live arrays are passed rather than copies, so handlers see later changes. Press
            // times are sent as the TimeSpans values.
            OnRaiseCustomEvent(new Midi.MidiEventArgs(keyStrengths, keyPressTimes));
        }
        #endregion
    }
}
