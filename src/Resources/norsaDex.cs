// Shared tools of the TalvaRel.norsaDex helpers (their members are added where callers need them).
namespace TalvaRel.norsaDex
{
    internal static partial class Tools
    {
    }
}
