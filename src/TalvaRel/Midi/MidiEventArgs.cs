/*
 * Carries per-key strengths and times to event handlers. The constructor stores the given arrays
 * themselves, so later changes to those arrays show through the properties.
 */
using System;

namespace TalvaRel.Midi
{
    public class MidiEventArgs : EventArgs
    {
        readonly int[] strengths;
        readonly UInt32[] timeSpans;

        public int[] Strengths => strengths;
        public UInt32[] TimeSpans => timeSpans;

        public MidiEventArgs(int[] strengths, UInt32[] timeSpans)
        {
            this.strengths = strengths;
            this.timeSpans = timeSpans;
        }
    }
}
