// The product key check of the TalvaRel components.
namespace TalvaRel
{
    /// <summary>
    /// The product key check. No product key can be had for this build, so the check finds none; the
    /// build is a release, not a test build.
    /// </summary>
    internal static partial class ProductID
    {
        internal static bool testmode => false;
        internal static void CheckProductIdentifier() { }
    }
}
