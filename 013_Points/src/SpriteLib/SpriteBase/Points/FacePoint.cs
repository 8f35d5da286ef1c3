namespace SpriteLib
{
    public enum FacePoint
    {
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
        [FacePointType(PointType.Nose)]
        Point27,
        [FacePointType(PointType.Nose)]
        Point28,
        [FacePointType(PointType.Nose)]
        Point29,
        [FacePointType(PointType.Nose)]
        Point30,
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
        [FacePointType(PointType.Eye)]
        Point92,
        [FacePointType(PointType.Eye)]
        Point93,

        [FacePointType(PointType.Nose)]
        SPoint0 = 1000,
        [FacePointType(PointType.Neck)]
        SPoint1 = 1001,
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
        [FacePointType(PointType.Eye)]
        SPoint14 = 1014,
        [FacePointType(PointType.Eye)]
        SPoint15 = 1015,
        [FacePointType(PointType.Ear)]
        SPoint16 = 1016,
        [FacePointType(PointType.Ear)]
        SPoint17 = 1017,

        [FacePointType(PointType.Eye)]
        AFPoint0 = 2000,
        [FacePointType(PointType.Eye)]
        AFPoint1 = 2001,
        [FacePointType(PointType.Nose)]
        AFPoint2 = 2002,
        [FacePointType(PointType.Ear)]
        AFPoint3 = 2003,
        [FacePointType(PointType.Ear)]
        AFPoint4 = 2004,
        [FacePointType(PointType.Ear)]
        AFPoint5 = 2005,
        [FacePointType(PointType.Ear)]
        AFPoint6 = 2006,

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
        [FacePointType(PointType.Eye)]
        TPoint128 = 3128,
        [FacePointType(PointType.Eye)]
        TPoint129 = 3129,
    }

    public enum PointType
    {
        Head,
        Eye,
        UpperEyelid,
        Eyebrow,
        Nose,
        Nostrils,
        Mouth,
        NasolabialTriangle,
        Hand,
        Leg,
        Ear,
        Neck
    }
}
