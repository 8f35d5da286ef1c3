/*
 * Bit flags of face parts, one bit each in a 64-bit value, so the parts of a mask combine with |
 * and are tested with & or HasFlag. DynamicMaskParts is a global alias of this same type, so code
 * using either name shares the same values. Each named part carries a LocalizedDescription key for
 * the text shown for it.
 */
global using DynamicMaskParts = PhotoTestTool2.TemplateExport.FaceSegments;

using PhotoTestTool2.Localization;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Parts of the face that a face segments mask is made of; a mask may combine several.
    /// </summary>
    [Flags]
    public enum FaceSegments : ulong
    {
        /// <summary>
        /// Zero means no part at all; None and NONE both name it.
        /// </summary>
        None = 0,

        /// <summary>
        /// The bits run from 0 (FOREHEAD) to 33. The enum is ulong because the parts past bit 31
        /// would not fit in an int.
        /// </summary>
        [LocalizedDescription("FaceSegmentsForeheadDesc")]
        FOREHEAD = 1UL << 0,
        [LocalizedDescription("FaceSegmentsTempleLeftDesc")]
        TEMPLE_LEFT = 1UL << 1,
        [LocalizedDescription("FaceSegmentsTempleRightDesc")]
        TEMPLE_RIGHT = 1UL << 2,
        [LocalizedDescription("FaceSegmentsZygomaticLeftDesc")]
        ZYGOMATIC_LEFT = 1UL << 3,
        [LocalizedDescription("FaceSegmentsZygomaticRightDesc")]
        ZYGOMATIC_RIGHT = 1UL << 4,
        [LocalizedDescription("FaceSegmentsInfraorbitalLeftDesc")]
        INFRAORBITAL_LEFT = 1UL << 5,
        [LocalizedDescription("FaceSegmentsInfraorbitalRightDesc")]
        INFRAORBITAL_RIGHT = 1UL << 6,
        [LocalizedDescription("FaceSegmentsMandibularLeftDesc")]
        MANDIBULAR_LEFT = 1UL << 7,
        [LocalizedDescription("FaceSegmentsMandibularRightDesc")]
        MANDIBULAR_RIGHT = 1UL << 8,
        [LocalizedDescription("FaceSegmentsBrowLeftDesc")]
        BROW_LEFT = 1UL << 9,
        [LocalizedDescription("FaceSegmentsBrowRightDesc")]
        BROW_RIGHT = 1UL << 10,
        [LocalizedDescription("FaceSegmentsPeriorbitalLeftDesc")]
        PERIORBITAL_LEFT = 1UL << 11,
        [LocalizedDescription("FaceSegmentsPeriorbitalRightDesc")]
        PERIORBITAL_RIGHT = 1UL << 12,
        /// <summary>
        /// Left and right are separate bits, so a mask of both eyes sets EYE_LEFT | EYE_RIGHT,
        /// which is 0x2000 | 0x4000 = 0x6000.
        /// </summary>
        [LocalizedDescription("FaceSegmentsEyeLeftDesc")]
        EYE_LEFT = 1UL << 13,
        [LocalizedDescription("FaceSegmentsEyeRightDesc")]
        EYE_RIGHT = 1UL << 14,
        [LocalizedDescription("FaceSegmentsEyeIrisLeftDesc")]
        EYE_IRIS_LEFT = 1UL << 15,
        [LocalizedDescription("FaceSegmentsEyeIrisRightDesc")]
        EYE_IRIS_RIGHT = 1UL << 16,
        [LocalizedDescription("FaceSegmentsNoseSideLeftDesc")]
        NOSE_SIDE_LEFT = 1UL << 17,
        [LocalizedDescription("FaceSegmentsNoseSideRightDesc")]
        NOSE_SIDE_RIGHT = 1UL << 18,
        [LocalizedDescription("FaceSegmentsNoseBridgeDesc")]
        NOSE_BRIDGE = 1UL << 19,
        [LocalizedDescription("FaceSegmentsNoseTipDesc")]
        NOSE_TIP = 1UL << 20,
        [LocalizedDescription("FaceSegmentsNoseAlasDesc")]
        NOSE_ALAS = 1UL << 21,
        [LocalizedDescription("FaceSegmentsNostrilLeftDesc")]
        NOSTRIL_LEFT = 1UL << 22,
        [LocalizedDescription("FaceSegmentsNostrilRightDesc")]
        NOSTRIL_RIGHT = 1UL << 23,
        [LocalizedDescription("FaceSegmentsMoustacheLeftDesc")]
        MOUSTACHE_LEFT = 1UL << 24,
        [LocalizedDescription("FaceSegmentsMoustacheRightDesc")]
        MOUSTACHE_RIGHT = 1UL << 25,
        [LocalizedDescription("FaceSegmentsPhiltrumDesc")]
        PHILTRUM = 1UL << 26,
        /// <summary>
        /// Both lips together give (1&lt;&lt;27) | (1&lt;&lt;28) = 0x0800_0000 | 0x1000_0000 =
        /// 0x1800_0000.
        /// </summary>
        [LocalizedDescription("FaceSegmentsLipUpperDesc")]
        LIP_UPPER = 1UL << 27,
        [LocalizedDescription("FaceSegmentsLipLowerDesc")]
        LIP_LOWER = 1UL << 28,
        [LocalizedDescription("FaceSegmentsSoulPatchDesc")]
        SOUL_PATCH = 1UL << 29,
        [LocalizedDescription("FaceSegmentsChinDesc")]
        CHIN = 1UL << 30,
        /// <summary>
        /// 1UL &lt;&lt; 31 is 0x8000_0000, which would be the sign bit of a signed int; written as
        /// 1UL it stays a plain positive flag.
        /// </summary>
        [LocalizedDescription("FaceSegmentsMouthDesc")]
        MOUTH = 1UL << 31,
        /// <summary>
        /// EYE_PUPIL_LEFT is 0x1_0000_0000, above the 32-bit range, so an unchecked cast of a mask
        /// to int or uint drops both pupil bits.
        /// </summary>
        [LocalizedDescription("FaceSegmentsEyePupilLeftDesc")]
        EYE_PUPIL_LEFT = 1UL << 32,
        [LocalizedDescription("FaceSegmentsEyePupilRightDesc")]
        EYE_PUPIL_RIGHT = 1UL << 33,

        /// <summary>
        /// A second name for zero, with no description: it equals None, and any value with a bit
        /// set equals neither of them.
        /// </summary>
        NONE = None,
    }
}
