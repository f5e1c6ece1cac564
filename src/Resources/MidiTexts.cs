// String table and icon of the MIDI input component.
using System.Drawing;

namespace TalvaRel
{
    internal static partial class TenThongDiep
    {
        internal static string VersionsnummerBemerkung2 => "Connect MIDI";
        internal static string VersionsnummerBemerkung2Nick => "MIDI";
        internal static string Versionsnummer3 => "Reads the first MIDI input device: the strength of each of the 88 piano keys, fading while a key is held, and the sustain pedal.";
        internal static string Versionsnummer4 => "a371d9e0-2c74-4a24-beb3-8900a7decd98";
        internal static string Aktiv => "Active";
        internal static string AktivBemerkung => "True opens the MIDI device and reads it; false closes it";
        internal static string RefreshRateInMs => "Refresh Rate";
        internal static string RefreshRateInMsNick => "ms";
        internal static string RefreshRateInMsBemerkung => "Milliseconds between two readings of the device";
        internal static string MidiEingang => "MIDI Input";
        internal static string MidiEingangNick => "Keys";
        internal static string MidiEingangBemerkung => "Strength of each of the 88 keys, A0 first: 0 when up, fading over three seconds while held";
        internal static string MidiAktiv => "Pedal Active";
        internal static string MidiAktivNick => "Pedal";
        internal static string MidiAktivBemerkung => "True while the sustain pedal is down (a control change of value 64 or more)";
        internal static string MidiInputStarting => "MIDI ready";
        internal static string MidiInputActive => "Reading MIDI";
        internal static string MidiInputFailed => "The MIDI device could not be opened";
        internal static string MidiInputInactive => "MIDI stopped";
        internal static string MidiInputUnavailable => "No MIDI input device found";
    }

    internal static partial class ICVecow
    {
        internal static Bitmap IconMidi() => RenreTor.IconPlaceholder.Blank();
    }
}
