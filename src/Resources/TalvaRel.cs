// String tables and icons of the TalvaRel components.
using System.Drawing;

namespace TalvaRel
{
    internal static partial class Globale
    {
        internal static string Premium_description => "A newer version of the plug-in is available.";
        internal static string Val_name => "Value";
        internal static string Val_nickname => "V";
        internal static string Result_name => "Result";
        internal static string Result_nickname => "R";
        internal static string Result_desc => "The value and its negative";

        internal static string NegPosi_Name => "Negative Positive";
        internal static string NegPosi_Nickname => "NegPosi";
        internal static string NegPosi_Description => "Gives the number and its negative.";
        internal static string NegPosi_GUID => "eef3350a-b84a-4757-81e0-8ba4106d37fd";
    }

    internal static partial class Fonction
    {
        internal static string Titre => "RenreTor";
        internal static string SousTitre_Utilitaire => "Utility";

        /// <summary>
        /// The check for a newer plug-in release. No release feed is reachable from this plug-in, so the
        /// check never finds an update.
        /// </summary>
        internal static partial class info_plugins
        {
            internal static bool MisAJourDisponible { get; private set; }
            internal static void testVersion() => MisAJourDisponible = false;
        }
    }

    internal static partial class Ressources
    {
        internal static Bitmap NegPosi => RenreTor.IconPlaceholder.Blank();
    }
}

namespace TalvaRel.Properties
{
    internal static partial class Resources
    {
        internal static Bitmap SubListOneIcon_24x24 => RenreTor.IconPlaceholder.Blank();
    }
}
