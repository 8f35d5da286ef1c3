/*
 * Supplies a fixed table of tattoo face points. Each point pairs a FacePoint id with a coordinate
 * written on a 1024-unit grid and scaled down to 0..1. The table is built once per process and
 * shared by every instance through two lazy static fields. The id list is derived from the point
 * table, so reading either property builds the table first. PointTypes and PointsAreaSize return
 * values that are not computed from the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SpriteLib;

namespace ControlLibrary.Sprite.Tattoo
{
    public class TattooFacePointsGenerator : IFacePointsGenerator
    {
        /// <summary>
        /// Builds the table in two passes. The literal list holds raw coordinates. The Select then
        /// makes a new FacePointInfo for each entry with x and y divided by 1024 and keeps the same
        /// id and the same order. The ids run from Tattoo_1_Закрашенный_овал and _1 through _35,
        /// then _48 through _127, which is 116 entries. Raw x values range from about 10 (_87) to
        /// about 1014 (_101), and raw y values from about 10 (_94) to about 1014 (_7 and _9). After
        /// scaling, every coordinate therefore lies roughly between 0.0098 and 0.99. Many entries
        /// come in pairs with equal y whose x values add up to about 1024, for example _1 at 95.06
        /// and _15 at 928.94. Several sit on x ≈ 512.00006, such as _27 to _30 and _94. To add a
        /// point, write it in the same 1024-unit space; the division makes the scaling apply to it
        /// automatically.
        /// </summary>
        private static List<FacePointInfo> CreateFacePoints()
        {
            // Worked example of the scaling: the first entry, (101.06, 471.69), becomes about
            // (0.0987, 0.4606). The entries on x = 512.00006 become about 0.5. The order of this
            // list is the order of both FacePoints and PointsIds, so moving an entry here changes
            // the index at which callers find it.
            return new List<FacePointInfo>
            {
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал,                                                101.0605239868164,471.6892395019531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_1,                                                95.05559539794922,587.4857177734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_2,                                                106.3228530883789,678.2232055664062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_3,                                                149.54202270507812,772.6136474609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_4,                                                208.76431274414062,857.5706787109375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_5,                                                256.2157897949219,943.9381103515625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_6,                                                343.2904968261719,1008.2423095703125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_7,                                                440.4648132324219,1013.9998779296875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_8,                                                512.0000610351562,998.0731201171875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_9,                                                583.5352783203125,1013.9998779296875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_10,                                               680.7095947265625,1008.2423095703125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_11,                                               767.7843017578125,943.9381103515625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_12,                                               815.2357788085938,857.5706787109375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_13,                                               874.4580688476562,772.6136474609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_14,                                               917.67724609375,678.2232055664062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_15,                                               928.9445190429688,587.4857177734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_16,                                               922.9395141601562,471.6892395019531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_17,                                               247.77532958984375,466.7953796386719),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_18,                                               300.6219482421875,442.4452819824219),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_19,                                               364.2057800292969,436.3362731933594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_20,                                               418.7803039550781,446.2946472167969),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_21,                                               469.7215270996094,464.4524841308594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_22,                                               554.278564453125,464.4524841308594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_23,                                               605.2197875976562,446.2946472167969),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_24,                                               659.7943115234375,436.3362731933594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_25,                                               723.3781127929688,442.4452819824219),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_26,                                               776.2247924804688,466.7953796386719),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_27,                                               512.0000610351562,511.4239196777344),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_28,                                               512.0000610351562,561.2029418945312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_29,                                               512.0000610351562,606.2833862304688),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_30,                                               512.0000610351562,649.028076171875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_31,                                               461.0492248535156,703.570556640625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_32,                                               491.4651184082031,701.0697631835938),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_33,                                               512.0000610351562,699.3452758789062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_34,                                               532.534912109375,701.0697631835938),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_35,                                               562.9508666992188,703.570556640625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_48,                                               419.2959289550781,824.5247802734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_49,                                               438.8213806152344,773.53466796875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_50,                                               478.4892272949219,747.336669921875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_51,                                               512.0000610351562,745.4715576171875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_52,                                               545.5108642578125,747.336669921875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_53,                                               585.1787719726562,773.53466796875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_54,                                               604.7041625976562,824.5247802734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_55,                                               587.4923095703125,864.2880859375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_56,                                               549.9834594726562,884.8145751953125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_57,                                               512.0000610351562,889.7156982421875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_58,                                               474.0166320800781,884.8145751953125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_59,                                               436.5077819824219,864.2880859375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_60,                                               485.3732604980469,791.2650146484375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_61,                                               512.0000610351562,789.0670166015625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_62,                                               538.6268310546875,791.2650146484375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_63,                                               537.0123901367188,845.2205810546875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_64,                                               512.0000610351562,845.0384521484375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_65,                                               486.9877014160156,845.2205810546875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_66,                                               445.1137390136719,574.4397583007812),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_67,                                               441.1083679199219,632.026611328125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_68,                                               436.1769104003906,689.7957763671875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_69,                                               587.8231811523438,689.7957763671875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_70,                                               578.8864135742188,574.4397583007812),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_71,                                               582.8916625976562,632.026611328125),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_72,                                               121.62561798095703,391.9186706542969),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_73,                                               158.71182250976562,318.4695129394531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_74,                                               219.68020629882812,270.0031433105469),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_75,                                               293.1510925292969,219.97866821289062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_76,                                               364.93389892578125,200.08914184570312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_77,                                               436.2010803222656,207.86102294921875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_78,                                               512.0000610351562,210.35028076171875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_79,                                               587.7990112304688,207.86102294921875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_80,                                               659.0662231445312,200.08914184570312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_81,                                               730.8489990234375,219.97866821289062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_82,                                               804.3199462890625,270.0031433105469),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_83,                                               865.2882690429688,318.4695129394531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_84,                                               902.37451171875,391.9186706542969),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_85,                                               51.81468963623047,756.4241943359375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_86,                                               34.13916778564453,613.3480224609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_87,                                               9.999961853027344,448.7251281738281),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_88,                                               29.037437438964844,341.9774475097656),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_89,                                               77.69522857666016,259.3675231933594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_90,                                               143.2291717529297,181.65151977539062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_91,                                               227.10638427734375,115.71884155273438),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_92,                                               311.82763671875,59.9813232421875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_93,                                               408.6590270996094,18.932464599609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_94,                                               512.0000610351562,9.999908447265625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_95,                                               615.341064453125,18.932464599609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_96,                                               712.1724853515625,59.9813232421875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_97,                                               796.8937377929688,115.71884155273438),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_98,                                               880.7709350585938,181.65151977539062),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_99,                                               946.3048706054688,259.3675231933594),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_100,                                              994.9627075195312,341.9774475097656),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_101,                                              1014.0000610351562,448.7251281738281),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_102,                                              989.8610229492188,613.3480224609375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_103,                                              972.1854858398438,756.4241943359375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_104,                                              313.08587646484375,523.857177734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_105,                                              337.2191467285156,515.8887329101562),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_106,                                              353.2620849609375,513.7222900390625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_107,                                              371.8082275390625,511.9275207519531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_108,                                              392.1209411621094,515.0953369140625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_109,                                              406.9322814941406,520.4970092773438),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_110,                                              413.1521301269531,535.8572387695312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_111,                                              398.701904296875,540.5960693359375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_112,                                              382.4705810546875,542.814208984375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_113,                                              364.04034423828125,543.3651123046875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_114,                                              345.01361083984375,543.6248168945312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_115,                                              321.48046875,538.0996704101562),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_116,                                              617.06787109375,520.4970092773438),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_117,                                              610.8479614257812,535.8572387695312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_118,                                              631.879150390625,515.0953369140625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_119,                                              652.1918334960938,511.9275207519531),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_120,                                              670.7379760742188,513.7222900390625),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_121,                                              686.7809448242188,515.8887329101562),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_122,                                              710.9142456054688,523.857177734375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_123,                                              702.5196533203125,538.0996704101562),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_124,                                              678.9864501953125,543.6248168945312),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_125,                                              659.9597778320312,543.3651123046875),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_126,                                              641.5296020507812,542.814208984375),
                new FacePointInfo(FacePoint.Tattoo_1_Закрашенный_овал_127,                                              625.2982177734375,540.5960693359375),
            }.Select(p => new FacePointInfo(p.id, p.x / 1024, p.y / 1024)).ToList();
        }

        /// <summary>
        /// ExecutionAndPublication lets only one thread run CreateFacePoints, and all threads then
        /// see that single result. The table is built on first access and never rebuilt. Being
        /// static, the one list is shared by every TattooFacePointsGenerator.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<FacePointInfo>> facePoints =
            new Lazy<IReadOnlyList<FacePointInfo>> (() => CreateFacePoints(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Each call returns the same shared list instance, already scaled to 0..1.
        /// </summary>
        public IReadOnlyList<FacePointInfo> FacePoints
        {
            get
            {
                return facePoints.Value;
            }
        }

        /// <summary>
        /// Delegates to PointTypeEnumerator.TattooTypes. Nothing here ties these types to the
        /// entries in the point table, so changing one does not update the other.
        /// </summary>
        public IEnumerable<PointType> PointTypes
        {
            get
            {
                return PointTypeEnumerator.TattooTypes;
            }
        }

        /// <summary>
        /// The id list is a projection of facePoints.Value and uses the same thread-safe lazy mode.
        /// Reading PointsIds before FacePoints therefore still builds the coordinate table first.
        /// The ids keep the table's order, so the id at index i belongs to FacePoints[i].
        /// </summary>
        private static readonly Lazy<IReadOnlyList<FacePoint>> pointsIds =
            new Lazy<IReadOnlyList<FacePoint>>(() => facePoints.Value.Select(x => x.id).ToList(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Returns the shared projected list typed as IEnumerable, in the same order as FacePoints.
        /// </summary>
        public IEnumerable<FacePoint> PointsIds
        {
            get
            {
                return pointsIds.Value;
            }
        }

        /// <summary>
        /// A fixed size shared by all instances. It is set independently of the point coordinates,
        /// which are already scaled to 0..1 in CreateFacePoints, and nothing in this class converts
        /// between the two.
        /// </summary>
        private static readonly Size pointsAreaSize = new Size( 51200, 51200);
        
        /// <summary>
        /// Always returns the same 51200 by 51200 value, whatever the contents of the point table.
        /// </summary>
        public Size PointsAreaSize
        {
            get
            {
                return pointsAreaSize;
            }
        }
    }
}
