using System.Runtime.InteropServices;
using System.Text;

namespace RenreTor
{
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    internal static byte[] Bytes;

    internal static string[] Cache;
    public static string String0()
    {
        return Cache[0] ?? Decode(0, 0, 10);
    }
    public static string String1()
    {
        return Cache[1] ?? Decode(1, 10, 74);
    }
    public static string String2()
    {
        return Cache[2] ?? Decode(2, 84, 36);
    }
    public static string String3()
    {
        return Cache[3] ?? Decode(3, 120, 6);
    }
    public static string String4()
    {
        return Cache[4] ?? Decode(4, 126, 18);
    }
    public static string String5()
    {
        return Cache[5] ?? Decode(5, 144, 38);
    }
    public static string String6()
    {
        return Cache[6] ?? Decode(6, 182, 25);
    }
    public static string String7()
    {
        return Cache[7] ?? Decode(7, 207, 13);
    }
    public static string String8()
    {
        return Cache[8] ?? Decode(8, 220, 0);
    }
    public static string String9()
    {
        return Cache[9] ?? Decode(9, 220, 18);
    }
    public static string String10()
    {
        return Cache[10] ?? Decode(10, 238, 76);
    }
    public static string String11()
    {
        return Cache[11] ?? Decode(11, 314, 22);
    }
    public static string String12()
    {
        return Cache[12] ?? Decode(12, 336, 71);
    }
    public static string String13()
    {
        return Cache[13] ?? Decode(13, 407, 58);
    }
    public static string String14()
    {
        return Cache[14] ?? Decode(14, 465, 5);
    }
    public static string String15()
    {
        return Cache[15] ?? Decode(15, 470, 28);
    }
    public static string String16()
    {
        return Cache[16] ?? Decode(16, 498, 34);
    }
    public static string String17()
    {
        return Cache[17] ?? Decode(17, 532, 23);
    }
    public static string String18()
    {
        return Cache[18] ?? Decode(18, 555, 34);
    }
    public static string String19()
    {
        return Cache[19] ?? Decode(19, 589, 16);
    }
    public static string String20()
    {
        return Cache[20] ?? Decode(20, 605, 16);
    }
    public static string String21()
    {
        return Cache[21] ?? Decode(21, 621, 52);
    }
    public static string String22()
    {
        return Cache[22] ?? Decode(22, 673, 26);
    }
    public static string String23()
    {
        return Cache[23] ?? Decode(23, 699, 10);
    }
    public static string String24()
    {
        return Cache[24] ?? Decode(24, 709, 29);
    }
    public static string String25()
    {
        return Cache[25] ?? Decode(25, 738, 15);
    }
    public static string String26()
    {
        return Cache[26] ?? Decode(26, 753, 17);
    }
    public static string String27()
    {
        return Cache[27] ?? Decode(27, 770, 9);
    }
    public static string String28()
    {
        return Cache[28] ?? Decode(28, 779, 8);
    }
    public static string String29()
    {
        return Cache[29] ?? Decode(29, 787, 7);
    }
    public static string String30()
    {
        return Cache[30] ?? Decode(30, 794, 10);
    }
    public static string String31()
    {
        return Cache[31] ?? Decode(31, 804, 19);
    }
    public static string String32()
    {
        return Cache[32] ?? Decode(32, 823, 24);
    }
    public static string String33()
    {
        return Cache[33] ?? Decode(33, 847, 27);
    }
    public static string String34()
    {
        return Cache[34] ?? Decode(34, 874, 29);
    }
    public static string String35()
    {
        return Cache[35] ?? Decode(35, 903, 35);
    }
    public static string String36()
    {
        return Cache[36] ?? Decode(36, 938, 44);
    }
    public static string String37()
    {
        return Cache[37] ?? Decode(37, 982, 15);
    }
    public static string String38()
    {
        return Cache[38] ?? Decode(38, 997, 12);
    }
    public static string String39()
    {
        return Cache[39] ?? Decode(39, 1009, 11);
    }
    public static string String40()
    {
        return Cache[40] ?? Decode(40, 1020, 41);
    }
    public static string String41()
    {
        return Cache[41] ?? Decode(41, 1061, 6);
    }
    public static string String42()
    {
        return Cache[42] ?? Decode(42, 1067, 19);
    }
    public static string String43()
    {
        return Cache[43] ?? Decode(43, 1086, 18);
    }
    public static string String44()
    {
        return Cache[44] ?? Decode(44, 1104, 9);
    }
    public static string String45()
    {
        return Cache[45] ?? Decode(45, 1113, 15);
    }
    public static string String46()
    {
        return Cache[46] ?? Decode(46, 1128, 9);
    }
    public static string String47()
    {
        return Cache[47] ?? Decode(47, 1137, 4);
    }
    public static string String48()
    {
        return Cache[48] ?? Decode(48, 1141, 11);
    }
    public static string String49()
    {
        return Cache[49] ?? Decode(49, 1152, 9);
    }
    public static string String50()
    {
        return Cache[50] ?? Decode(50, 1161, 8);
    }
    public static string String51()
    {
        return Cache[51] ?? Decode(51, 1169, 8);
    }
    public static string String52()
    {
        return Cache[52] ?? Decode(52, 1177, 13);
    }
    public static string String53()
    {
        return Cache[53] ?? Decode(53, 1190, 4);
    }
    public static string String54()
    {
        return Cache[54] ?? Decode(54, 1194, 8);
    }
    public static string String55()
    {
        return Cache[55] ?? Decode(55, 1202, 12);
    }
    public static string String56()
    {
        return Cache[56] ?? Decode(56, 1214, 11);
    }
    public static string String57()
    {
        return Cache[57] ?? Decode(57, 1225, 5);
    }
    public static string String58()
    {
        return Cache[58] ?? Decode(58, 1230, 8);
    }
    public static string String59()
    {
        return Cache[59] ?? Decode(59, 1238, 5);
    }
    public static string String60()
    {
        return Cache[60] ?? Decode(60, 1243, 5);
    }
    public static string String61()
    {
        return Cache[61] ?? Decode(61, 1248, 5);
    }
    public static string String62()
    {
        return Cache[62] ?? Decode(62, 1253, 11);
    }
    public static string String63()
    {
        return Cache[63] ?? Decode(63, 1264, 14);
    }
    public static string String64()
    {
        return Cache[64] ?? Decode(64, 1278, 8);
    }
    public static string String65()
    {
        return Cache[65] ?? Decode(65, 1286, 11);
    }
    public static string String66()
    {
        return Cache[66] ?? Decode(66, 1297, 10);
    }
    public static string String67()
    {
        return Cache[67] ?? Decode(67, 1307, 13);
    }
    public static string String68()
    {
        return Cache[68] ?? Decode(68, 1320, 17);
    }
    public static string String69()
    {
        return Cache[69] ?? Decode(69, 1337, 11);
    }
    public static string String70()
    {
        return Cache[70] ?? Decode(70, 1348, 17);
    }
    public static string String71()
    {
        return Cache[71] ?? Decode(71, 1365, 14);
    }
    public static string String72()
    {
        return Cache[72] ?? Decode(72, 1379, 18);
    }
    public static string String73()
    {
        return Cache[73] ?? Decode(73, 1397, 11);
    }
    public static string String74()
    {
        return Cache[74] ?? Decode(74, 1408, 11);
    }
    public static string String75()
    {
        return Cache[75] ?? Decode(75, 1419, 11);
    }
    public static string String76()
    {
        return Cache[76] ?? Decode(76, 1430, 12);
    }
    public static string String77()
    {
        return Cache[77] ?? Decode(77, 1442, 10);
    }
    public static string String78()
    {
        return Cache[78] ?? Decode(78, 1452, 22);
    }
    public static string String79()
    {
        return Cache[79] ?? Decode(79, 1474, 18);
    }
    public static string String80()
    {
        return Cache[80] ?? Decode(80, 1492, 29);
    }
    public static string String81()
    {
        return Cache[81] ?? Decode(81, 1521, 18);
    }
    public static string String82()
    {
        return Cache[82] ?? Decode(82, 1539, 8);
    }
    public static string String83()
    {
        return Cache[83] ?? Decode(83, 1547, 7);
    }
    public static string String84()
    {
        return Cache[84] ?? Decode(84, 1554, 20);
    }
    public static string String85()
    {
        return Cache[85] ?? Decode(85, 1574, 12);
    }
    public static string String86()
    {
        return Cache[86] ?? Decode(86, 1586, 11);
    }
    public static string String87()
    {
        return Cache[87] ?? Decode(87, 1597, 17);
    }
    public static string String88()
    {
        return Cache[88] ?? Decode(88, 1614, 13);
    }
    public static string String89()
    {
        return Cache[89] ?? Decode(89, 1627, 11);
    }
    public static string String90()
    {
        return Cache[90] ?? Decode(90, 1638, 11);
    }
    public static string String91()
    {
        return Cache[91] ?? Decode(91, 1649, 20);
    }
    public static string String92()
    {
        return Cache[92] ?? Decode(92, 1669, 12);
    }
    public static string String93()
    {
        return Cache[93] ?? Decode(93, 1681, 12);
    }
    public static string String94()
    {
        return Cache[94] ?? Decode(94, 1693, 13);
    }
    public static string String95()
    {
        return Cache[95] ?? Decode(95, 1706, 14);
    }
    public static string String96()
    {
        return Cache[96] ?? Decode(96, 1720, 12);
    }
    public static string String97()
    {
        return Cache[97] ?? Decode(97, 1732, 7);
    }
    public static string String98()
    {
        return Cache[98] ?? Decode(98, 1739, 6);
    }
    public static string String99()
    {
        return Cache[99] ?? Decode(99, 1745, 4);
    }
    public static string String100()
    {
        return Cache[100] ?? Decode(100, 1749, 22);
    }
    public static string String101()
    {
        return Cache[101] ?? Decode(101, 1771, 13);
    }
    public static string String102()
    {
        return Cache[102] ?? Decode(102, 1784, 7);
    }
    public static string String103()
    {
        return Cache[103] ?? Decode(103, 1791, 7);
    }
    public static string String104()
    {
        return Cache[104] ?? Decode(104, 1798, 3);
    }
    public static string String105()
    {
        return Cache[105] ?? Decode(105, 1801, 20);
    }
    public static string String106()
    {
        return Cache[106] ?? Decode(106, 1821, 11);
    }
    public static string String107()
    {
        return Cache[107] ?? Decode(107, 1832, 7);
    }
    public static string String108()
    {
        return Cache[108] ?? Decode(108, 1839, 6);
    }
    public static string String109()
    {
        return Cache[109] ?? Decode(109, 1845, 10);
    }
    public static string String110()
    {
        return Cache[110] ?? Decode(110, 1855, 17);
    }
    public static string String111()
    {
        return Cache[111] ?? Decode(111, 1872, 12);
    }
    public static string String112()
    {
        return Cache[112] ?? Decode(112, 1884, 8);
    }
    public static string String113()
    {
        return Cache[113] ?? Decode(113, 1892, 15);
    }
    public static string String114()
    {
        return Cache[114] ?? Decode(114, 1907, 6);
    }
    public static string String115()
    {
        return Cache[115] ?? Decode(115, 1913, 13);
    }
    public static string String116()
    {
        return Cache[116] ?? Decode(116, 1926, 8);
    }
    public static string String117()
    {
        return Cache[117] ?? Decode(117, 1934, 9);
    }
    public static string String118()
    {
        return Cache[118] ?? Decode(118, 1943, 11);
    }
    public static string String119()
    {
        return Cache[119] ?? Decode(119, 1954, 4);
    }
    public static string String120()
    {
        return Cache[120] ?? Decode(120, 1958, 13);
    }
    public static string String121()
    {
        return Cache[121] ?? Decode(121, 1971, 17);
    }
    public static string String122()
    {
        return Cache[122] ?? Decode(122, 1988, 13);
    }
    public static string String123()
    {
        return Cache[123] ?? Decode(123, 2001, 9);
    }
    public static string String124()
    {
        return Cache[124] ?? Decode(124, 2010, 18);
    }
    public static string String125()
    {
        return Cache[125] ?? Decode(125, 2028, 11);
    }
    public static string String126()
    {
        return Cache[126] ?? Decode(126, 2039, 26);
    }
    public static string String127()
    {
        return Cache[127] ?? Decode(127, 2065, 2);
    }
    public static string String128()
    {
        return Cache[128] ?? Decode(128, 2067, 8);
    }
    public static string String129()
    {
        return Cache[129] ?? Decode(129, 2075, 11);
    }
    public static string String130()
    {
        return Cache[130] ?? Decode(130, 2086, 9);
    }
    public static string String131()
    {
        return Cache[131] ?? Decode(131, 2095, 21);
    }
    public static string String132()
    {
        return Cache[132] ?? Decode(132, 2116, 11);
    }
    public static string String133()
    {
        return Cache[133] ?? Decode(133, 2127, 10);
    }
    public static string String134()
    {
        return Cache[134] ?? Decode(134, 2137, 18);
    }
    public static string String135()
    {
        return Cache[135] ?? Decode(135, 2155, 7);
    }
    public static string String136()
    {
        return Cache[136] ?? Decode(136, 2162, 7);
    }
    public static string String137()
    {
        return Cache[137] ?? Decode(137, 2169, 8);
    }
    public static string String138()
    {
        return Cache[138] ?? Decode(138, 2177, 8);
    }
    public static string String139()
    {
        return Cache[139] ?? Decode(139, 2185, 9);
    }
    public static string String140()
    {
        return Cache[140] ?? Decode(140, 2194, 12);
    }
    public static string String141()
    {
        return Cache[141] ?? Decode(141, 2206, 11);
    }
    public static string String142()
    {
        return Cache[142] ?? Decode(142, 2217, 7);
    }
    public static string String143()
    {
        return Cache[143] ?? Decode(143, 2224, 15);
    }
    public static string String144()
    {
        return Cache[144] ?? Decode(144, 2239, 10);
    }
    public static string String145()
    {
        return Cache[145] ?? Decode(145, 2249, 11);
    }
    public static string String146()
    {
        return Cache[146] ?? Decode(146, 2260, 13);
    }
    public static string String147()
    {
        return Cache[147] ?? Decode(147, 2273, 12);
    }
    public static string String148()
    {
        return Cache[148] ?? Decode(148, 2285, 12);
    }
    public static string String149()
    {
        return Cache[149] ?? Decode(149, 2297, 12);
    }
    public static string String150()
    {
        return Cache[150] ?? Decode(150, 2309, 10);
    }
    public static string String151()
    {
        return Cache[151] ?? Decode(151, 2319, 12);
    }
    public static string String152()
    {
        return Cache[152] ?? Decode(152, 2331, 16);
    }
    public static string String153()
    {
        return Cache[153] ?? Decode(153, 2347, 9);
    }
    public static string String154()
    {
        return Cache[154] ?? Decode(154, 2356, 13);
    }
    public static string String155()
    {
        return Cache[155] ?? Decode(155, 2369, 8);
    }
    public static string String156()
    {
        return Cache[156] ?? Decode(156, 2377, 9);
    }
    public static string String157()
    {
        return Cache[157] ?? Decode(157, 2386, 16);
    }
    public static string String158()
    {
        return Cache[158] ?? Decode(158, 2402, 23);
    }
    public static string String159()
    {
        return Cache[159] ?? Decode(159, 2425, 12);
    }
    public static string String160()
    {
        return Cache[160] ?? Decode(160, 2437, 10);
    }
    public static string String161()
    {
        return Cache[161] ?? Decode(161, 2447, 11);
    }
    public static string String162()
    {
        return Cache[162] ?? Decode(162, 2458, 9);
    }
    public static string String163()
    {
        return Cache[163] ?? Decode(163, 2467, 8);
    }
    public static string String164()
    {
        return Cache[164] ?? Decode(164, 2475, 14);
    }
    public static string String165()
    {
        return Cache[165] ?? Decode(165, 2489, 10);
    }
    public static string String166()
    {
        return Cache[166] ?? Decode(166, 2499, 13);
    }
    public static string String167()
    {
        return Cache[167] ?? Decode(167, 2512, 6);
    }
    public static string String168()
    {
        return Cache[168] ?? Decode(168, 2518, 17);
    }
    public static string String169()
    {
        return Cache[169] ?? Decode(169, 2535, 6);
    }
    public static string String170()
    {
        return Cache[170] ?? Decode(170, 2541, 9);
    }
    public static string String171()
    {
        return Cache[171] ?? Decode(171, 2550, 6);
    }
    public static string String172()
    {
        return Cache[172] ?? Decode(172, 2556, 14);
    }
    public static string String173()
    {
        return Cache[173] ?? Decode(173, 2570, 13);
    }
    public static string String174()
    {
        return Cache[174] ?? Decode(174, 2583, 17);
    }
    public static string String175()
    {
        return Cache[175] ?? Decode(175, 2600, 17);
    }
    public static string String176()
    {
        return Cache[176] ?? Decode(176, 2617, 13);
    }
    public static string String177()
    {
        return Cache[177] ?? Decode(177, 2630, 10);
    }
    public static string String178()
    {
        return Cache[178] ?? Decode(178, 2640, 16);
    }
    public static string String179()
    {
        return Cache[179] ?? Decode(179, 2656, 16);
    }
    public static string String180()
    {
        return Cache[180] ?? Decode(180, 2672, 14);
    }
    public static string String181()
    {
        return Cache[181] ?? Decode(181, 2686, 11);
    }
    public static string String182()
    {
        return Cache[182] ?? Decode(182, 2697, 13);
    }
    public static string String183()
    {
        return Cache[183] ?? Decode(183, 2710, 8);
    }
    public static string String184()
    {
        return Cache[184] ?? Decode(184, 2718, 8);
    }
    public static string String185()
    {
        return Cache[185] ?? Decode(185, 2726, 13);
    }
    public static string String186()
    {
        return Cache[186] ?? Decode(186, 2739, 10);
    }
    public static string String187()
    {
        return Cache[187] ?? Decode(187, 2749, 6);
    }
    public static string String188()
    {
        return Cache[188] ?? Decode(188, 2755, 11);
    }
    public static string String189()
    {
        return Cache[189] ?? Decode(189, 2766, 9);
    }
    public static string String190()
    {
        return Cache[190] ?? Decode(190, 2775, 15);
    }
    public static string String191()
    {
        return Cache[191] ?? Decode(191, 2790, 14);
    }
    public static string String192()
    {
        return Cache[192] ?? Decode(192, 2804, 17);
    }
    public static string String193()
    {
        return Cache[193] ?? Decode(193, 2821, 21);
    }
    public static string String194()
    {
        return Cache[194] ?? Decode(194, 2842, 36);
    }
    public static string String195()
    {
        return Cache[195] ?? Decode(195, 2878, 25);
    }
    public static string String196()
    {
        return Cache[196] ?? Decode(196, 2903, 1);
    }
    public static string String197()
    {
        return Cache[197] ?? Decode(197, 2904, 2);
    }
    public static string String198()
    {
        return Cache[198] ?? Decode(198, 2906, 1);
    }
    public static string String199()
    {
        return Cache[199] ?? Decode(199, 2907, 13);
    }
    public static string String200()
    {
        return Cache[200] ?? Decode(200, 2920, 2);
    }
    public static string String201()
    {
        return Cache[201] ?? Decode(201, 2922, 1);
    }
    public static string String202()
    {
        return Cache[202] ?? Decode(202, 2923, 11);
    }
    public static string String203()
    {
        return Cache[203] ?? Decode(203, 2934, 15);
    }
    public static string String204()
    {
        return Cache[204] ?? Decode(204, 2949, 16);
    }
    public static string String205()
    {
        return Cache[205] ?? Decode(205, 2965, 23);
    }
    public static string String206()
    {
        return Cache[206] ?? Decode(206, 2988, 13);
    }
    public static string String207()
    {
        return Cache[207] ?? Decode(207, 3001, 22);
    }
    public static string String208()
    {
        return Cache[208] ?? Decode(208, 3023, 13);
    }
    public static string String209()
    {
        return Cache[209] ?? Decode(209, 3036, 30);
    }
    public static string String210()
    {
        return Cache[210] ?? Decode(210, 3066, 22);
    }
    public static string String211()
    {
        return Cache[211] ?? Decode(211, 3088, 14);
    }
    public static string String212()
    {
        return Cache[212] ?? Decode(212, 3102, 31);
    }
    public static string String213()
    {
        return Cache[213] ?? Decode(213, 3133, 31);
    }
    public static string String214()
    {
        return Cache[214] ?? Decode(214, 3164, 15);
    }
    public static string String215()
    {
        return Cache[215] ?? Decode(215, 3179, 11);
    }
    public static string String216()
    {
        return Cache[216] ?? Decode(216, 3190, 4);
    }
    public static string String217()
    {
        return Cache[217] ?? Decode(217, 3194, 14);
    }
    public static string String218()
    {
        return Cache[218] ?? Decode(218, 3208, 13);
    }
    public static string String219()
    {
        return Cache[219] ?? Decode(219, 3221, 12);
    }
    public static string String220()
    {
        return Cache[220] ?? Decode(220, 3233, 7);
    }
    public static string String221()
    {
        return Cache[221] ?? Decode(221, 3240, 11);
    }
    public static string String222()
    {
        return Cache[222] ?? Decode(222, 3251, 13);
    }
    public static string String223()
    {
        return Cache[223] ?? Decode(223, 3264, 5);
    }
    public static string String224()
    {
        return Cache[224] ?? Decode(224, 3269, 5);
    }
    public static string String225()
    {
        return Cache[225] ?? Decode(225, 3274, 5);
    }
    public static string String226()
    {
        return Cache[226] ?? Decode(226, 3279, 5);
    }
    public static string String227()
    {
        return Cache[227] ?? Decode(227, 3284, 5);
    }
    public static string String228()
    {
        return Cache[228] ?? Decode(228, 3289, 5);
    }
    public static string String229()
    {
        return Cache[229] ?? Decode(229, 3294, 6);
    }
    public static string String230()
    {
        return Cache[230] ?? Decode(230, 3300, 6);
    }
    public static string String231()
    {
        return Cache[231] ?? Decode(231, 3306, 7);
    }
    public static string String232()
    {
        return Cache[232] ?? Decode(232, 3313, 3);
    }
    public static string String233()
    {
        return Cache[233] ?? Decode(233, 3316, 3);
    }
    public static string String234()
    {
        return Cache[234] ?? Decode(234, 3319, 4);
    }
    public static string String235()
    {
        return Cache[235] ?? Decode(235, 3323, 4);
    }
    public static string String236()
    {
        return Cache[236] ?? Decode(236, 3327, 9);
    }
    public static string String237()
    {
        return Cache[237] ?? Decode(237, 3336, 31);
    }
    public static string String238()
    {
        return Cache[238] ?? Decode(238, 3367, 11);
    }
    public static string String239()
    {
        return Cache[239] ?? Decode(239, 3378, 15);
    }
    public static string String240()
    {
        return Cache[240] ?? Decode(240, 3393, 1);
    }
    public static string String241()
    {
        return Cache[241] ?? Decode(241, 3394, 5);
    }
    public static string String242()
    {
        return Cache[242] ?? Decode(242, 3399, 4);
    }
    public static string String243()
    {
        return Cache[243] ?? Decode(243, 3403, 18);
    }
    public static string String244()
    {
        return Cache[244] ?? Decode(244, 3421, 3);
    }
    public static string String245()
    {
        return Cache[245] ?? Decode(245, 3424, 13);
    }
    public static string String246()
    {
        return Cache[246] ?? Decode(246, 3437, 12);
    }
    public static string String247()
    {
        return Cache[247] ?? Decode(247, 3449, 6);
    }
    public static string String248()
    {
        return Cache[248] ?? Decode(248, 3455, 39);
    }
    public static string String249()
    {
        return Cache[249] ?? Decode(249, 3494, 6);
    }
    public static string String250()
    {
        return Cache[250] ?? Decode(250, 3500, 42);
    }
    public static string String251()
    {
        return Cache[251] ?? Decode(251, 3542, 4);
    }
    public static string String252()
    {
        return Cache[252] ?? Decode(252, 3546, 8);
    }
    public static string String253()
    {
        return Cache[253] ?? Decode(253, 3554, 42);
    }
    public static string String254()
    {
        return Cache[254] ?? Decode(254, 3596, 27);
    }
    public static string String255()
    {
        return Cache[255] ?? Decode(255, 3623, 8);
    }
    public static string String256()
    {
        return Cache[256] ?? Decode(256, 3631, 25);
    }
    public static string String257()
    {
        return Cache[257] ?? Decode(257, 3656, 8);
    }
    public static string String258()
    {
        return Cache[258] ?? Decode(258, 3664, 70);
    }
    public static string String259()
    {
        return Cache[259] ?? Decode(259, 3734, 15);
    }
    public static string String260()
    {
        return Cache[260] ?? Decode(260, 3749, 27);
    }
    public static string String261()
    {
        return Cache[261] ?? Decode(261, 3776, 6);
    }
    public static string String262()
    {
        return Cache[262] ?? Decode(262, 3782, 39);
    }
    public static string String263()
    {
        return Cache[263] ?? Decode(263, 3821, 5);
    }
    public static string String264()
    {
        return Cache[264] ?? Decode(264, 3826, 5);
    }
    public static string String265()
    {
        return Cache[265] ?? Decode(265, 3831, 7);
    }
    public static string String266()
    {
        return Cache[266] ?? Decode(266, 3838, 9);
    }
    public static string String267()
    {
        return Cache[267] ?? Decode(267, 3847, 1);
    }
    public static string String268()
    {
        return Cache[268] ?? Decode(268, 3848, 5);
    }
    public static string String269()
    {
        return Cache[269] ?? Decode(269, 3853, 14);
    }
    public static string String270()
    {
        return Cache[270] ?? Decode(270, 3867, 25);
    }
    public static string String271()
    {
        return Cache[271] ?? Decode(271, 3892, 14);
    }
    public static string String272()
    {
        return Cache[272] ?? Decode(272, 3906, 9);
    }
    public static string String273()
    {
        return Cache[273] ?? Decode(273, 3915, 26);
    }
    public static string String274()
    {
        return Cache[274] ?? Decode(274, 3941, 14);
    }
    public static string String275()
    {
        return Cache[275] ?? Decode(275, 3955, 19);
    }
    public static string String276()
    {
        return Cache[276] ?? Decode(276, 3974, 15);
    }
    public static string String277()
    {
        return Cache[277] ?? Decode(277, 3989, 4);
    }
    public static string String278()
    {
        return Cache[278] ?? Decode(278, 3993, 4);
    }
    public static string String279()
    {
        return Cache[279] ?? Decode(279, 3997, 8);
    }
    public static string String280()
    {
        return Cache[280] ?? Decode(280, 4005, 8);
    }
    public static string String281()
    {
        return Cache[281] ?? Decode(281, 4013, 1);
    }
    public static string String282()
    {
        return Cache[282] ?? Decode(282, 4014, 9);
    }
    public static string String283()
    {
        return Cache[283] ?? Decode(283, 4023, 24);
    }
    public static string String284()
    {
        return Cache[284] ?? Decode(284, 4047, 24);
    }
    public static string String285()
    {
        return Cache[285] ?? Decode(285, 4071, 83);
    }
    public static string String286()
    {
        return Cache[286] ?? Decode(286, 4154, 58);
    }
    public static string String287()
    {
        return Cache[287] ?? Decode(287, 4212, 18);
    }
    public static string String288()
    {
        return Cache[288] ?? Decode(288, 4230, 17);
    }
    public static string String289()
    {
        return Cache[289] ?? Decode(289, 4247, 24);
    }
    public static string String290()
    {
        return Cache[290] ?? Decode(290, 4271, 24);
    }
    public static string String291()
    {
        return Cache[291] ?? Decode(291, 4295, 27);
    }
    public static string String292()
    {
        return Cache[292] ?? Decode(292, 4322, 26);
    }
    public static string String293()
    {
        return Cache[293] ?? Decode(293, 4348, 24);
    }
    public static string String294()
    {
        return Cache[294] ?? Decode(294, 4372, 26);
    }
    public static string String295()
    {
        return Cache[295] ?? Decode(295, 4398, 23);
    }
    public static string String296()
    {
        return Cache[296] ?? Decode(296, 4421, 30);
    }
    public static string String297()
    {
        return Cache[297] ?? Decode(297, 4451, 66);
    }
    public static string String298()
    {
        return Cache[298] ?? Decode(298, 4517, 13);
    }
    public static string String299()
    {
        return Cache[299] ?? Decode(299, 4530, 24);
    }
    public static string String300()
    {
        return Cache[300] ?? Decode(300, 4554, 22);
    }
    public static string String301()
    {
        return Cache[301] ?? Decode(301, 4576, 24);
    }
    public static string String302()
    {
        return Cache[302] ?? Decode(302, 4600, 15);
    }
    public static string String303()
    {
        return Cache[303] ?? Decode(303, 4615, 24);
    }
    public static string String304()
    {
        return Cache[304] ?? Decode(304, 4639, 19);
    }
    public static string String305()
    {
        return Cache[305] ?? Decode(305, 4658, 21);
    }
    public static string String306()
    {
        return Cache[306] ?? Decode(306, 4679, 22);
    }
    public static string String307()
    {
        return Cache[307] ?? Decode(307, 4701, 9);
    }
    public static string String308()
    {
        return Cache[308] ?? Decode(308, 4710, 19);
    }
    public static string String309()
    {
        return Cache[309] ?? Decode(309, 4729, 22);
    }
    public static string String310()
    {
        return Cache[310] ?? Decode(310, 4751, 9);
    }
    public static string String311()
    {
        return Cache[311] ?? Decode(311, 4760, 15);
    }
    public static string String312()
    {
        return Cache[312] ?? Decode(312, 4775, 18);
    }
    public static string String313()
    {
        return Cache[313] ?? Decode(313, 4793, 28);
    }
    public static string String314()
    {
        return Cache[314] ?? Decode(314, 4821, 21);
    }
    public static string String315()
    {
        return Cache[315] ?? Decode(315, 4842, 40);
    }
    public static string String316()
    {
        return Cache[316] ?? Decode(316, 4882, 15);
    }
    public static string String317()
    {
        return Cache[317] ?? Decode(317, 4897, 15);
    }
    public static string String318()
    {
        return Cache[318] ?? Decode(318, 4912, 18);
    }
    public static string String319()
    {
        return Cache[319] ?? Decode(319, 4930, 33);
    }
    public static string String320()
    {
        return Cache[320] ?? Decode(320, 4963, 26);
    }
    public static string String321()
    {
        return Cache[321] ?? Decode(321, 4989, 15);
    }
    public static string String322()
    {
        return Cache[322] ?? Decode(322, 5004, 22);
    }
    public static string String323()
    {
        return Cache[323] ?? Decode(323, 5026, 33);
    }
    public static string String324()
    {
        return Cache[324] ?? Decode(324, 5059, 30);
    }
    public static string String325()
    {
        return Cache[325] ?? Decode(325, 5089, 9);
    }
    public static string String326()
    {
        return Cache[326] ?? Decode(326, 5098, 7);
    }
    public static string String327()
    {
        return Cache[327] ?? Decode(327, 5105, 5);
    }
    public static string String328()
    {
        return Cache[328] ?? Decode(328, 5110, 3);
    }
    public static string String329()
    {
        return Cache[329] ?? Decode(329, 5113, 18);
    }
    public static string String330()
    {
        return Cache[330] ?? Decode(330, 5131, 14);
    }
    public static string String331()
    {
        return Cache[331] ?? Decode(331, 5145, 6);
    }
    public static string String332()
    {
        return Cache[332] ?? Decode(332, 5151, 60);
    }
    public static string String333()
    {
        return Cache[333] ?? Decode(333, 5211, 46);
    }
    public static string String334()
    {
        return Cache[334] ?? Decode(334, 5257, 12);
    }
    public static string String335()
    {
        return Cache[335] ?? Decode(335, 5269, 20);
    }
    public static string String336()
    {
        return Cache[336] ?? Decode(336, 5289, 80);
    }
    public static string String337()
    {
        return Cache[337] ?? Decode(337, 5369, 55);
    }
    public static string String338()
    {
        return Cache[338] ?? Decode(338, 5424, 35);
    }
    public static string String339()
    {
        return Cache[339] ?? Decode(339, 5459, 26);
    }
    public static string String340()
    {
        return Cache[340] ?? Decode(340, 5485, 25);
    }
    public static string String341()
    {
        return Cache[341] ?? Decode(341, 5510, 79);
    }
    public static string String342()
    {
        return Cache[342] ?? Decode(342, 5589, 52);
    }
    public static string String343()
    {
        return Cache[343] ?? Decode(343, 5641, 49);
    }
    public static string String344()
    {
        return Cache[344] ?? Decode(344, 5690, 21);
    }
    public static string String345()
    {
        return Cache[345] ?? Decode(345, 5711, 24);
    }
    public static string String346()
    {
        return Cache[346] ?? Decode(346, 5735, 5);
    }
    public static string String347()
    {
        return Cache[347] ?? Decode(347, 5740, 10);
    }

    private static string Decode(int index, int offset, int length)
    {
        string text = Encoding.UTF8.GetString(Bytes, offset, length);
        Cache[index] = text;
        return text;
    }
}
}
