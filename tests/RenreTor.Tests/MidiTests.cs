using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Xunit;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        /// <summary>Plugs in the stand-in MIDI keyboard playing the given messages (null: no device), runs the test, unplugs it.</summary>
        internal static void WithMidiDevice(string messages, Action test)
        {
            // With null no file is written, so the variable below is removed and the component
            // finds no device.
            string path = messages == null ? null : Path.GetTempFileName();
            if (path != null) File.WriteAllText(path, messages);
            Environment.SetEnvironmentVariable("RENRETOR_MIDI_IN", path);
            try { test(); }
            finally
            {
                // Cleared in finally, so a failing test leaves no device behind for the next one.
                // Setting null removes the variable.
                Environment.SetEnvironmentVariable("RENRETOR_MIDI_IN", null);
                if (path != null) File.Delete(path);
            }
        }

        /// <summary>Takes the component out of its document (closing what it holds open).</summary>
        internal static void RemoveFromDocument(this GH_Component c) => c.OnPingDocument()?.RemoveObject(c, false);

        /// <summary>Runs the solution the component scheduled, as the host's timer does.</summary>
        internal static GH_Component RunScheduled(this GH_Component c)
        {
            Assert.True(c.OnPingDocument().RunScheduledSolution());
            return c;
        }

        internal static double ClockMilliseconds() => Stopwatch.GetTimestamp() * 1000.0 / Stopwatch.Frequency;
    }

    public class MidiTests
    {
        [Fact]
        public void ConnectMidiReadsKeyStrengthsAndPedalFromTheDevice()
        {
            // The strengths expected below are velocity × 100 / 127, truncated: 100 gives 78, 127
            // gives 100, 80 gives 62, 64 gives 50.
            string played =
                "90 3C 64   # C4 (key 39) down, velocity 100: strength 78, held\n" +
                "90 40 7F   # E4 (key 43) down, velocity 127: strength 100\n" +
                "80 40 00   # E4 up before the pedal\n" +
                "B0 40 7F   # sustain pedal down\n" +
                "90 43 50   # G4 (key 46) down, velocity 80: strength 62\n" +
                "80 43 00   # G4 up, held on by the pedal\n";
            Host.WithMidiDevice(played, () =>
            {
                // Strengths fade with the time since the key went down: by (1 - t / 3000 ms)^4.
                Func<double, double> fade = ms => Math.Pow(1 - ms / 3000, 4);
                // t0 and t1 bracket the first solve. The fade check below measures from t0, and
                // the wait measures from t1.
                double t0 = Host.ClockMilliseconds();
                var c = Host.Place("Connect MIDI").Wire(0, true).Wire(1, 50).Solve();
                double t1 = Host.ClockMilliseconds();
                try
                {
                    // The first solve only opens the device and schedules another solution, so
                    // nothing has been read yet.
                    Assert.Equal("Reading MIDI", c.Message);
                    Assert.Empty(c.Out(0));

                    var keys = c.RunScheduled().Out<int>(0);
                    // This is an upper bound on how long the keys have been down, with 1 ms to
                    // spare, and its fade gives the lowest strength allowed. At 30 ms, fade(31) ≈
                    // 0.959, so key 39 must lie in 74..78.
                    double most = Host.ClockMilliseconds() - t0 + 1;
                    // There is one entry per piano key, at index MIDI note - 21: 0x3C (60) is 39,
                    // 0x40 is 43 and 0x43 is 46.
                    Assert.Equal(88, keys.Count);
                    Assert.InRange(keys[39], (int)(78 * fade(most)), 78);
                    // E4 went up before the pedal, so it shows its peak unfaded.
                    Assert.Equal(100, keys[43]);
                    Assert.InRange(keys[46], (int)(62 * fade(most)), 62);
                    Assert.Equal(new[] { 39, 43, 46 }, Enumerable.Range(0, 88).Where(i => keys[i] != 0));
                    Assert.Equal(new object[] { true }, c.Out(1));

                    // A key let go shows its peak once; keys held, by hand or by the pedal, fade out after 3000 ms and stay out
                    // (read at 4500 ms of the clock), however little the process has run meanwhile.
                    System.Threading.Thread.Sleep((int)Math.Max(0, t1 + 4500 - Host.ClockMilliseconds()));
                    Assert.Equal(new int[88], c.RunScheduled().Out<int>(0).ToArray());

                    // The true wired at placement is dropped first, so the input holds only the
                    // false.
                    c.Params.Input[0].RemoveAllSources();
                    c.Wire(0, false).Solve();
                    Assert.Equal("MIDI stopped", c.Message);
                    Assert.Empty(c.Out(0));
                }
                finally { c.RemoveFromDocument(); }
            });

            // Letting the pedal up releases the keys it held.
            Host.WithMidiDevice("B0 40 7F\n90 30 40\n80 30 00\nB0 40 00\n", () =>
            {
                var c = Host.Place("Connect MIDI").Wire(0, true).Solve();
                try
                {
                    // Key 27 (0x30, velocity 64) is held by the pedal at 50 on the first read. The
                    // pedal going up in the same batch releases it on the next read.
                    Assert.Equal(50, c.RunScheduled().Out<int>(0)[27]);
                    Assert.Equal(new object[] { false }, c.Out(1));
                    Assert.Equal(0, c.RunScheduled().Out<int>(0)[27]);
                }
                finally { c.RemoveFromDocument(); }
            });

            // Other controllers (here the modulation wheel, all the way up) leave the pedal as it is.
            Host.WithMidiDevice("B0 01 7F\n90 30 40\n80 30 00\n", () =>
            {
                var c = Host.Place("Connect MIDI").Wire(0, true).Solve();
                try
                {
                    // With no pedal, the released key still shows its peak once, then drops to 0.
                    Assert.Equal(50, c.RunScheduled().Out<int>(0)[27]);
                    Assert.Equal(new object[] { false }, c.Out(1));
                    Assert.Equal(0, c.RunScheduled().Out<int>(0)[27]);
                }
                finally { c.RemoveFromDocument(); }
            });
        }

        [Fact]
        public void ConnectMidiWarnsWithoutADeviceAndFailsOnABusyOne()
        {
            Host.WithMidiDevice(null, () =>
            {
                var c = Host.Place("Connect MIDI").Wire(0, true).Solve();
                Assert.Equal("No MIDI input device found", c.Message);
                Assert.Equal(new[] { "No MIDI input device found" }, c.Messages(GH_RuntimeMessageLevel.Warning));
                // A solution stays scheduled even with no device.
                Assert.True(c.OnPingDocument().SolutionScheduled);
                Assert.Empty(c.Out(0));
            });

            Host.WithMidiDevice("90 3C 64\n", () =>
            {
                var first = Host.Place("Connect MIDI").Wire(0, true).Solve();
                // A component wired false never opens the device, so it does not block the third
                // one.
                var idle = Host.Place("Connect MIDI").Wire(0, false).Solve();
                var second = Host.Place("Connect MIDI").Wire(0, true).Solve();
                try
                {
                    Assert.Equal("MIDI ready", idle.Message);
                    Assert.Equal("The MIDI device could not be opened", second.Message);
                    Assert.Equal(new[] { "The MIDI device could not be opened" }, second.Messages(GH_RuntimeMessageLevel.Error));

                    // Once the first is taken out of its document, the device is free again.
                    first.RemoveFromDocument();
                    Assert.Equal("Reading MIDI", second.Solve().Message);
                }
                finally { first.RemoveFromDocument(); second.RemoveFromDocument(); }
            });
        }
    }
}
