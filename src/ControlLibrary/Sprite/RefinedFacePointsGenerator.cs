/*
 * Supplies a fixed table of named points, each paired with two numeric coordinates, through the
 * IFacePointsGenerator members. The table is built by CreateFacePoints only on first use and
 * stored in a static lazy value, so every instance of the class shares one list. A second lazy
 * value maps that list to its identifiers, and reading it forces the table to be built first; as a
 * result, PointsIds always lists identifiers in the same order as FacePoints. PointsAreaSize comes
 * from a static field, and PointTypes forwards to a set defined outside this class.
 */
using SpriteLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ControlLibrary.Sprite
{
    /// <summary>
    /// Holds no per-instance state: all of its data lives in static fields, so any number of
    /// instances can be created and each reads the same table, ids and size.
    /// </summary>
    public class RefinedFacePointsGenerator : IFacePointsGenerator
    {

        #region Implementation of IFacePointsGenerator

        /// <summary>
        /// ExecutionAndPublication makes CreateFacePoints run at most once, even if several threads
        /// read FacePoints at the same moment; the other threads wait and then receive the same
        /// list. Nothing is built when the type loads, only on the first read of Value.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<FacePointInfo>> facePoints = new Lazy<IReadOnlyList<FacePointInfo>>(CreateFacePoints,
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        /// <summary>
        /// Maps the table to its identifiers in table order, so the n-th entry of PointsIds is the
        /// id of the n-th FacePointInfo. The first read forces facePoints to be created if it has
        /// not been yet. The mapped list is then cached, so later reads neither rebuild the table
        /// nor repeat the Select.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<FacePoint>> pointsIds = new Lazy<IReadOnlyList<FacePoint>>(() => facePoints.Value.Select(x => x.id).ToList(),
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        /// <summary>
        /// Backs PointsAreaSize. Size is a struct, so each caller receives a copy and cannot alter
        /// the stored value.
        /// </summary>
        private static readonly Size pointsAreaSize = new Size(42600, 65300);
        /// <summary>
        /// Builds the table in the fixed order that PointsIds copies. Every coordinate lies between
        /// 0 and 1. Many left and right entries mirror each other about 0.5 in the first value and
        /// share the second. For example, collar_left_top_end has 0.11700932681560516 and
        /// collar_right_top_end has 0.8829906582832336, which add to about 1.0, and both have
        /// 0.4873739182949066. Points named as centred, such as face_eyes_middle or
        /// mouth_lower_outer_middle, use exactly 0.5 as the first value. If one side of a pair is
        /// edited, the other must be changed to match for the pair to stay symmetric.
        /// </summary>
        private static IReadOnlyList<FacePointInfo> CreateFacePoints()
        {
            // A new List is built on each call, but the lazy field makes the call only once, so in
            // practice one list exists. Nothing here rejects a repeated id; if one were added
            // twice, PointsIds would list it twice and both entries would appear in FacePoints.
            return new List<FacePointInfo>
            {
                new FacePointInfo(FacePoint.collar_left_top_end,0.11700932681560516,0.4873739182949066),
                new FacePointInfo(FacePoint.collar_left_middle,0.12327425181865692,0.5581467747688293),
                new FacePointInfo(FacePoint.collar_left_bottom_start,0.1409996896982193,0.6276128888130188),
                new FacePointInfo(FacePoint.collar_left_bottom,0.1649191826581955,0.6946585178375244),
                new FacePointInfo(FacePoint.collar_left_bottom_end,0.2051573544740677,0.7598555684089661),
                new FacePointInfo(FacePoint.collar_bottom_left,0.2674090266227722,0.8185602426528931),
                new FacePointInfo(FacePoint.collar_left,0.3341691195964813,0.8665948510169983),
                new FacePointInfo(FacePoint.collar_left_neck,0.4159674644470215,0.9060331583023071),
                new FacePointInfo(FacePoint.collar_neck_middle,0.5,0.915077805519104),
                new FacePointInfo(FacePoint.collar_right_neck,0.5840325355529785,0.9060331583023071),
                new FacePointInfo(FacePoint.collar_right,0.6658309102058411,0.8665948510169983),
                new FacePointInfo(FacePoint.collar_right_bottom,0.7325909733772278,0.8185602426528931),
                new FacePointInfo(FacePoint.collar_right_bottom_end,0.7948426604270935,0.7598555684089661),
                new FacePointInfo(FacePoint.collar_right_bottom_start,0.8350808024406433,0.6946585178375244),
                new FacePointInfo(FacePoint.collar_right_middle,0.8590003252029419,0.6276128888130188),
                new FacePointInfo(FacePoint.collar_right_top_start,0.8767257332801819,0.5581467747688293),
                new FacePointInfo(FacePoint.collar_right_top_end,0.8829906582832336,0.4873739182949066),
                new FacePointInfo(FacePoint.left_eye_top_left,0.1653490662574768,0.436837375164032),
                new FacePointInfo(FacePoint.left_eye_top,0.21994756162166595,0.4144861698150635),
                new FacePointInfo(FacePoint.left_eye_top_right,0.2903239130973816,0.4125903844833374),
                new FacePointInfo(FacePoint.left_eye_bottom_right,0.35762327909469604,0.4223245680332184),
                new FacePointInfo(FacePoint.left_eye_bottom_right_corner,0.4214342534542084,0.4386014938354492),
                new FacePointInfo(FacePoint.right_eye_bottom_left_corner,0.5785657167434692,0.4386014938354492),
                new FacePointInfo(FacePoint.right_eye_bottom_left,0.642376720905304,0.4223245680332184),
                new FacePointInfo(FacePoint.right_eye_bottom_right,0.7096760869026184,0.4125903844833374),
                new FacePointInfo(FacePoint.right_eye_top_left,0.7800524234771729,0.4144861698150635),
                new FacePointInfo(FacePoint.right_eye_top_right,0.8346509337425232,0.436837375164032),
                new FacePointInfo(FacePoint.face_eyes_middle,0.5,0.5),
                new FacePointInfo(FacePoint.face_middle,0.5,0.547436535358429),
                new FacePointInfo(FacePoint.face_bottom,0.5,0.5955475568771362),
                new FacePointInfo(FacePoint.face_chin,0.5,0.64461350440979),
                new FacePointInfo(FacePoint.face_left_evebrow,0.4319702982902527,0.678002655506134),
                new FacePointInfo(FacePoint.face_eye_left_middle,0.46995580196380615,0.6850147843360901),
                new FacePointInfo(FacePoint.face_eye_middle_end_left,0.5,0.6910337805747986),
                new FacePointInfo(FacePoint.face_eye_middle_end_right,0.5300441980361938,0.6850147843360901),
                new FacePointInfo(FacePoint.face_right_eyebrow,0.5680297017097473,0.678002655506134),
                new FacePointInfo(FacePoint.mouth_left,0.35452935099601746,0.7652554512023926),
                new FacePointInfo(FacePoint.mouth_upper_outer_left,0.40998759865760803,0.7321975231170654),
                new FacePointInfo(FacePoint.mouth_upper_outer_middle_left,0.4634597599506378,0.721235990524292),
                new FacePointInfo(FacePoint.mouth_upper_outer_middle,0.5,0.728532612323761),
                new FacePointInfo(FacePoint.mouth_upper_outer_middle_right,0.5365402102470398,0.721235990524292),
                new FacePointInfo(FacePoint.mouth_upper_outer_right,0.5900123715400696,0.7321975231170654),
                new FacePointInfo(FacePoint.mouth_right,0.6454706788063049,0.7652554512023926),
                new FacePointInfo(FacePoint.mouth_lower_outer_right,0.5916087031364441,0.8087752461433411),
                new FacePointInfo(FacePoint.mouth_lower_outer_middle_right,0.5371242165565491,0.8233453631401062),
                new FacePointInfo(FacePoint.mouth_lower_outer_middle,0.5,0.8254562616348267),
                new FacePointInfo(FacePoint.mouth_lower_outer_middle_left,0.4628757834434509,0.8233453631401062),
                new FacePointInfo(FacePoint.mouth_lower_outer_left,0.4083913266658783,0.8087752461433411),
                new FacePointInfo(FacePoint.mouth_upper_inner_left,0.46393126249313354,0.7559952139854431),
                new FacePointInfo(FacePoint.mouth_upper_inner_middle,0.5,0.7575351595878601),
                new FacePointInfo(FacePoint.mouth_upper_inner_right,0.5360687375068665,0.7559952139854431),
                new FacePointInfo(FacePoint.mouth_lower_inner_right,0.5387990474700928,0.777945339679718),
                new FacePointInfo(FacePoint.mouth_lower_inner_middle,0.5,0.7807608246803284),
                new FacePointInfo(FacePoint.mouth_lower_inner_left,0.4612009525299072,0.777945339679718),
                new FacePointInfo(FacePoint.nose_left,0.4284541606903076,0.5698641538619995),
                new FacePointInfo(FacePoint.nose_left_bottom,0.42986708879470825,0.6133251786231995),
                new FacePointInfo(FacePoint.nose_bottom,0.4063636362552643,0.6544210910797119),
                new FacePointInfo(FacePoint.nose_right_bottom,0.5936363935470581,0.6544210910797119),
                new FacePointInfo(FacePoint.nose_right,0.5715458393096924,0.5698641538619995),
                new FacePointInfo(FacePoint.nose_right_bottom_right,0.5701329112052917,0.6133251786231995),
                new FacePointInfo(FacePoint.wrinkles_1_top_left,0.13136039674282074,0.4435891807079315),
                new FacePointInfo(FacePoint.wrinkles_1_middle_left,0.15677601099014282,0.39683014154434204),
                new FacePointInfo(FacePoint.wrinkles_1_bottom_left,0.1937553733587265,0.3558378219604492),
                new FacePointInfo(FacePoint.wrinkles_1_bottom,0.2427961826324463,0.3293492794036865),
                new FacePointInfo(FacePoint.wrinkles_1_bottom_right,0.33106285333633423,0.30119311809539795),
                new FacePointInfo(FacePoint.wrinkles_1_top_right,0.40876421332359314,0.284750372171402),
                new FacePointInfo(FacePoint.wrinkles_1_middle,0.5,0.2813548445701599),
                new FacePointInfo(FacePoint.wrinkles_3_top_left,0.5912358164787292,0.284750372171402),
                new FacePointInfo(FacePoint.wrinkles_3_bottom_left,0.6689371466636658,0.30119311809539795),
                new FacePointInfo(FacePoint.wrinkles_3_bottom,0.7572038173675537,0.3293492794036865),
                new FacePointInfo(FacePoint.wrinkles_3_middle_right,0.8062446117401123,0.3558378219604492),
                new FacePointInfo(FacePoint.wrinkles_3_right_middle,0.8432239890098572,0.39683014154434204),
                new FacePointInfo(FacePoint.wrinkles_3_right,0.8686395883560181,0.4435891807079315),
                new FacePointInfo(FacePoint.wrinkles_4_left,0.08715002983808517,0.6467555165290833),
                new FacePointInfo(FacePoint.wrinkles_4_left_bottom,0.047928791493177414,0.5697757005691528),
                new FacePointInfo(FacePoint.wrinkles_4_bottom_left,0.021262045949697495,0.48421764373779297),
                new FacePointInfo(FacePoint.wrinkles_4_bottom,0.021812113001942635,0.42306238412857056),
                new FacePointInfo(FacePoint.wrinkles_4_right_bottom,0.03888733685016632,0.3529881238937378),
                new FacePointInfo(FacePoint.wrinkles_4_right_bottom_right,0.07462789118289948,0.286531537771225),
                new FacePointInfo(FacePoint.wrinkles_4_top_left_top,0.1185285672545433,0.22905725240707397),
                new FacePointInfo(FacePoint.wrinkles_4_top_left,0.23513683676719666,0.16313642263412476),
                new FacePointInfo(FacePoint.wrinkles_4_top,0.3599298596382141,0.13520140945911407),
                new FacePointInfo(FacePoint.wrinkles_4_top_right,0.5,0.12947288155555725),
                new FacePointInfo(FacePoint.wrinkles_4_right_top,0.6400701403617859,0.13520140945911407),
                new FacePointInfo(FacePoint.wrinkles_4_right_right_top,0.7648631930351257,0.16313642263412476),
                new FacePointInfo(FacePoint.wrinkles_4_right_right,0.8814714550971985,0.22905725240707397),
                new FacePointInfo(FacePoint.wrinkles_4_right_right_bottom,0.9253721237182617,0.286531537771225),
                new FacePointInfo(FacePoint.wrinkles_4_right_bottom_bottom,0.9611126780509949,0.3529881238937378),
                new FacePointInfo(FacePoint.wrinkles_4_bottom_right,0.9781878590583801,0.42306238412857056),
                new FacePointInfo(FacePoint.wrinkles_4_bottom_left_bottom,0.9787379503250122,0.48421764373779297),
                new FacePointInfo(FacePoint.wrinkles_4_left_bottom_left,0.9520711898803711,0.5697757005691528),
                new FacePointInfo(FacePoint.wrinkles_4_left_left,0.9128499627113342,0.6467555165290833),
                new FacePointInfo(FacePoint.local_highlight_full_part_39,0.24200113117694855,0.5015228390693665),
                new FacePointInfo(FacePoint.local_highlight_full_part_40,0.25462958216667175,0.4889419972896576),
                new FacePointInfo(FacePoint.local_highlight_full_part_41,0.27706679701805115,0.48061105608940125),
                new FacePointInfo(FacePoint.local_highlight_full_part_42,0.3088706135749817,0.47702959179878235),
                new FacePointInfo(FacePoint.local_highlight_full_part_43,0.3412306308746338,0.4830224812030792),
                new FacePointInfo(FacePoint.local_highlight_full_part_44,0.36512237787246704,0.49389150738716125),
                new FacePointInfo(FacePoint.local_highlight_full_part_45,0.38316524028778076,0.5088486075401306),
                new FacePointInfo(FacePoint.local_highlight_full_part_46,0.36311471462249756,0.5178168416023254),
                new FacePointInfo(FacePoint.local_highlight_full_part_47,0.33456355333328247,0.5215741991996765),
                new FacePointInfo(FacePoint.local_highlight_full_part_48,0.30552244186401367,0.5231473445892334),
                new FacePointInfo(FacePoint.local_highlight_full_part_49,0.2778695821762085,0.5204313397407532),
                new FacePointInfo(FacePoint.local_highlight_full_part_50,0.25618886947631836,0.5136795043945312),
                new FacePointInfo(FacePoint.local_highlight_full_part_51,0.634877622127533,0.49389150738716125),
                new FacePointInfo(FacePoint.local_highlight_full_part_52,0.6168347597122192,0.5088486075401306),
                new FacePointInfo(FacePoint.local_highlight_full_part_53,0.6587693691253662,0.4830224812030792),
                new FacePointInfo(FacePoint.local_highlight_full_part_54,0.6911293864250183,0.47702959179878235),
                new FacePointInfo(FacePoint.local_highlight_full_part_55,0.7229331731796265,0.48061105608940125),
                new FacePointInfo(FacePoint.local_highlight_full_part_56,0.7453704476356506,0.4889419972896576),
                new FacePointInfo(FacePoint.local_highlight_full_part_57,0.7579988837242126,0.5015228390693665),
                new FacePointInfo(FacePoint.local_highlight_full_part_58,0.7438111305236816,0.5136795043945312),
                new FacePointInfo(FacePoint.local_highlight_full_part_59,0.7221304178237915,0.5204313397407532),
                new FacePointInfo(FacePoint.local_highlight_full_part_60,0.6944775581359863,0.5231473445892334),
                new FacePointInfo(FacePoint.local_highlight_full_part_61,0.6654364466667175,0.5215741991996765),
                new FacePointInfo(FacePoint.local_highlight_full_part_62,0.6368852853775024,0.5178168416023254),
                new FacePointInfo(FacePoint.local_highlight_full_part_63,0.6889784336090088,0.499355673789978),
                new FacePointInfo(FacePoint.local_highlight_full_part_64,0.3110215663909912,0.499355673789978),
            };
        }

        /// <summary>
        /// Returns the shared lazily built list. Every call on every instance gets the same object,
        /// so it should be treated as read-only, as its declared type states.
        /// </summary>
        public IReadOnlyList<FacePointInfo> FacePoints => facePoints.Value;

        /// <summary>
        /// Forwards to PointTypeEnumerator.TattooTypes. Unlike FacePoints and PointsIds, it is not
        /// derived from the table, so editing the table does not change it.
        /// </summary>
        public IEnumerable<PointType> PointTypes => PointTypeEnumerator.TattooTypes;

        /// <summary>
        /// Typed as IEnumerable, but the object behind it is the cached list from pointsIds, so
        /// enumerating it repeatedly does not rebuild anything.
        /// SizeRotationPointsAllowAllSelectionValidator copies it with ToList before handing it
        /// out.
        /// </summary>
        public IEnumerable<FacePoint> PointsIds => pointsIds.Value;

        /// <summary>
        /// Returns the static size value, the same for every instance and independent of the
        /// table's contents.
        /// </summary>
        public Size PointsAreaSize => pointsAreaSize;

        #endregion
    }
}
