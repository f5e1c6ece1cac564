// String table of the click-to-random component.
namespace RenreTor
{
    internal static partial class BOZH
    {
        internal static string CATEGORY => "RenreTor";
        internal static string SUBCATEGORY_UTIL => "Utility";

        internal static string NAME_ClickRandom => "Click To Random";
        internal static string NAME_ClickRandom_AL => "ClickRnd";
        internal static string DES_ClickRandom => "Each click of the button gives the next count, a random number and a random text.";
        internal static string COMPONENTID_ClickRandom => "fcb88ddd-28d7-4264-a5db-879fdec16475";
        internal static string Click => "Click";
        internal static string DES_MultiInputList => "Any data; a change of it also gives new values";
        internal static string CurrentCount => "Count";
        internal static string DES_CurrentCount => "How many times the component has given values";
        internal static string RandomNumber => "Number";
        internal static string DES_RandomNumber => "A random number between 0 and 1";
        internal static string RandomText => "Text";
        internal static string DES_RandomText => "A random text of eight characters";
        internal static string RESETCOUNT => "Reset the count ({0})";
    }
}
