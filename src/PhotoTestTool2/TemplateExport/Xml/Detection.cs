/*
 * XML attribute sets describing detection requests for an input image. The base Detection holds
 * the image index, a mask name derived through MaskDetection, an error-handling flag and a
 * detector version; FaceDetection adds count, rotation, pyramid and upload options.
 * FaceSegDetection encodes a flag set of face segments as a comma-separated list of numeric ids
 * and decodes it back. Version is written only when it differs from the default and no_meta only
 * when it is true.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using PhotoTestTool2.Entities;

namespace PhotoTestTool2.TemplateExport.Xml
{
    [Serializable]
    public class Detection
    {
        /// <summary>
        /// The version assumed when the attribute is absent, so it is never written out.
        /// </summary>
        public const int DefaultWorkerDetectorVersion = 1;
        
        [XmlAttribute("image_index")]
        public short ImageIndex = 0;
        
        [XmlAttribute("mask_name")]
        public string MaskName = null;
        
        [XmlAttribute("no_meta")]
        public bool NoMeta = false;
        
        [XmlAttribute("version")]
        public int Version = DefaultWorkerDetectorVersion;

        /// <summary>
        /// Always written, with no ShouldSerialize method, and true for objects built by the
        /// parameterless constructor.
        /// </summary>
        [XmlAttribute("no_errors")]
        public bool IgnoreDetectionErrors = true;

        public Detection()
        {
            
        }

        public Detection(short imageIndex, DynamicMaskType maskType, bool ignoreDetectionErrors, int version)
        {
            ImageIndex = imageIndex;
            // The mask name is computed from the index and mask type rather than passed in, so the
            // two stay consistent.
            MaskName = MaskDetection.GetDetectionMaskName(imageIndex, maskType);
            IgnoreDetectionErrors = ignoreDetectionErrors;
            Version = version;
        }
        
        public bool ShouldSerializeVersion() => Version != DefaultWorkerDetectorVersion;
        public bool ShouldSerializeNoMeta() => NoMeta;
    }

    public class FaceDetection : Detection
    {
        /// <summary>
        /// Defaults for the parameterless constructor: one face, with rotation and pyramid both
        /// enabled.
        /// </summary>
        [XmlAttribute("max_count")]
        public int MaxCount { get; set; } = 1;

        [XmlAttribute("is_sm_rotate")]
        public bool RotateCanvas { get; set; } = true;
        
        [XmlAttribute("is_sm_pyramide")]
        public bool Pyramide { get; set; } = true;
        
        public FaceDetection()
        {
            
        }

        public FaceDetection(short imageIndex, DynamicMaskType maskType, bool ignoreDetectionErrors,
            int version, bool uploadMask, int maxCount, bool rotate, bool pyramide) : 
            base(imageIndex, maskType, ignoreDetectionErrors, version)
        {
            UploadMask = uploadMask;
            MaxCount = maxCount;
            RotateCanvas = rotate;
            Pyramide = pyramide;
        }

        /// <summary>
        /// Defaults to false and, like the other face options, is always written.
        /// </summary>
        [XmlAttribute("is_upload")]
        public bool UploadMask { get; set; }
    }

    [Serializable]
    public class FaceSegDetection : Detection
    {
        /// <summary>
        /// Maps every listed segment flag to its id in the masks list; the ids run from 1 to 34 in
        /// the order listed.
        /// </summary>
        private static System.Collections.Generic.Dictionary<FaceSegments, int> FillFaceSegmentsIds() 
        {
            return
            new System.Collections.Generic.Dictionary<FaceSegments, int>
            {
                { FaceSegments.FOREHEAD, 1 },
                { FaceSegments.TEMPLE_LEFT, 2 },
                { FaceSegments.TEMPLE_RIGHT, 3 },
                { FaceSegments.ZYGOMATIC_LEFT, 4 },
                { FaceSegments.ZYGOMATIC_RIGHT, 5 },
                { FaceSegments.INFRAORBITAL_LEFT, 6 },
                { FaceSegments.INFRAORBITAL_RIGHT, 7 },
                { FaceSegments.MANDIBULAR_LEFT, 8 },
                { FaceSegments.MANDIBULAR_RIGHT, 9 },
                { FaceSegments.BROW_LEFT, 10 },
                { FaceSegments.BROW_RIGHT, 11 },
                { FaceSegments.PERIORBITAL_LEFT, 12 },
                { FaceSegments.PERIORBITAL_RIGHT, 13 },
                { FaceSegments.EYE_LEFT, 14 },
                { FaceSegments.EYE_RIGHT, 15 },
                { FaceSegments.EYE_IRIS_LEFT, 16 },
                { FaceSegments.EYE_IRIS_RIGHT, 17 },
                { FaceSegments.NOSE_SIDE_LEFT, 18 },
                { FaceSegments.NOSE_SIDE_RIGHT, 19 },
                { FaceSegments.NOSE_BRIDGE, 20 },
                { FaceSegments.NOSE_TIP, 21 },
                { FaceSegments.NOSE_ALAS, 22 },
                { FaceSegments.NOSTRIL_LEFT, 23 },
                { FaceSegments.NOSTRIL_RIGHT, 24 },
                { FaceSegments.MOUSTACHE_LEFT, 25 },
                { FaceSegments.MOUSTACHE_RIGHT, 26 },
                { FaceSegments.PHILTRUM, 27 },
                { FaceSegments.LIP_UPPER, 28 },
                { FaceSegments.LIP_LOWER, 29 },
                { FaceSegments.SOUL_PATCH, 30 },
                { FaceSegments.CHIN, 31 },
                { FaceSegments.MOUTH, 32 },
                { FaceSegments.EYE_PUPIL_LEFT, 33 },
                { FaceSegments.EYE_PUPIL_RIGHT, 34 }
            };
        }
        /// <summary>
        /// Built once when the type is initialized; both directions of MasksList depend on it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<FaceSegments, int> faceSegmentsIds = FillFaceSegmentsIds();

        /// <summary>
        /// Not serialized itself; MasksList carries its value in the XML.
        /// </summary>
        [XmlIgnore]
        public FaceSegments MaskParts { get; private set; }

        public FaceSegDetection()
        {
            
        }

        public FaceSegDetection(short imageIndex, DynamicMaskType maskType, bool ignoreDetectionErrors,
            int version) :
            base(imageIndex, maskType, ignoreDetectionErrors, version)
        {
            // The segment set comes from the mask type, while the base constructor builds the mask
            // name from the same mask type.
            MaskParts = maskType.MaskParts;
        }

        [XmlAttribute("masks_list")]
        public string MasksList
        {
            get
            {
                // Walks every defined enum value in value order, keeps those other than None that
                // are set in MaskParts, and joins their ids with commas.
                var existingFaceSegments = (FaceSegments[]) Enum.GetValues(typeof(FaceSegments));
                var usedSegments = existingFaceSegments.
                    Where(x => x != FaceSegments.None && MaskParts.HasFlag(x));
                // With only FOREHEAD and NOSE_TIP set this yields "1,21", provided FOREHEAD has
                // the lower enum value; an empty set yields "".
                return string.Join(",", usedSegments.Select(x => 
                    faceSegmentsIds[x].ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }
            set
            {
                // Splits on commas, dropping empty entries, parses each id, finds its segment by a
                // linear search of the table and ORs the results, so "1,21" gives FOREHEAD |
                // NOSE_TIP and an empty string gives None; an unknown id makes First throw and
                // non-numeric text makes int.Parse throw.
                MaskParts = value.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries).
                    Select(x => int.Parse(x)).
                    Select(x => faceSegmentsIds.First(kv => kv.Value == x).Key).
                    Aggregate(FaceSegments.None, (current, f) => current | f);
            }
        }
    }
}
