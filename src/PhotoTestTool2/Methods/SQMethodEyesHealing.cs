/*
 * Declares an eye healing method with a red-eye correction switch and strength, a face count, and
 * an eye whitening switch and strength. Each numeric setter passes its bounds and property name to
 * ValidateAndSetValue instead of writing the backing field directly. The defaults are red-eye on,
 * one face, strength 0.5, and whitening off at 0.25.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName("MethodEyesHealing")]
    [LocalizedDescription("MethodEyesHealingDesc")]
    public class SQMethodEyesHealing : SQMethodBase
    {
        public const string MethodName = "eyes_healing";

        [MethodParameter("do_red_eyes_correction")]
        [LocalizedDisplayName("MethodEyesHealingRedEyesCorrection")]
        [LocalizedDescription("MethodEyesHealingRedEyesCorrectionDesc")]
        public bool RedEyesCorrection { get; set; } = true;

        /// <summary>
        /// The initializer skips validation, but the starting value of 1 already lies inside the 1
        /// to 5 bounds the setter passes.
        /// </summary>
        private int faceCount = 1;
        [MethodParameter("face_to_find_count")]
        [LocalizedDisplayName("MethodEyesHealingFaceCount")]
        [LocalizedDescription("MethodEyesHealingFaceCountDesc")]
        public int FaceCount
        {
            get => faceCount;
            set
            {
                // Passes inclusive-looking bounds of 1 and 5; how an out-of-range value is treated
                // depends on ValidateAndSetValue.
                ValidateAndSetValue(ref faceCount, value, 1, 5, nameof(FaceCount));
            }
        }

        private float redEyesCorrectionValue = 0.5f;
        [MethodParameter("correction_re_value")]
        [LocalizedDisplayName("MethodEyesHealingRedEyesCorrectionValue")]
        [LocalizedDescription("MethodEyesHealingRedEyesCorrectionValueDesc")]
        public float RedEyesCorrectionValue
        {
            get => redEyesCorrectionValue;
            set
            {
                // The strength uses bounds of 0.0 to 1.0, the same range the whitening strength
                // below uses.
                ValidateAndSetValue(ref redEyesCorrectionValue, value, 0.0f, 1.0f, nameof(RedEyesCorrectionValue));
            }
        }

        /// <summary>
        /// Has no initializer, so whitening starts switched off.
        /// </summary>
        [MethodParameter("do_eyes_whitening")]
        [LocalizedDisplayName("MethodEyesHealingEyesWhitening")]
        [LocalizedDescription("MethodEyesHealingEyesWhiteningDesc")]
        public bool EyesWhitening { get; set; }

        private float eyesWhiteningValue = 0.25f;
        [MethodParameter("correction_whitening_value")]
        [LocalizedDisplayName("MethodEyesHealingEyesWhiteningValue")]
        [LocalizedDescription("MethodEyesHealingEyesWhiteningValueDesc")]
        public float EyesWhiteningValue
        {
            get => eyesWhiteningValue;
            set
            {
                ValidateAndSetValue(ref eyesWhiteningValue, value, 0.0f, 1.0f, nameof(EyesWhiteningValue));
            }
        }
    }
}
