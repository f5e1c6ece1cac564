// Strings, icons and helpers of the TalvaRel Dispatch By Proportion component (Globale, Fonction, Ressources).
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace TalvaRel
{
    internal static partial class Globale
    {
        internal static string DispatchByProportion_Name => "Dispatch By Proportion";
        internal static string DispatchByProportion_Nickname => "DispProp";
        internal static string DispatchByProportion_Description => "Sends each item at random into one of several branches, with chances in the proportions of the rule.";
        internal static string DispatchByProportion_GUID => "17e600a2-393a-4658-9ce8-de16579bc316";
        internal static string DispatchByProportion_Error_01 => "The rule holds no number: write proportions separated by ':' (e.g. 1:2:1).";
        internal static string DispatchByProportion_Error_02 => "A rule of one number must be a whole number of equal parts.";
        internal static string DB_name => "Data";
        internal static string DB_description => "The items to dispatch";
        internal static string DataOut_description => "The items, one branch for each part of the rule";
        internal static string Rule_name => "Rule";
        internal static string Rule_nickname => "R";
        internal static string Rule_description => "Proportions separated by ':' (e.g. 1:2:1), or a whole number of equal parts";
        internal static string Seed_name => "Seed";
        internal static string PlaceHolder => "1:2:1";
    }

    internal static partial class Fonction
    {
        internal static string Sous_Titre_Listes_et_Dossiers => "Sets";

        internal static partial class Ressources
        {
            /// <summary>The rule used when none is given: two equal parts.</summary>
            internal static string PlaceHolder() => "1:1";
        }

        internal static partial class ListUtilities
        {
            /// <summary>
            /// The running sums of the values, from 0 up to the total, divided by the total: the bounds of
            /// the parts on [0, 1].
            /// </summary>
            internal static List<double> Accumulate(List<double> values)
            {
                double total = 0;
                foreach (double v in values) total += v;
                List<double> sums = new List<double> { 0 };
                double run = 0;
                foreach (double v in values)
                {
                    run += v;
                    sums.Add(run / total);
                }
                return sums;
            }
        }

        internal static partial class CreateGHObjects
        {
            /// <summary>
            /// Puts a panel of the given size and text on the canvas beside an input that has no source yet and
            /// wires it into that input. False when the input already has a source.
            /// </summary>
            internal static bool CreateFramedPanel(GH_Document document, IGH_Param param, string text, float xOffset, float yOffset,
                float width, float height, out float x, out float y, out GH_Panel panel)
            {
                x = 0f;
                y = 0f;
                panel = null;
                if (param.Kind != GH_ParamKind.input || param.SourceCount > 0) return false;
                panel = new GH_Panel();
                panel.CreateAttributes();
                panel.UserText = text;
                panel.Attributes.Bounds = new RectangleF(0f, 0f, width, height);
                x = param.Attributes.Pivot.X + xOffset - width;
                y = param.Attributes.Pivot.Y + yOffset;
                panel.Attributes.Pivot = new PointF(x, y - height * 0.5f);
                panel.Attributes.ExpireLayout();
                document.AddObject(panel, false, int.MaxValue);
                param.AddSource(panel);
                return true;
            }
        }
    }

    internal static partial class Ressources
    {
        internal static Bitmap listeProportions => RenreTor.IconPlaceholder.Blank();
    }
}
