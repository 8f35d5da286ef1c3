/*
 * Numbers landmark points in five int ranges and tags each one with a body region. The ranges are
 * 0–93, 1000–1017, 2000–2006, 3000–3129 without 3036–3047, and 9000–9001, which makes 239 distinct
 * values. Each of these values is declared once, by a member whose FacePointType attribute names a
 * PointType. Every other FacePoint member is an alias that reuses one of those values, and
 * PointType likewise gives its twelve regions extra names. Equality, hashing and casts act on the
 * value, so an alias and its base member behave as one point except in name-based operations such
 * as ToString, Enum.GetName and field reflection.
 */
namespace SpriteLib
{
    /// <summary>
    /// The underlying type is int, and a member without an initializer takes the previous value
    /// plus one. So Point0 to Point93 are 0 to 93, and default(FacePoint) is 0, which also answers
    /// to Bottom, Contour_Start and Face0. A cast from any int compiles and runs even for a number
    /// with no member, such as 94 or 3040, but Enum.IsDefined returns false for it. A switch may
    /// name only one alias per value, because a second case label for the same value is a compile
    /// error.
    /// </summary>
    public enum FacePoint
    {
        /// <summary>
        /// Values 0 to 16 form the first Head run. The aliases below call its ends Bottom (0) and
        /// Top (16) and the fifteen points between them C1 to C15, so C8 and Chin are both 8.
        /// </summary>
        [FacePointType(PointType.Head)]
        Point0,
        [FacePointType(PointType.Head)]
        Point1,
        [FacePointType(PointType.Head)]
        Point2,
        [FacePointType(PointType.Head)]
        Point3,
        [FacePointType(PointType.Head)]
        Point4,
        [FacePointType(PointType.Head)]
        Point5,
        [FacePointType(PointType.Head)]
        Point6,
        [FacePointType(PointType.Head)]
        Point7,
        [FacePointType(PointType.Head)]
        Point8,
        [FacePointType(PointType.Head)]
        Point9,
        [FacePointType(PointType.Head)]
        Point10,
        [FacePointType(PointType.Head)]
        Point11,
        [FacePointType(PointType.Head)]
        Point12,
        [FacePointType(PointType.Head)]
        Point13,
        [FacePointType(PointType.Head)]
        Point14,
        [FacePointType(PointType.Head)]
        Point15,
        [FacePointType(PointType.Head)]
        Point16,
        /// <summary>
        /// Ten Eyebrow points, 17 to 26, aliased F1 to F10, so F1 is 17 and F10 is 26; the refined
        /// block repeats this tag at 3017 to 3026.
        /// </summary>
        [FacePointType(PointType.Eyebrow)]
        Point17,
        [FacePointType(PointType.Eyebrow)]
        Point18,
        [FacePointType(PointType.Eyebrow)]
        Point19,
        [FacePointType(PointType.Eyebrow)]
        Point20,
        [FacePointType(PointType.Eyebrow)]
        Point21,
        [FacePointType(PointType.Eyebrow)]
        Point22,
        [FacePointType(PointType.Eyebrow)]
        Point23,
        [FacePointType(PointType.Eyebrow)]
        Point24,
        [FacePointType(PointType.Eyebrow)]
        Point25,
        [FacePointType(PointType.Eyebrow)]
        Point26,
        /// <summary>
        /// 27 to 30 are Nose. Among the aliases, NoseTop is 27 and NoseTip is 30, the two ends of
        /// this run, and N1 to N4 follow the same order.
        /// </summary>
        [FacePointType(PointType.Nose)]
        Point27,
        [FacePointType(PointType.Nose)]
        Point28,
        [FacePointType(PointType.Nose)]
        Point29,
        [FacePointType(PointType.Nose)]
        Point30,
        /// <summary>
        /// From 31 to 35 the tag is not uniform: 31, 32, 34 and 35 are Nostrils, while 33 between
        /// them is Nose. Grouping by tag therefore cannot rely on adjacent values sharing a region.
        /// These four are the only Nostrils-tagged members in the enum, and N5 to N9 alias 31 to
        /// 35.
        /// </summary>
        [FacePointType(PointType.Nostrils)]
        Point31,
        [FacePointType(PointType.Nostrils)]
        Point32,
        [FacePointType(PointType.Nose)]
        Point33,
        [FacePointType(PointType.Nostrils)]
        Point34,
        [FacePointType(PointType.Nostrils)]
        Point35,
        /// <summary>
        /// Twelve Eye points, 36 to 47, aliased E1 to E12. The Eye tag is also carried by 92 and 93
        /// at the end of this block and by 1014, 1015, 2000, 2001 and 3104 to 3129, so the Eye
        /// region is spread over several ranges.
        /// </summary>
        [FacePointType(PointType.Eye)]
        Point36,
        [FacePointType(PointType.Eye)]
        Point37,
        [FacePointType(PointType.Eye)]
        Point38,
        [FacePointType(PointType.Eye)]
        Point39,
        [FacePointType(PointType.Eye)]
        Point40,
        [FacePointType(PointType.Eye)]
        Point41,
        [FacePointType(PointType.Eye)]
        Point42,
        [FacePointType(PointType.Eye)]
        Point43,
        [FacePointType(PointType.Eye)]
        Point44,
        [FacePointType(PointType.Eye)]
        Point45,
        [FacePointType(PointType.Eye)]
        Point46,
        [FacePointType(PointType.Eye)]
        Point47,
        /// <summary>
        /// Eighteen Mouth points, 48 to 65, aliased S1 to S18. LipsLeftCorner is 48 and
        /// LipsRightCorner is 54, the first and seventh of the run, and EyeLeftShadedWhiteCenter
        /// and EyeRightShadedWhiteCenter are these same two values.
        /// </summary>
        [FacePointType(PointType.Mouth)]
        Point48,
        [FacePointType(PointType.Mouth)]
        Point49,
        [FacePointType(PointType.Mouth)]
        Point50,
        [FacePointType(PointType.Mouth)]
        Point51,
        [FacePointType(PointType.Mouth)]
        Point52,
        [FacePointType(PointType.Mouth)]
        Point53,
        [FacePointType(PointType.Mouth)]
        Point54,
        [FacePointType(PointType.Mouth)]
        Point55,
        [FacePointType(PointType.Mouth)]
        Point56,
        [FacePointType(PointType.Mouth)]
        Point57,
        [FacePointType(PointType.Mouth)]
        Point58,
        [FacePointType(PointType.Mouth)]
        Point59,
        [FacePointType(PointType.Mouth)]
        Point60,
        [FacePointType(PointType.Mouth)]
        Point61,
        [FacePointType(PointType.Mouth)]
        Point62,
        [FacePointType(PointType.Mouth)]
        Point63,
        [FacePointType(PointType.Mouth)]
        Point64,
        [FacePointType(PointType.Mouth)]
        Point65,
        /// <summary>
        /// A second Head run, 66 to 70, aliased EP1 to EP5. Together with 0 to 16 and 87 to 91, the
        /// Head tag covers three separate stretches of the first block, 27 points in all.
        /// </summary>
        [FacePointType(PointType.Head)]
        Point66,
        [FacePointType(PointType.Head)]
        Point67,
        [FacePointType(PointType.Head)]
        Point68,
        [FacePointType(PointType.Head)]
        Point69,
        [FacePointType(PointType.Head)]
        Point70,
        /// <summary>
        /// Eight UpperEyelid points, 71 to 78, which are the only members with this tag. Their
        /// aliases E13 to E20 continue the numbering of the Eye run's E1 to E12, so an E name alone
        /// does not tell which of the two tags its point has.
        /// </summary>
        [FacePointType(PointType.UpperEyelid)]
        Point71,
        [FacePointType(PointType.UpperEyelid)]
        Point72,
        [FacePointType(PointType.UpperEyelid)]
        Point73,
        [FacePointType(PointType.UpperEyelid)]
        Point74,
        [FacePointType(PointType.UpperEyelid)]
        Point75,
        [FacePointType(PointType.UpperEyelid)]
        Point76,
        [FacePointType(PointType.UpperEyelid)]
        Point77,
        [FacePointType(PointType.UpperEyelid)]
        Point78,
        /// <summary>
        /// 79 and 80 are Nose, 81 and 82 are NasolabialTriangle, and 83 to 86 are Nose again. The
        /// aliases map these in the order L2, L3, L4, R2, R3, R4, L5, R5, so L4 (81) and R2 (82)
        /// are the two NasolabialTriangle points, while L1 and R1 sit apart at 92 and 93.
        /// </summary>
        [FacePointType(PointType.Nose)]
        Point79,
        [FacePointType(PointType.Nose)]
        Point80,
        [FacePointType(PointType.NasolabialTriangle)]
        Point81,
        [FacePointType(PointType.NasolabialTriangle)]
        Point82,
        [FacePointType(PointType.Nose)]
        Point83,
        [FacePointType(PointType.Nose)]
        Point84,
        [FacePointType(PointType.Nose)]
        Point85,
        [FacePointType(PointType.Nose)]
        Point86,
        /// <summary>
        /// The third Head run, 87 to 91, aliased T1 to T5; ContourHtsCustom_FacebuilderTop is 89,
        /// the middle of these five.
        /// </summary>
        [FacePointType(PointType.Head)]
        Point87,
        [FacePointType(PointType.Head)]
        Point88,
        [FacePointType(PointType.Head)]
        Point89,
        [FacePointType(PointType.Head)]
        Point90,
        [FacePointType(PointType.Head)]
        Point91,
        /// <summary>
        /// 92 and 93 close the first block and carry the most names. L1 and R1, LeftEyeCenter and
        /// RightEyeCenter, EyeLeftCenter and EyeRightCenter, LeftPupil and RightPupil,
        /// MouthUpperlip and MouthJawshut, and Face92 and Face93 all resolve to them, so ToString
        /// on either value may return any of these names.
        /// </summary>
        [FacePointType(PointType.Eye)]
        Point92,
        [FacePointType(PointType.Eye)]
        Point93,

        /// <summary>
        /// The next block starts at 1000 with explicit values up to 1017, and 94 to 999 have no
        /// members. Each SPointN is 1000 plus N; this first point is tagged Nose and its alias is
        /// pos_skeleton_head_checker_top.
        /// </summary>
        [FacePointType(PointType.Nose)]
        SPoint0 = 1000,
        /// <summary>
        /// 1001 is the only Neck-tagged member in the whole enum; pos_skeleton_neck names it.
        /// </summary>
        [FacePointType(PointType.Neck)]
        SPoint1 = 1001,
        /// <summary>
        /// Six Hand points, 1002 to 1007, and no other member carries Hand. Their aliases run from
        /// pos_skeleton_right_shoulder_checker (1002) to pos_skeleton_left_shoulder_checker_bottom
        /// (1007), right side first.
        /// </summary>
        [FacePointType(PointType.Hand)]
        SPoint2 = 1002,
        [FacePointType(PointType.Hand)]
        SPoint3 = 1003,
        [FacePointType(PointType.Hand)]
        SPoint4 = 1004,
        [FacePointType(PointType.Hand)]
        SPoint5 = 1005,
        [FacePointType(PointType.Hand)]
        SPoint6 = 1006,
        [FacePointType(PointType.Hand)]
        SPoint7 = 1007,
        /// <summary>
        /// Six Leg points, 1008 to 1013, again the only ones with this tag; pos_skeleton_spine is
        /// 1008 and pos_skeleton_left_feet_checker is 1013.
        /// </summary>
        [FacePointType(PointType.Leg)]
        SPoint8 = 1008,
        [FacePointType(PointType.Leg)]
        SPoint9 = 1009,
        [FacePointType(PointType.Leg)]
        SPoint10 = 1010,
        [FacePointType(PointType.Leg)]
        SPoint11 = 1011,
        [FacePointType(PointType.Leg)]
        SPoint12 = 1012,
        [FacePointType(PointType.Leg)]
        SPoint13 = 1013,
        /// <summary>
        /// 1014 and 1015 are Eye, and 1016 and 1017 are Ear. Their aliases are
        /// pos_skeleton_head_checker_right, pos_skeleton_head_checker_left,
        /// pos_skeleton_head_checker and pos_skeleton_head, and the region comes only from the
        /// attribute, never from the alias name.
        /// </summary>
        [FacePointType(PointType.Eye)]
        SPoint14 = 1014,
        [FacePointType(PointType.Eye)]
        SPoint15 = 1015,
        [FacePointType(PointType.Ear)]
        SPoint16 = 1016,
        [FacePointType(PointType.Ear)]
        SPoint17 = 1017,

        /// <summary>
        /// The third block holds 2000 to 2006: two Eye points, one Nose point and four Ear points.
        /// These four, together with 1016 and 1017, are the six Ear-tagged members. AnimalL1 and
        /// AnimalR1 are 2000 and 2001, so they never compare equal to L1 and R1 at 92 and 93.
        /// </summary>
        [FacePointType(PointType.Eye)]
        AFPoint0 = 2000,
        [FacePointType(PointType.Eye)]
        AFPoint1 = 2001,
        /// <summary>
        /// Its alias is the FacePoint member named Nose, value 2002. It is a different point from
        /// NoseTip (30) and NoseTop (27), and it shares only its spelling with PointType.Nose.
        /// </summary>
        [FacePointType(PointType.Nose)]
        AFPoint2 = 2002,
        /// <summary>
        /// The aliases for 2003 to 2006 run EarLTop, EarLBottom, EarRBottom, EarRTop, so on the
        /// right side bottom comes before top: EarRBottom is 2005 and EarRTop is 2006.
        /// </summary>
        [FacePointType(PointType.Ear)]
        AFPoint3 = 2003,
        [FacePointType(PointType.Ear)]
        AFPoint4 = 2004,
        [FacePointType(PointType.Ear)]
        AFPoint5 = 2005,
        [FacePointType(PointType.Ear)]
        AFPoint6 = 2006,

        /// <summary>
        /// The refined block uses 3000 plus the index, so TPoint17 is 3017. Its tags follow the
        /// first block's only in part: 3000 to 3016 are Head as 0 to 16 are, but several later runs
        /// differ.
        /// </summary>
        [FacePointType(PointType.Head)]
        TPoint0 = 3000,
        [FacePointType(PointType.Head)]
        TPoint1 = 3001,
        [FacePointType(PointType.Head)]
        TPoint2 = 3002,
        [FacePointType(PointType.Head)]
        TPoint3 = 3003,
        [FacePointType(PointType.Head)]
        TPoint4 = 3004,
        [FacePointType(PointType.Head)]
        TPoint5 = 3005,
        [FacePointType(PointType.Head)]
        TPoint6 = 3006,
        [FacePointType(PointType.Head)]
        TPoint7 = 3007,
        [FacePointType(PointType.Head)]
        TPoint8 = 3008,
        [FacePointType(PointType.Head)]
        TPoint9 = 3009,
        [FacePointType(PointType.Head)]
        TPoint10 = 3010,
        [FacePointType(PointType.Head)]
        TPoint11 = 3011,
        [FacePointType(PointType.Head)]
        TPoint12 = 3012,
        [FacePointType(PointType.Head)]
        TPoint13 = 3013,
        [FacePointType(PointType.Head)]
        TPoint14 = 3014,
        [FacePointType(PointType.Head)]
        TPoint15 = 3015,
        [FacePointType(PointType.Head)]
        TPoint16 = 3016,
        /// <summary>
        /// 3017 to 3026 are Eyebrow, as 17 to 26 are. Their refined aliases are left_eye_* for 3017
        /// to 3021 and right_eye_* for 3022 to 3026.
        /// </summary>
        [FacePointType(PointType.Eyebrow)]
        TPoint17 = 3017,
        [FacePointType(PointType.Eyebrow)]
        TPoint18 = 3018,
        [FacePointType(PointType.Eyebrow)]
        TPoint19 = 3019,
        [FacePointType(PointType.Eyebrow)]
        TPoint20 = 3020,
        [FacePointType(PointType.Eyebrow)]
        TPoint21 = 3021,
        [FacePointType(PointType.Eyebrow)]
        TPoint22 = 3022,
        [FacePointType(PointType.Eyebrow)]
        TPoint23 = 3023,
        [FacePointType(PointType.Eyebrow)]
        TPoint24 = 3024,
        [FacePointType(PointType.Eyebrow)]
        TPoint25 = 3025,
        [FacePointType(PointType.Eyebrow)]
        TPoint26 = 3026,
        /// <summary>
        /// 3027 to 3035 are all Nose, whereas the first block marks 31, 32, 34 and 35 as Nostrils,
        /// so the refined block has no Nostrils points.
        /// </summary>
        [FacePointType(PointType.Nose)]
        TPoint27 = 3027,
        [FacePointType(PointType.Nose)]
        TPoint28 = 3028,
        [FacePointType(PointType.Nose)]
        TPoint29 = 3029,
        [FacePointType(PointType.Nose)]
        TPoint30 = 3030,
        [FacePointType(PointType.Nose)]
        TPoint31 = 3031,
        [FacePointType(PointType.Nose)]
        TPoint32 = 3032,
        [FacePointType(PointType.Nose)]
        TPoint33 = 3033,
        [FacePointType(PointType.Nose)]
        TPoint34 = 3034,
        [FacePointType(PointType.Nose)]
        TPoint35 = 3035,
        /// <summary>
        /// The block skips from 3035 to 3048. TPoint36 to TPoint47 are not declared, so 3036 to
        /// 3047 are undefined values with no Face30xx or Tattoo_1 alias. From 3048 to 3065 the tag
        /// is Mouth, as it is for 48 to 65.
        /// </summary>
        [FacePointType(PointType.Mouth)]
        TPoint48 = 3048,
        [FacePointType(PointType.Mouth)]
        TPoint49 = 3049,
        [FacePointType(PointType.Mouth)]
        TPoint50 = 3050,
        [FacePointType(PointType.Mouth)]
        TPoint51 = 3051,
        [FacePointType(PointType.Mouth)]
        TPoint52 = 3052,
        [FacePointType(PointType.Mouth)]
        TPoint53 = 3053,
        [FacePointType(PointType.Mouth)]
        TPoint54 = 3054,
        [FacePointType(PointType.Mouth)]
        TPoint55 = 3055,
        [FacePointType(PointType.Mouth)]
        TPoint56 = 3056,
        [FacePointType(PointType.Mouth)]
        TPoint57 = 3057,
        [FacePointType(PointType.Mouth)]
        TPoint58 = 3058,
        [FacePointType(PointType.Mouth)]
        TPoint59 = 3059,
        [FacePointType(PointType.Mouth)]
        TPoint60 = 3060,
        [FacePointType(PointType.Mouth)]
        TPoint61 = 3061,
        [FacePointType(PointType.Mouth)]
        TPoint62 = 3062,
        [FacePointType(PointType.Mouth)]
        TPoint63 = 3063,
        [FacePointType(PointType.Mouth)]
        TPoint64 = 3064,
        [FacePointType(PointType.Mouth)]
        TPoint65 = 3065,
        /// <summary>
        /// 3066 to 3071 are six Nose points, where the first block has Head at 66 to 70 and
        /// UpperEyelid at 71. The nose_* aliases name them from nose_left (3066) to
        /// nose_right_bottom_right (3071).
        /// </summary>
        [FacePointType(PointType.Nose)]
        TPoint66 = 3066,
        [FacePointType(PointType.Nose)]
        TPoint67 = 3067,
        [FacePointType(PointType.Nose)]
        TPoint68 = 3068,
        [FacePointType(PointType.Nose)]
        TPoint69 = 3069,
        [FacePointType(PointType.Nose)]
        TPoint70 = 3070,
        [FacePointType(PointType.Nose)]
        TPoint71 = 3071,
        /// <summary>
        /// Thirty-two Head points, 3072 to 3103. The aliases split them into seven wrinkles_1 names
        /// (3072 to 3078), six wrinkles_3 names (3079 to 3084) and nineteen wrinkles_4 names (3085
        /// to 3103).
        /// </summary>
        [FacePointType(PointType.Head)]
        TPoint72 = 3072,
        [FacePointType(PointType.Head)]
        TPoint73 = 3073,
        [FacePointType(PointType.Head)]
        TPoint74 = 3074,
        [FacePointType(PointType.Head)]
        TPoint75 = 3075,
        [FacePointType(PointType.Head)]
        TPoint76 = 3076,
        [FacePointType(PointType.Head)]
        TPoint77 = 3077,
        [FacePointType(PointType.Head)]
        TPoint78 = 3078,
        [FacePointType(PointType.Head)]
        TPoint79 = 3079,
        [FacePointType(PointType.Head)]
        TPoint80 = 3080,
        [FacePointType(PointType.Head)]
        TPoint81 = 3081,
        [FacePointType(PointType.Head)]
        TPoint82 = 3082,
        [FacePointType(PointType.Head)]
        TPoint83 = 3083,
        [FacePointType(PointType.Head)]
        TPoint84 = 3084,
        [FacePointType(PointType.Head)]
        TPoint85 = 3085,
        [FacePointType(PointType.Head)]
        TPoint86 = 3086,
        [FacePointType(PointType.Head)]
        TPoint87 = 3087,
        [FacePointType(PointType.Head)]
        TPoint88 = 3088,
        [FacePointType(PointType.Head)]
        TPoint89 = 3089,
        [FacePointType(PointType.Head)]
        TPoint90 = 3090,
        [FacePointType(PointType.Head)]
        TPoint91 = 3091,
        [FacePointType(PointType.Head)]
        TPoint92 = 3092,
        [FacePointType(PointType.Head)]
        TPoint93 = 3093,
        [FacePointType(PointType.Head)]
        TPoint94 = 3094,
        [FacePointType(PointType.Head)]
        TPoint95 = 3095,
        [FacePointType(PointType.Head)]
        TPoint96 = 3096,
        [FacePointType(PointType.Head)]
        TPoint97 = 3097,
        [FacePointType(PointType.Head)]
        TPoint98 = 3098,
        [FacePointType(PointType.Head)]
        TPoint99 = 3099,
        [FacePointType(PointType.Head)]
        TPoint100 = 3100,
        [FacePointType(PointType.Head)]
        TPoint101 = 3101,
        [FacePointType(PointType.Head)]
        TPoint102 = 3102,
        [FacePointType(PointType.Head)]
        TPoint103 = 3103,
        /// <summary>
        /// Twenty-six Eye points, 3104 to 3129, which end the block. Their
        /// local_highlight_full_part aliases number from 39, so part N is 3065 plus N: part_39 is
        /// 3104 and part_64 is 3129.
        /// </summary>
        [FacePointType(PointType.Eye)]
        TPoint104 = 3104,
        [FacePointType(PointType.Eye)]
        TPoint105 = 3105,
        [FacePointType(PointType.Eye)]
        TPoint106 = 3106,
        [FacePointType(PointType.Eye)]
        TPoint107 = 3107,
        [FacePointType(PointType.Eye)]
        TPoint108 = 3108,
        [FacePointType(PointType.Eye)]
        TPoint109 = 3109,
        [FacePointType(PointType.Eye)]
        TPoint110 = 3110,
        [FacePointType(PointType.Eye)]
        TPoint111 = 3111,
        [FacePointType(PointType.Eye)]
        TPoint112 = 3112,
        [FacePointType(PointType.Eye)]
        TPoint113 = 3113,
        [FacePointType(PointType.Eye)]
        TPoint114 = 3114,
        [FacePointType(PointType.Eye)]
        TPoint115 = 3115,
        [FacePointType(PointType.Eye)]
        TPoint116 = 3116,
        [FacePointType(PointType.Eye)]
        TPoint117 = 3117,
        [FacePointType(PointType.Eye)]
        TPoint118 = 3118,
        [FacePointType(PointType.Eye)]
        TPoint119 = 3119,
        [FacePointType(PointType.Eye)]
        TPoint120 = 3120,
        [FacePointType(PointType.Eye)]
        TPoint121 = 3121,
        [FacePointType(PointType.Eye)]
        TPoint122 = 3122,
        [FacePointType(PointType.Eye)]
        TPoint123 = 3123,
        [FacePointType(PointType.Eye)]
        TPoint124 = 3124,
        [FacePointType(PointType.Eye)]
        TPoint125 = 3125,
        [FacePointType(PointType.Eye)]
        TPoint126 = 3126,
        [FacePointType(PointType.Eye)]
        TPoint127 = 3127,
        /// <summary>
        /// 3128 and 3129 have no Tattoo_1 alias. Tattoo_LeftPupil and RefinedMouthUpperlip are
        /// 3129, and Tattoo_RightPupil and RefinedMouthJawshut are 3128, so here the left name
        /// takes the higher value, while LeftPupil (92) is below RightPupil (93).
        /// </summary>
        [FacePointType(PointType.Eye)]
        TPoint128 = 3128,
        [FacePointType(PointType.Eye)]
        TPoint129 = 3129,
        // The names that the point generators and the core use for the points above (the face
        // generator lists them in the order of Point0..Point93, the skeleton one in the order of
        // SPoint0..SPoint17, the animal one in AFPoint0..AFPoint6, the refined one in TPoint0..TPoint129).
        Bottom = Point0,
        /// <summary>
        /// Each member from here on names an existing value and declares no attribute of its own. A
        /// FacePointType lookup through an alias field therefore finds nothing even though the
        /// value is tagged, because the tag sits only on the base member's field. C1 to C15 map to
        /// 1 to 15.
        /// </summary>
        C1 = Point1,
        C2 = Point2,
        C3 = Point3,
        C4 = Point4,
        C5 = Point5,
        C6 = Point6,
        C7 = Point7,
        C8 = Point8,
        C9 = Point9,
        C10 = Point10,
        C11 = Point11,
        C12 = Point12,
        C13 = Point13,
        C14 = Point14,
        C15 = Point15,
        Top = Point16,
        /// <summary>
        /// F1 to F10 alias 17 to 26. Since they also equal Face17 to Face26, a dictionary keyed by
        /// FacePoint treats F1, Point17 and Face17 as one key.
        /// </summary>
        F1 = Point17,
        F2 = Point18,
        F3 = Point19,
        F4 = Point20,
        F5 = Point21,
        F6 = Point22,
        F7 = Point23,
        F8 = Point24,
        F9 = Point25,
        F10 = Point26,
        /// <summary>
        /// N1 to N9 alias 27 to 35 in order, crossing the Nose and Nostrils tags; N5 is 31, a
        /// Nostrils point, while N7 is 33, a Nose point.
        /// </summary>
        N1 = Point27,
        N2 = Point28,
        N3 = Point29,
        N4 = Point30,
        N5 = Point31,
        N6 = Point32,
        N7 = Point33,
        N8 = Point34,
        N9 = Point35,
        /// <summary>
        /// E1 to E12 cover the Eye run 36 to 47, and E13 to E20 further down cover the UpperEyelid
        /// run 71 to 78.
        /// </summary>
        E1 = Point36,
        E2 = Point37,
        E3 = Point38,
        E4 = Point39,
        E5 = Point40,
        E6 = Point41,
        E7 = Point42,
        E8 = Point43,
        E9 = Point44,
        E10 = Point45,
        E11 = Point46,
        E12 = Point47,
        /// <summary>
        /// S1 is 48 and S18 is 65; S7 (54) is the same value as LipsRightCorner, and S1 the same as
        /// LipsLeftCorner.
        /// </summary>
        S1 = Point48,
        S2 = Point49,
        S3 = Point50,
        S4 = Point51,
        S5 = Point52,
        S6 = Point53,
        S7 = Point54,
        S8 = Point55,
        S9 = Point56,
        S10 = Point57,
        S11 = Point58,
        S12 = Point59,
        S13 = Point60,
        S14 = Point61,
        S15 = Point62,
        S16 = Point63,
        S17 = Point64,
        S18 = Point65,
        /// <summary>
        /// EP1 to EP5 are 66 to 70, the second Head run.
        /// </summary>
        EP1 = Point66,
        EP2 = Point67,
        EP3 = Point68,
        EP4 = Point69,
        EP5 = Point70,
        /// <summary>
        /// E13 to E20 follow E12 (47) only in name; their values jump to 71 to 78.
        /// </summary>
        E13 = Point71,
        E14 = Point72,
        E15 = Point73,
        E16 = Point74,
        E17 = Point75,
        E18 = Point76,
        E19 = Point77,
        E20 = Point78,
        L2 = Point79,
        L3 = Point80,
        L4 = Point81,
        R2 = Point82,
        R3 = Point83,
        R4 = Point84,
        L5 = Point85,
        R5 = Point86,
        /// <summary>
        /// T1 to T5 are 87 to 91, the third Head run.
        /// </summary>
        T1 = Point87,
        T2 = Point88,
        T3 = Point89,
        T4 = Point90,
        T5 = Point91,
        /// <summary>
        /// L1 and R1 are declared after T5 although their values, 92 and 93, are the block's
        /// highest; where an alias is declared has no effect on its value.
        /// </summary>
        L1 = Point92,
        R1 = Point93,
        /// <summary>
        /// The skeleton aliases follow SPoint0 to SPoint17 one for one in declaration order, so
        /// pos_skeleton_neck is 1001 and pos_skeleton_head is 1017.
        /// </summary>
        pos_skeleton_head_checker_top = SPoint0,
        pos_skeleton_neck = SPoint1,
        pos_skeleton_right_shoulder_checker = SPoint2,
        pos_skeleton_right_shoulder = SPoint3,
        pos_skeleton_right_shoulder_checker_bottom = SPoint4,
        pos_skeleton_left_shoulder_checker = SPoint5,
        pos_skeleton_left_shoulder = SPoint6,
        pos_skeleton_left_shoulder_checker_bottom = SPoint7,
        pos_skeleton_spine = SPoint8,
        pos_skeleton_feet_checker_right = SPoint9,
        pos_skeleton_right_feet_checker = SPoint10,
        pos_skeleton_pelvis_up = SPoint11,
        pos_skeleton_feet_checker_left = SPoint12,
        pos_skeleton_left_feet_checker = SPoint13,
        pos_skeleton_head_checker_right = SPoint14,
        pos_skeleton_head_checker_left = SPoint15,
        pos_skeleton_head_checker = SPoint16,
        pos_skeleton_head = SPoint17,
        AnimalL1 = AFPoint0,
        AnimalR1 = AFPoint1,
        Nose = AFPoint2,
        EarLTop = AFPoint3,
        EarLBottom = AFPoint4,
        EarRBottom = AFPoint5,
        EarRTop = AFPoint6,
        /// <summary>
        /// The refined aliases walk 3000 to 3129 in index order and skip the 3036 to 3047 gap.
        /// collar_* covers the seventeen Head points 3000 to 3016, from collar_left_top_end to
        /// collar_right_top_end.
        /// </summary>
        collar_left_top_end = TPoint0,
        collar_left_middle = TPoint1,
        collar_left_bottom_start = TPoint2,
        collar_left_bottom = TPoint3,
        collar_left_bottom_end = TPoint4,
        collar_bottom_left = TPoint5,
        collar_left = TPoint6,
        collar_left_neck = TPoint7,
        collar_neck_middle = TPoint8,
        collar_right_neck = TPoint9,
        collar_right = TPoint10,
        collar_right_bottom = TPoint11,
        collar_right_bottom_end = TPoint12,
        collar_right_bottom_start = TPoint13,
        collar_right_middle = TPoint14,
        collar_right_top_start = TPoint15,
        collar_right_top_end = TPoint16,
        left_eye_top_left = TPoint17,
        left_eye_top = TPoint18,
        left_eye_top_right = TPoint19,
        left_eye_bottom_right = TPoint20,
        left_eye_bottom_right_corner = TPoint21,
        right_eye_bottom_left_corner = TPoint22,
        right_eye_bottom_left = TPoint23,
        right_eye_bottom_right = TPoint24,
        right_eye_top_left = TPoint25,
        right_eye_top_right = TPoint26,
        /// <summary>
        /// The face_* names cover 3027 to 3035 and must be used as spelled, face_left_evebrow
        /// (3031) included, because Enum.Parse matches the exact text. face_chin is 3030, the same
        /// value as Tattoo_NoseTip.
        /// </summary>
        face_eyes_middle = TPoint27,
        face_middle = TPoint28,
        face_bottom = TPoint29,
        face_chin = TPoint30,
        face_left_evebrow = TPoint31,
        face_eye_left_middle = TPoint32,
        face_eye_middle_end_left = TPoint33,
        face_eye_middle_end_right = TPoint34,
        face_right_eyebrow = TPoint35,
        /// <summary>
        /// mouth_left is 3048 and mouth_right is 3054, the same offsets as LipsLeftCorner (48) and
        /// LipsRightCorner (54). RefinedEyeLeftShadedWhiteCenter and
        /// RefinedEyeRightShadedWhiteCenter share these two values.
        /// </summary>
        mouth_left = TPoint48,
        mouth_upper_outer_left = TPoint49,
        mouth_upper_outer_middle_left = TPoint50,
        mouth_upper_outer_middle = TPoint51,
        mouth_upper_outer_middle_right = TPoint52,
        mouth_upper_outer_right = TPoint53,
        mouth_right = TPoint54,
        mouth_lower_outer_right = TPoint55,
        mouth_lower_outer_middle_right = TPoint56,
        mouth_lower_outer_middle = TPoint57,
        mouth_lower_outer_middle_left = TPoint58,
        mouth_lower_outer_left = TPoint59,
        mouth_upper_inner_left = TPoint60,
        mouth_upper_inner_middle = TPoint61,
        mouth_upper_inner_right = TPoint62,
        mouth_lower_inner_right = TPoint63,
        mouth_lower_inner_middle = TPoint64,
        mouth_lower_inner_left = TPoint65,
        nose_left = TPoint66,
        nose_left_bottom = TPoint67,
        nose_bottom = TPoint68,
        nose_right_bottom = TPoint69,
        nose_right = TPoint70,
        nose_right_bottom_right = TPoint71,
        wrinkles_1_top_left = TPoint72,
        wrinkles_1_middle_left = TPoint73,
        wrinkles_1_bottom_left = TPoint74,
        wrinkles_1_bottom = TPoint75,
        wrinkles_1_bottom_right = TPoint76,
        wrinkles_1_top_right = TPoint77,
        wrinkles_1_middle = TPoint78,
        wrinkles_3_top_left = TPoint79,
        wrinkles_3_bottom_left = TPoint80,
        wrinkles_3_bottom = TPoint81,
        wrinkles_3_middle_right = TPoint82,
        wrinkles_3_right_middle = TPoint83,
        wrinkles_3_right = TPoint84,
        wrinkles_4_left = TPoint85,
        wrinkles_4_left_bottom = TPoint86,
        wrinkles_4_bottom_left = TPoint87,
        wrinkles_4_bottom = TPoint88,
        wrinkles_4_right_bottom = TPoint89,
        wrinkles_4_right_bottom_right = TPoint90,
        wrinkles_4_top_left_top = TPoint91,
        wrinkles_4_top_left = TPoint92,
        wrinkles_4_top = TPoint93,
        wrinkles_4_top_right = TPoint94,
        wrinkles_4_right_top = TPoint95,
        wrinkles_4_right_right_top = TPoint96,
        wrinkles_4_right_right = TPoint97,
        wrinkles_4_right_right_bottom = TPoint98,
        wrinkles_4_right_bottom_bottom = TPoint99,
        wrinkles_4_bottom_right = TPoint100,
        wrinkles_4_bottom_left_bottom = TPoint101,
        wrinkles_4_left_bottom_left = TPoint102,
        wrinkles_4_left_left = TPoint103,
        local_highlight_full_part_39 = TPoint104,
        local_highlight_full_part_40 = TPoint105,
        local_highlight_full_part_41 = TPoint106,
        local_highlight_full_part_42 = TPoint107,
        local_highlight_full_part_43 = TPoint108,
        local_highlight_full_part_44 = TPoint109,
        local_highlight_full_part_45 = TPoint110,
        local_highlight_full_part_46 = TPoint111,
        local_highlight_full_part_47 = TPoint112,
        local_highlight_full_part_48 = TPoint113,
        local_highlight_full_part_49 = TPoint114,
        local_highlight_full_part_50 = TPoint115,
        local_highlight_full_part_51 = TPoint116,
        local_highlight_full_part_52 = TPoint117,
        local_highlight_full_part_53 = TPoint118,
        local_highlight_full_part_54 = TPoint119,
        local_highlight_full_part_55 = TPoint120,
        local_highlight_full_part_56 = TPoint121,
        local_highlight_full_part_57 = TPoint122,
        local_highlight_full_part_58 = TPoint123,
        local_highlight_full_part_59 = TPoint124,
        local_highlight_full_part_60 = TPoint125,
        local_highlight_full_part_61 = TPoint126,
        local_highlight_full_part_62 = TPoint127,
        local_highlight_full_part_63 = TPoint128,
        local_highlight_full_part_64 = TPoint129,
        /// <summary>
        /// A second full name set for the refined block. The unsuffixed Tattoo_1 name is 3000, and
        /// otherwise the suffix equals the TPoint index, so suffix 48 is 3048. Suffixes 36 to 47
        /// are absent, like their values, and the set stops at 127. ToString on 3000 may therefore
        /// yield collar_left_top_end, this name, TPoint0 or Face3000.
        /// </summary>
        Tattoo_1_Закрашенный_овал = TPoint0,
        Tattoo_1_Закрашенный_овал_1 = TPoint1,
        Tattoo_1_Закрашенный_овал_2 = TPoint2,
        Tattoo_1_Закрашенный_овал_3 = TPoint3,
        Tattoo_1_Закрашенный_овал_4 = TPoint4,
        Tattoo_1_Закрашенный_овал_5 = TPoint5,
        Tattoo_1_Закрашенный_овал_6 = TPoint6,
        Tattoo_1_Закрашенный_овал_7 = TPoint7,
        Tattoo_1_Закрашенный_овал_8 = TPoint8,
        Tattoo_1_Закрашенный_овал_9 = TPoint9,
        Tattoo_1_Закрашенный_овал_10 = TPoint10,
        Tattoo_1_Закрашенный_овал_11 = TPoint11,
        Tattoo_1_Закрашенный_овал_12 = TPoint12,
        Tattoo_1_Закрашенный_овал_13 = TPoint13,
        Tattoo_1_Закрашенный_овал_14 = TPoint14,
        Tattoo_1_Закрашенный_овал_15 = TPoint15,
        Tattoo_1_Закрашенный_овал_16 = TPoint16,
        Tattoo_1_Закрашенный_овал_17 = TPoint17,
        Tattoo_1_Закрашенный_овал_18 = TPoint18,
        Tattoo_1_Закрашенный_овал_19 = TPoint19,
        Tattoo_1_Закрашенный_овал_20 = TPoint20,
        Tattoo_1_Закрашенный_овал_21 = TPoint21,
        Tattoo_1_Закрашенный_овал_22 = TPoint22,
        Tattoo_1_Закрашенный_овал_23 = TPoint23,
        Tattoo_1_Закрашенный_овал_24 = TPoint24,
        Tattoo_1_Закрашенный_овал_25 = TPoint25,
        Tattoo_1_Закрашенный_овал_26 = TPoint26,
        Tattoo_1_Закрашенный_овал_27 = TPoint27,
        Tattoo_1_Закрашенный_овал_28 = TPoint28,
        Tattoo_1_Закрашенный_овал_29 = TPoint29,
        Tattoo_1_Закрашенный_овал_30 = TPoint30,
        Tattoo_1_Закрашенный_овал_31 = TPoint31,
        Tattoo_1_Закрашенный_овал_32 = TPoint32,
        Tattoo_1_Закрашенный_овал_33 = TPoint33,
        Tattoo_1_Закрашенный_овал_34 = TPoint34,
        Tattoo_1_Закрашенный_овал_35 = TPoint35,
        Tattoo_1_Закрашенный_овал_48 = TPoint48,
        Tattoo_1_Закрашенный_овал_49 = TPoint49,
        Tattoo_1_Закрашенный_овал_50 = TPoint50,
        Tattoo_1_Закрашенный_овал_51 = TPoint51,
        Tattoo_1_Закрашенный_овал_52 = TPoint52,
        Tattoo_1_Закрашенный_овал_53 = TPoint53,
        Tattoo_1_Закрашенный_овал_54 = TPoint54,
        Tattoo_1_Закрашенный_овал_55 = TPoint55,
        Tattoo_1_Закрашенный_овал_56 = TPoint56,
        Tattoo_1_Закрашенный_овал_57 = TPoint57,
        Tattoo_1_Закрашенный_овал_58 = TPoint58,
        Tattoo_1_Закрашенный_овал_59 = TPoint59,
        Tattoo_1_Закрашенный_овал_60 = TPoint60,
        Tattoo_1_Закрашенный_овал_61 = TPoint61,
        Tattoo_1_Закрашенный_овал_62 = TPoint62,
        Tattoo_1_Закрашенный_овал_63 = TPoint63,
        Tattoo_1_Закрашенный_овал_64 = TPoint64,
        Tattoo_1_Закрашенный_овал_65 = TPoint65,
        Tattoo_1_Закрашенный_овал_66 = TPoint66,
        Tattoo_1_Закрашенный_овал_67 = TPoint67,
        Tattoo_1_Закрашенный_овал_68 = TPoint68,
        Tattoo_1_Закрашенный_овал_69 = TPoint69,
        Tattoo_1_Закрашенный_овал_70 = TPoint70,
        Tattoo_1_Закрашенный_овал_71 = TPoint71,
        Tattoo_1_Закрашенный_овал_72 = TPoint72,
        Tattoo_1_Закрашенный_овал_73 = TPoint73,
        Tattoo_1_Закрашенный_овал_74 = TPoint74,
        Tattoo_1_Закрашенный_овал_75 = TPoint75,
        Tattoo_1_Закрашенный_овал_76 = TPoint76,
        Tattoo_1_Закрашенный_овал_77 = TPoint77,
        Tattoo_1_Закрашенный_овал_78 = TPoint78,
        Tattoo_1_Закрашенный_овал_79 = TPoint79,
        Tattoo_1_Закрашенный_овал_80 = TPoint80,
        Tattoo_1_Закрашенный_овал_81 = TPoint81,
        Tattoo_1_Закрашенный_овал_82 = TPoint82,
        Tattoo_1_Закрашенный_овал_83 = TPoint83,
        Tattoo_1_Закрашенный_овал_84 = TPoint84,
        Tattoo_1_Закрашенный_овал_85 = TPoint85,
        Tattoo_1_Закрашенный_овал_86 = TPoint86,
        Tattoo_1_Закрашенный_овал_87 = TPoint87,
        Tattoo_1_Закрашенный_овал_88 = TPoint88,
        Tattoo_1_Закрашенный_овал_89 = TPoint89,
        Tattoo_1_Закрашенный_овал_90 = TPoint90,
        Tattoo_1_Закрашенный_овал_91 = TPoint91,
        Tattoo_1_Закрашенный_овал_92 = TPoint92,
        Tattoo_1_Закрашенный_овал_93 = TPoint93,
        Tattoo_1_Закрашенный_овал_94 = TPoint94,
        Tattoo_1_Закрашенный_овал_95 = TPoint95,
        Tattoo_1_Закрашенный_овал_96 = TPoint96,
        Tattoo_1_Закрашенный_овал_97 = TPoint97,
        Tattoo_1_Закрашенный_овал_98 = TPoint98,
        Tattoo_1_Закрашенный_овал_99 = TPoint99,
        Tattoo_1_Закрашенный_овал_100 = TPoint100,
        Tattoo_1_Закрашенный_овал_101 = TPoint101,
        Tattoo_1_Закрашенный_овал_102 = TPoint102,
        Tattoo_1_Закрашенный_овал_103 = TPoint103,
        Tattoo_1_Закрашенный_овал_104 = TPoint104,
        Tattoo_1_Закрашенный_овал_105 = TPoint105,
        Tattoo_1_Закрашенный_овал_106 = TPoint106,
        Tattoo_1_Закрашенный_овал_107 = TPoint107,
        Tattoo_1_Закрашенный_овал_108 = TPoint108,
        Tattoo_1_Закрашенный_овал_109 = TPoint109,
        Tattoo_1_Закрашенный_овал_110 = TPoint110,
        Tattoo_1_Закрашенный_овал_111 = TPoint111,
        Tattoo_1_Закрашенный_овал_112 = TPoint112,
        Tattoo_1_Закрашенный_овал_113 = TPoint113,
        Tattoo_1_Закрашенный_овал_114 = TPoint114,
        Tattoo_1_Закрашенный_овал_115 = TPoint115,
        Tattoo_1_Закрашенный_овал_116 = TPoint116,
        Tattoo_1_Закрашенный_овал_117 = TPoint117,
        Tattoo_1_Закрашенный_овал_118 = TPoint118,
        Tattoo_1_Закрашенный_овал_119 = TPoint119,
        Tattoo_1_Закрашенный_овал_120 = TPoint120,
        Tattoo_1_Закрашенный_овал_121 = TPoint121,
        Tattoo_1_Закрашенный_овал_122 = TPoint122,
        Tattoo_1_Закрашенный_овал_123 = TPoint123,
        Tattoo_1_Закрашенный_овал_124 = TPoint124,
        Tattoo_1_Закрашенный_овал_125 = TPoint125,
        Tattoo_1_Закрашенный_овал_126 = TPoint126,
        Tattoo_1_Закрашенный_овал_127 = TPoint127,
        /// <summary>
        /// Face0 to Face93 repeat Point0 to Point93, so in this range the number in a Face name is
        /// its value: Face8 is 8, the same as Chin.
        /// </summary>
        Face0 = Point0,
        Face1 = Point1,
        Face2 = Point2,
        Face3 = Point3,
        Face4 = Point4,
        Face5 = Point5,
        Face6 = Point6,
        Face7 = Point7,
        Face8 = Point8,
        Face9 = Point9,
        Face10 = Point10,
        Face11 = Point11,
        Face12 = Point12,
        Face13 = Point13,
        Face14 = Point14,
        Face15 = Point15,
        Face16 = Point16,
        Face17 = Point17,
        Face18 = Point18,
        Face19 = Point19,
        Face20 = Point20,
        Face21 = Point21,
        Face22 = Point22,
        Face23 = Point23,
        Face24 = Point24,
        Face25 = Point25,
        Face26 = Point26,
        Face27 = Point27,
        Face28 = Point28,
        Face29 = Point29,
        Face30 = Point30,
        Face31 = Point31,
        Face32 = Point32,
        Face33 = Point33,
        Face34 = Point34,
        Face35 = Point35,
        Face36 = Point36,
        Face37 = Point37,
        Face38 = Point38,
        Face39 = Point39,
        Face40 = Point40,
        Face41 = Point41,
        Face42 = Point42,
        Face43 = Point43,
        Face44 = Point44,
        Face45 = Point45,
        Face46 = Point46,
        Face47 = Point47,
        Face48 = Point48,
        Face49 = Point49,
        Face50 = Point50,
        Face51 = Point51,
        Face52 = Point52,
        Face53 = Point53,
        Face54 = Point54,
        Face55 = Point55,
        Face56 = Point56,
        Face57 = Point57,
        Face58 = Point58,
        Face59 = Point59,
        Face60 = Point60,
        Face61 = Point61,
        Face62 = Point62,
        Face63 = Point63,
        Face64 = Point64,
        Face65 = Point65,
        Face66 = Point66,
        Face67 = Point67,
        Face68 = Point68,
        Face69 = Point69,
        Face70 = Point70,
        Face71 = Point71,
        Face72 = Point72,
        Face73 = Point73,
        Face74 = Point74,
        Face75 = Point75,
        Face76 = Point76,
        Face77 = Point77,
        Face78 = Point78,
        Face79 = Point79,
        Face80 = Point80,
        Face81 = Point81,
        Face82 = Point82,
        Face83 = Point83,
        Face84 = Point84,
        Face85 = Point85,
        Face86 = Point86,
        Face87 = Point87,
        Face88 = Point88,
        Face89 = Point89,
        Face90 = Point90,
        Face91 = Point91,
        Face92 = Point92,
        Face93 = Point93,
        /// <summary>
        /// From Face3000 on, the number in the name is the value itself rather than the TPoint
        /// index, so Face3048 is TPoint48. Names for 3036 to 3047 are absent, so Enum.Parse throws
        /// for "Face3040" while Enum.TryParse returns false.
        /// </summary>
        Face3000 = TPoint0,
        Face3001 = TPoint1,
        Face3002 = TPoint2,
        Face3003 = TPoint3,
        Face3004 = TPoint4,
        Face3005 = TPoint5,
        Face3006 = TPoint6,
        Face3007 = TPoint7,
        Face3008 = TPoint8,
        Face3009 = TPoint9,
        Face3010 = TPoint10,
        Face3011 = TPoint11,
        Face3012 = TPoint12,
        Face3013 = TPoint13,
        Face3014 = TPoint14,
        Face3015 = TPoint15,
        Face3016 = TPoint16,
        Face3017 = TPoint17,
        Face3018 = TPoint18,
        Face3019 = TPoint19,
        Face3020 = TPoint20,
        Face3021 = TPoint21,
        Face3022 = TPoint22,
        Face3023 = TPoint23,
        Face3024 = TPoint24,
        Face3025 = TPoint25,
        Face3026 = TPoint26,
        Face3027 = TPoint27,
        Face3028 = TPoint28,
        Face3029 = TPoint29,
        Face3030 = TPoint30,
        Face3031 = TPoint31,
        Face3032 = TPoint32,
        Face3033 = TPoint33,
        Face3034 = TPoint34,
        Face3035 = TPoint35,
        Face3048 = TPoint48,
        Face3049 = TPoint49,
        Face3050 = TPoint50,
        Face3051 = TPoint51,
        Face3052 = TPoint52,
        Face3053 = TPoint53,
        Face3054 = TPoint54,
        Face3055 = TPoint55,
        Face3056 = TPoint56,
        Face3057 = TPoint57,
        Face3058 = TPoint58,
        Face3059 = TPoint59,
        Face3060 = TPoint60,
        Face3061 = TPoint61,
        Face3062 = TPoint62,
        Face3063 = TPoint63,
        Face3064 = TPoint64,
        Face3065 = TPoint65,
        Face3066 = TPoint66,
        Face3067 = TPoint67,
        Face3068 = TPoint68,
        Face3069 = TPoint69,
        Face3070 = TPoint70,
        Face3071 = TPoint71,
        Face3072 = TPoint72,
        Face3073 = TPoint73,
        Face3074 = TPoint74,
        Face3075 = TPoint75,
        Face3076 = TPoint76,
        Face3077 = TPoint77,
        Face3078 = TPoint78,
        Face3079 = TPoint79,
        Face3080 = TPoint80,
        Face3081 = TPoint81,
        Face3082 = TPoint82,
        Face3083 = TPoint83,
        Face3084 = TPoint84,
        Face3085 = TPoint85,
        Face3086 = TPoint86,
        Face3087 = TPoint87,
        Face3088 = TPoint88,
        Face3089 = TPoint89,
        Face3090 = TPoint90,
        Face3091 = TPoint91,
        Face3092 = TPoint92,
        Face3093 = TPoint93,
        Face3094 = TPoint94,
        Face3095 = TPoint95,
        Face3096 = TPoint96,
        Face3097 = TPoint97,
        Face3098 = TPoint98,
        Face3099 = TPoint99,
        Face3100 = TPoint100,
        Face3101 = TPoint101,
        Face3102 = TPoint102,
        Face3103 = TPoint103,
        Face3104 = TPoint104,
        Face3105 = TPoint105,
        Face3106 = TPoint106,
        Face3107 = TPoint107,
        Face3108 = TPoint108,
        Face3109 = TPoint109,
        Face3110 = TPoint110,
        Face3111 = TPoint111,
        Face3112 = TPoint112,
        Face3113 = TPoint113,
        Face3114 = TPoint114,
        Face3115 = TPoint115,
        Face3116 = TPoint116,
        Face3117 = TPoint117,
        Face3118 = TPoint118,
        Face3119 = TPoint119,
        Face3120 = TPoint120,
        Face3121 = TPoint121,
        Face3122 = TPoint122,
        Face3123 = TPoint123,
        Face3124 = TPoint124,
        Face3125 = TPoint125,
        Face3126 = TPoint126,
        Face3127 = TPoint127,
        Face3128 = TPoint128,
        Face3129 = TPoint129,
        // Named points: eye centres (the left one is left in the picture), mouth corners, chin, nose.
        // The face editor's default positions name the eye centres MouthUpperlip/MouthJawshut and the
        // mouth corners EyeLeft/RightShadedWhiteCenter: its "eyes only" position aims at the eyes' height.
        LeftEyeCenter = Point92,
        /// <summary>
        /// Three name pairs here, LeftEyeCenter/RightEyeCenter, EyeLeftCenter/EyeRightCenter and
        /// LeftPupil/RightPupil, all equal 92 and 93, so they compare equal to each other and to L1
        /// and R1.
        /// </summary>
        RightEyeCenter = Point93,
        EyeLeftCenter = Point92,
        EyeRightCenter = Point93,
        LeftPupil = Point92,
        RightPupil = Point93,
        LipsLeftCorner = Point48,
        LipsRightCorner = Point54,
        /// <summary>
        /// Chin and Contour_Chin are 8, the centre of the 0 to 16 Head run.
        /// </summary>
        Chin = Point8,
        NoseTip = Point30,
        NoseTop = Point27,
        /// <summary>
        /// Contour_Start and Contour_HeadTop equal Bottom (0) and Top (16); Contour_Start is also
        /// default(FacePoint).
        /// </summary>
        Contour_Start = Point0,
        Contour_HeadTop = Point16,
        Contour_Chin = Point8,
        ContourHtsCustom_FacebuilderTop = Point89,
        /// <summary>
        /// MouthUpperlip and MouthJawshut are the Eye-tagged 92 and 93, and
        /// EyeLeftShadedWhiteCenter and EyeRightShadedWhiteCenter are the Mouth-tagged 48 and 54.
        /// The tag stored for their values is therefore Eye for the first pair and Mouth for the
        /// second, whatever the names say.
        /// </summary>
        MouthUpperlip = Point92,
        MouthJawshut = Point93,
        EyeLeftShadedWhiteCenter = Point48,
        EyeRightShadedWhiteCenter = Point54,
        /// <summary>
        /// Tattoo_LeftPupil and Tattoo_RightPupil are 3129 and 3128, both tagged Eye.
        /// </summary>
        Tattoo_LeftPupil = TPoint129,
        Tattoo_RightPupil = TPoint128,
        /// <summary>
        /// Tattoo_Chin (3008) and Tattoo_NoseTip (3030) sit in the refined block at the indices of
        /// Chin (8) and NoseTip (30); 3008 is Head-tagged and 3030 Nose-tagged.
        /// </summary>
        Tattoo_Chin = TPoint8,
        Tattoo_NoseTip = TPoint30,
        /// <summary>
        /// RefinedMouthUpperlip and RefinedMouthJawshut repeat the first block's pattern on refined
        /// values, pointing at the Eye-tagged 3129 and 3128.
        /// </summary>
        RefinedMouthUpperlip = TPoint129,
        RefinedMouthJawshut = TPoint128,
        RefinedEyeLeftShadedWhiteCenter = TPoint48,
        RefinedEyeRightShadedWhiteCenter = TPoint54,
        // Points the face editor's view leaves out; no generator lists them.
        [FacePointType(PointType.Head)]
        頭_主 = 9000,
        /// <summary>
        /// 9000 and 9001 are base members with the Head tag and no alias. They are the highest
        /// values, so any ordering by value puts them last.
        /// </summary>
        [FacePointType(PointType.Head)]
        顔_基準 = 9001,
    }

    /// <summary>
    /// Lists the regions that the FacePointType attributes use. Head to Neck take 0 to 11 in
    /// declaration order, so default(PointType) is Head. Every later member aliases one of these
    /// twelve, so a switch can carry only one name per region, and ToString of a value may return
    /// any of its names.
    /// </summary>
    public enum PointType
    {
        Head,
        Eye,
        UpperEyelid,
        Eyebrow,
        Nose,
        /// <summary>
        /// Nostrils is used only by 31, 32, 34 and 35.
        /// </summary>
        Nostrils,
        Mouth,
        /// <summary>
        /// NasolabialTriangle (7) is used only by 81 and 82, and SmileTriangle and
        /// LipBoundaryTopPoint below are the same value.
        /// </summary>
        NasolabialTriangle,
        Hand,
        Leg,
        Ear,
        /// <summary>
        /// Neck (11), the last base value, is used only by 1001.
        /// </summary>
        Neck,

        // The plural names the core uses
        Eyes = Eye,
        /// <summary>
        /// Each of these equals its base, so Eyes is 1 like Eye. Head, Nose, Nostrils, Mouth and
        /// Neck get no name here, and NasolabialTriangle's is SmileTriangle.
        /// </summary>
        UpperEyelids = UpperEyelid,
        Eyebrows = Eyebrow,
        SmileTriangle = NasolabialTriangle,
        Hands = Hand,
        Legs = Leg,
        Ears = Ear,

        // The names the Mac colour provider uses (it gives nostrils, upper eyelids, ears and the
        // nasolabial triangle the colours of the nose, the eyes, the hands and the neck)
        RoundPoint = Head,
        /// <summary>
        /// This set renames all twelve regions in base order, from RoundPoint 0 to
        /// FinalBoundaryTopPoint 11, so Eye answers to three names and Head to two.
        /// </summary>
        EyeLowestPoint = Eye,
        EyelashLowestPoint = UpperEyelid,
        BrowsMedialLowestPoint = Eyebrow,
        NosePoint = Nose,
        NoseLowestPoint = Nostrils,
        MouthPoint = Mouth,
        LipBoundaryTopPoint = NasolabialTriangle,
        /// <summary>
        /// UnknownPoint is Hand (8) and CenterIris is Ear (10); no member of this enum lies outside
        /// 0 to 11.
        /// </summary>
        UnknownPoint = Hand,
        FinalBoundaryBottom = Leg,
        CenterIris = Ear,
        FinalBoundaryTopPoint = Neck
    }
}
