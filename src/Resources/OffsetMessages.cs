// Messages of the TalvaRel offset helpers.
namespace TalvaRel.Lang
{
    internal static partial class Reminder
    {
        /// <summary>
        /// These texts have no format placeholders, so they are shown as they are.
        /// </summary>
        internal static string ok => "OK";
        internal static string intersection => "The offset crosses itself; only its first piece is kept.";
        internal static string failed => "Offset failed";
    }
}
