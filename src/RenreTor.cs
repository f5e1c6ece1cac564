using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace RenreTor.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal partial class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RenreTor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Icon001 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name001(), resourceCulture);
        internal static Bitmap Icon002 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name002(), resourceCulture);
        internal static Bitmap Icon003 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name003(), resourceCulture);
        internal static Bitmap Icon004 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name004(), resourceCulture);
        internal static Bitmap Icon005 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name005(), resourceCulture);
        internal static Bitmap Icon006 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name006(), resourceCulture);
        internal static Bitmap Icon007 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name007(), resourceCulture);
        internal static Bitmap Icon008 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name008(), resourceCulture);
        internal static Bitmap Icon009 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name009(), resourceCulture);
        internal static Bitmap Icon010 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name010(), resourceCulture);
        internal static Bitmap Icon011 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name011(), resourceCulture);
        internal static Bitmap Icon012 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name012(), resourceCulture);
        internal static Bitmap Icon013 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name013(), resourceCulture);
        internal static Bitmap Icon014 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name014(), resourceCulture);
        internal static Bitmap Icon015 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name015(), resourceCulture);
        internal static Bitmap Icon016 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name016(), resourceCulture);
        internal static Bitmap Icon017 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name017(), resourceCulture);
        internal static Bitmap Icon018 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name018(), resourceCulture);
        internal static Bitmap Icon019 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name019(), resourceCulture);
        internal static Bitmap Icon020 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name020(), resourceCulture);
        internal static Bitmap Icon021 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name021(), resourceCulture);
        internal static Bitmap Icon022 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name022(), resourceCulture);
        internal static Bitmap Icon023 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name023(), resourceCulture);
        internal static Bitmap Icon024 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name024(), resourceCulture);
        internal static Bitmap Icon025 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name025(), resourceCulture);
        internal static Bitmap Icon026 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name026(), resourceCulture);
        internal static Bitmap Icon027 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name027(), resourceCulture);
        internal static Bitmap Icon028 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name028(), resourceCulture);
        internal static Bitmap Icon029 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name029(), resourceCulture);
        internal static Bitmap Icon030 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name030(), resourceCulture);
        internal static Bitmap Icon031 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name031(), resourceCulture);
        internal static Bitmap Icon032 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name032(), resourceCulture);
        internal static Bitmap Icon033 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name033(), resourceCulture);
        internal static Bitmap Icon034 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name034(), resourceCulture);
        internal static Bitmap Icon035 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name035(), resourceCulture);
        internal static Bitmap Icon036 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name036(), resourceCulture);
        internal static Bitmap Icon037 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name037(), resourceCulture);
        internal static Bitmap Icon038 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name038(), resourceCulture);
        internal static Bitmap Icon039 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name039(), resourceCulture);
        internal static Bitmap Icon040 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name040(), resourceCulture);
        internal static Bitmap Icon041 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name041(), resourceCulture);
        internal static Bitmap Icon042 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name042(), resourceCulture);
        internal static Bitmap Icon043 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name043(), resourceCulture);
        internal static Bitmap Icon044 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name044(), resourceCulture);
        internal static Bitmap Icon045 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name045(), resourceCulture);
        internal static Bitmap Icon046 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name046(), resourceCulture);
        internal static Bitmap Icon047 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name047(), resourceCulture);
        internal static Bitmap Icon048 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name048(), resourceCulture);
        internal static Bitmap Icon049 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name049(), resourceCulture);
        internal static Bitmap Icon050 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name050(), resourceCulture);
        internal static Bitmap Icon051 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name051(), resourceCulture);
        internal static Bitmap Icon052 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name052(), resourceCulture);
        internal static Bitmap Icon053 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name053(), resourceCulture);
        internal static Bitmap Icon054 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name054(), resourceCulture);
        internal static Bitmap Icon055 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name055(), resourceCulture);
        internal static Bitmap Icon056 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name056(), resourceCulture);
        internal static Bitmap Icon057 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name057(), resourceCulture);
        internal static Bitmap Icon058 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name058(), resourceCulture);
        internal static Bitmap Icon059 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name059(), resourceCulture);
        internal static Bitmap Icon060 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name060(), resourceCulture);
        internal static Bitmap Icon061 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name061(), resourceCulture);
        internal static Bitmap Icon062 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name062(), resourceCulture);
        internal static Bitmap Icon063 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name063(), resourceCulture);
        internal static Bitmap Icon064 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name064(), resourceCulture);
        internal static Bitmap Icon065 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name065(), resourceCulture);
        internal static Bitmap Icon066 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name066(), resourceCulture);
        internal static Bitmap Icon067 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name067(), resourceCulture);
        internal static Bitmap Icon068 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name068(), resourceCulture);
        internal static Bitmap Icon069 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name069(), resourceCulture);
        internal static Bitmap Icon070 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name070(), resourceCulture);
        internal static Bitmap Icon071 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name071(), resourceCulture);
        internal static Bitmap Icon072 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name072(), resourceCulture);
        internal static Bitmap Icon073 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name073(), resourceCulture);
        internal static Bitmap Icon074 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name074(), resourceCulture);
        internal static Bitmap Icon075 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name075(), resourceCulture);
        internal static Bitmap Icon076 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name076(), resourceCulture);
        internal static Bitmap Icon077 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name077(), resourceCulture);
        internal static Bitmap Icon078 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name078(), resourceCulture);
        internal static Bitmap Icon079 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name079(), resourceCulture);
        internal static Bitmap Icon080 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name080(), resourceCulture);
        internal static Bitmap Icon081 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name081(), resourceCulture);
        internal static Bitmap Icon082 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name082(), resourceCulture);
        internal static Bitmap Icon083 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name083(), resourceCulture);
        internal static Bitmap Icon084 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name084(), resourceCulture);
        internal static Bitmap Icon085 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name085(), resourceCulture);
        internal static Bitmap Icon086 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name086(), resourceCulture);
        internal static Bitmap Icon087 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name087(), resourceCulture);
        internal static Bitmap Icon088 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name088(), resourceCulture);
        internal static Bitmap Icon089 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name089(), resourceCulture);
        internal static Bitmap Icon090 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name090(), resourceCulture);
        internal static Bitmap Icon091 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name091(), resourceCulture);
        internal static Bitmap Icon092 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name092(), resourceCulture);
        internal static Bitmap Icon093 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name093(), resourceCulture);
        internal static Bitmap Icon094 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name094(), resourceCulture);
        internal static Bitmap Icon095 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name095(), resourceCulture);
        internal static Bitmap Icon096 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name096(), resourceCulture);
        internal static Bitmap Icon097 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name097(), resourceCulture);
        internal static Bitmap Icon098 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name098(), resourceCulture);
        internal static Bitmap Icon099 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name099(), resourceCulture);
        internal static Bitmap Icon100 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name100(), resourceCulture);
        internal static Bitmap Icon101 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name101(), resourceCulture);
        internal static Bitmap Icon102 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name102(), resourceCulture);
        internal static Bitmap Icon103 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name103(), resourceCulture);
        internal static Bitmap Icon104 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name104(), resourceCulture);
        internal static Bitmap Icon105 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name105(), resourceCulture);
        internal static Bitmap Icon106 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name106(), resourceCulture);
        internal static Bitmap Icon107 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name107(), resourceCulture);
        internal static Bitmap Icon108 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name108(), resourceCulture);
        internal static Bitmap Icon109 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name109(), resourceCulture);
        internal static Bitmap Icon110 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name110(), resourceCulture);
        internal static Bitmap Icon111 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name111(), resourceCulture);
        internal static Bitmap Icon112 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name112(), resourceCulture);
        internal static Bitmap Icon113 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name113(), resourceCulture);
        internal static Bitmap Icon114 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name114(), resourceCulture);
        internal static Bitmap Icon115 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name115(), resourceCulture);
        internal static Bitmap Icon116 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name116(), resourceCulture);
        internal static Bitmap Icon117 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name117(), resourceCulture);
        internal static Bitmap Icon118 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name118(), resourceCulture);
        internal static Bitmap Icon119 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name119(), resourceCulture);
        internal static Bitmap Icon120 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name120(), resourceCulture);
        internal static Bitmap Icon121 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name121(), resourceCulture);
        internal static Bitmap Icon122 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name122(), resourceCulture);
        internal static Bitmap Icon123 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name123(), resourceCulture);
        internal static Bitmap Icon124 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name124(), resourceCulture);
        internal static Bitmap Icon125 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name125(), resourceCulture);
        internal static Bitmap Icon126 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name126(), resourceCulture);
        internal static Bitmap Icon127 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name127(), resourceCulture);
        internal static Bitmap Icon128 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name128(), resourceCulture);
        internal static Bitmap Icon129 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name129(), resourceCulture);
        internal static Bitmap Icon130 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name130(), resourceCulture);
        internal static Bitmap Icon131 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name131(), resourceCulture);
        internal static Bitmap Icon132 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name132(), resourceCulture);
        internal static Bitmap Icon133 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name133(), resourceCulture);
        internal static Bitmap Icon134 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name134(), resourceCulture);
        internal static Bitmap Icon135 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name135(), resourceCulture);
        internal static Bitmap Icon136 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name136(), resourceCulture);
        internal static Bitmap Icon137 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name137(), resourceCulture);
        internal static Bitmap Icon138 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name138(), resourceCulture);
        internal static Bitmap Icon139 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name139(), resourceCulture);
        internal static Bitmap Icon140 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name140(), resourceCulture);
        internal static byte[] Data141 => (byte[])ResourceManager.GetObject(ResourceNames.Name141(), resourceCulture);
        internal static Bitmap Icon142 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name142(), resourceCulture);
        internal static Bitmap Icon143 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name143(), resourceCulture);
        internal static Bitmap Icon144 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name144(), resourceCulture);
        internal static Bitmap Icon145 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name145(), resourceCulture);
        internal static Bitmap Icon146 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name146(), resourceCulture);
        internal static Bitmap Icon147 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name147(), resourceCulture);
        internal static Bitmap Icon148 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name148(), resourceCulture);
        internal static Bitmap Icon149 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name149(), resourceCulture);
        internal static Bitmap Icon150 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name150(), resourceCulture);
        internal static Bitmap Icon151 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name151(), resourceCulture);
        internal static Bitmap Icon152 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name152(), resourceCulture);
        internal static Bitmap Icon153 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name153(), resourceCulture);
        internal static Bitmap Icon154 => (Bitmap)ResourceManager.GetObject(ResourceNames.Name154(), resourceCulture);
    }
}
