/*
 * Tracks state for 88 keys from incoming messages and turns it into fading output values. 쵠 opens,
 * starts and stops a handle through calls to 촔, and its 촤 callback updates ju, held, active,
 * pressTimes and peakVelocities. 쵫 must be called repeatedly to compute jv from that state. 촪
 * keeps a persisted flag and a string table read once from bytes given by 쵣.촤.GetObject.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using a;

namespace 촤
{
    class 쵠
    {
        readonly 촔.o callback; nint handle; uint startTime;
        /// <summary>
        /// jt is the latch set by the status-176 branch; ju holds each key's velocity at press, and
        /// jv the faded value from 쵫.
        /// </summary>
        public bool jt; public int[] ju;
        public int[] jv; readonly uint[] pressTimes; readonly int[] peakVelocities;
        readonly bool[] held; readonly bool[] active; nint lastHandle = IntPtr.Zero;
        EventHandler<춂> updated;
        public 쵠()
        {
            callback = new 촔.o(촤); handle = IntPtr.Zero; ju = new int[88]; jv = new int[88];
            held = new bool[88]; pressTimes = new uint[88]; active = new bool[88]; peakVelocities = new int[88];
        }
        public static int 촤() => 촔.촤();
        public bool 촠()
        {
            var flag = 촔.촤(handle) == 0;
            handle = IntPtr.Zero;
            return flag;
        }
        public bool 촤(int device = 0) => 촔.촤(out handle, device, callback, IntPtr.Zero, 196608) == 0;
        /// <summary>
        /// Millisecond tick as uint; presses and fading use this same clock, and unsigned
        /// subtraction keeps elapsed time right across a wrap.
        /// </summary>
        public uint 춌() =>
            (uint)Environment.TickCount;
        public bool 쵱()
        {
            startTime = 춌();
            return 촔.촠(handle) == 0;
        }
        public bool 쵻() => 촔.춌(handle) == 0;

        public void 쵫()
        {
            for (int i = 0; i < 88; i++)
            {
                if (active[i])
                {
                    if (ju[i] == 0)
                    {
                        // A released key with a pending peak shows that peak for one call before
                        // dropping to zero, so a press and release between two calls still appears
                        // once.
                        if (peakVelocities[i] > 0) { jv[i] = peakVelocities[i]; peakVelocities[i] = 0; }
                        else { jv[i] = 0; active[i] = false; }
                    }
                    else
                    {
                        peakVelocities[i] = 0;
                        var now = 춌(); uint pressed = pressTimes[i];
                        // Held or latched keys fade over 3000 ms by the fourth power: after 1500
                        // ms num is 0.5, so velocity 100 gives jv 6 (100 × 0.0625, truncated).
                        var num = 1.0 - (now - pressed) / 3000.0;
                        if (num <= 0.0) { jv[i] = 0; active[i] = false; }
                        else { jv[i] = (int)(ju[i] * (num * num * num * num)); }
                    }
                }
            }
        }

        private void NoteOn(uint note, int velocity, uint timestamp)
        {
            active[note] = true; held[note] = true;
            ju[note] = velocity; peakVelocities[note] = Math.Max(peakVelocities[note], velocity);
            pressTimes[note] = 춌();
        }

        private void NoteOff(uint note)
        {
            // While jt is set, a release only clears held and ju keeps fading; otherwise ju drops
            // to zero and 쵫 finishes the key.
            held[note] = false; if (!jt) { active[note] = true; ju[note] = 0; }
        }
        private void ReleaseUnheld()
        {
            // Every key no longer held but still carrying a velocity is zeroed and left active, so
            // 쵫 clears it.
            for (int i = 0; i < 88; i++)
                if (!held[i] && ju[i] != 0) { active[i] = true; ju[i] = 0; }
        }

        public void 촤(nint h, uint message, nint instance, uint param1, uint param2)
        {
            lastHandle = h;
            if (message == 963u)
            {
                var raw = param1;
                // The low byte of the masked value is the status and the next byte the key number;
                // velocity comes from the unmasked raw value.
                param1 &= 65535u;
                uint status = 0;
                status = param1 & 255u;
                if (status == 144u)
                {
                    // Key numbers below 21 wrap to large unsigned values, so the < 88 test rejects
                    // them along with those above 108.
                    var note = 0u; note = param1 >> 8 & 255u; note -= 21u;
                    var velocity = (int)((raw - 74896.0) / 82575.36);
                    if (note < 88u) NoteOn(note, velocity, param2);
                    return;
                }
                if (status == 128u)
                {
                    var note = 0u;
                    note = param1 >> 8 & 255u;
                    note -= 21u;
                    if (note < 88u) NoteOff(note);
                    return;
                }
                if (status == 176u && (param1 >> 8 & 255u) == 64u)
                {
                    // The latch follows whether raw exceeds 4169816; switching it off releases
                    // keys no longer held.
                    var flag = raw > 4169816u;
                    if (jt != flag)
                    {
                        jt = flag; if (!jt) ReleaseUnheld();
                    }
                }
            }
        }

        private void RaiseUpdated() => OnUpdated(new 춂(ju, pressTimes));

        /// <summary>
        /// Lock-free add: Combine builds a new delegate list, and CompareExchange retries if
        /// updated changed in the meantime.
        /// </summary>
        public void 촤(EventHandler<춂> value)
        {
            var handler = updated;
            EventHandler<춂> handler2;
            do
            {
                handler2 = handler;
                var handler3 = (EventHandler<춂>)Delegate.Combine(handler2, value);
                handler = Interlocked.CompareExchange(ref updated, handler3, handler2);
            }
            while (handler != handler2);
        }

        public void 촠(EventHandler<춂> value)
        {
            var handler = updated;
            EventHandler<춂> handler2;
            do
            {
                handler2 = handler;
                var handler3 = (EventHandler<춂>)Delegate.Remove(handler2, value);
                handler = Interlocked.CompareExchange(ref updated, handler3, handler2);
            }
            while (handler != handler2);
        }

        protected virtual void OnUpdated(춂 auds)
        {
            // The local copy stops a concurrent removal from nulling the field between the check
            // and the call.
            var handler = this.updated;
            if (handler == null) return;
            handler(this, auds);
        }
    }
    /// <summary>
    /// Keeps references to the live arrays, so handlers see later changes rather than a snapshot.
    /// </summary>
    class 춂 : EventArgs
    {
        readonly int[] velocities;
        readonly uint[] timestamps;

        public int[] 촤() => velocities;

        public uint[] 촠() => timestamps;

        public 춂(int[] vel, uint[] timestamp)
        {
            velocities = vel;
            timestamps = timestamp;
        }
    }
    static class 촪
    {
        public static bool 촤() => enabled;

        public static void 촤(bool value)
        {
            Rhino.PersistentSettings.RhinoAppSettings.SetBool(ar.촠쵟(), value);
            enabled = value;
        }

        public static string 촤(string c)
        {
            if (translations.ContainsKey(c)) { return translations[c]; }
            return c;
        }

        private static System.Collections.Generic.Dictionary<string, string> LoadTranslations()
        {
            System.Collections.Generic.Dictionary<string, string> test = new();
            using MemoryStream memoryStream = new(쵣.촤.GetObject(ar.촠춍()) as byte[]);
            using StreamReader streamReader = new(memoryStream, Encoding.UTF8);
            while (!streamReader.EndOfStream)
            {
                var line = streamReader.ReadLine();
                if (null != line)
                {
                    // The first field maps to the second; extra fields are ignored, lines without
                    // a comma are skipped, and a repeated key keeps its last value.
                    var strArray = line.Split(',');
                    if (strArray.Length > 1) test[strArray[0]] = strArray[1];
                }
            }

            return test;
        }

        /// <summary>
        /// Read once at type initialisation, defaulting to true; the setter writes both the setting
        /// and this field.
        /// </summary>
        static bool enabled = Rhino.PersistentSettings.RhinoAppSettings.GetBool(ar.촠쵟(), true);
        private static readonly System.Collections.Generic.Dictionary<string, string> translations = LoadTranslations();
    }
}
