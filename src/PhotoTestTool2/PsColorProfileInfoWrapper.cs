/*
 * Captures a document's color profile as a type plus a name, so it can be compared, passed to COM
 * calls or written back to a document later. The static fields cover no profile and a few
 * predefined names.
 */
using System;
using Photoshop;

namespace PhotoTestTool2
{
    public class PsColorProfileInfoWrapper
    {
        public static readonly PsColorProfileInfoWrapper NO_COLOR_PROFILE = new PsColorProfileInfoWrapper();
        public static readonly PsColorProfileInfoWrapper SRGB = new PsColorProfileInfoWrapper("sRGB IEC61966-2.1");
        public static readonly PsColorProfileInfoWrapper ADOBE_RGB = new PsColorProfileInfoWrapper("Adobe RGB (1998)");
        public static readonly PsColorProfileInfoWrapper APPLE_RGB = new PsColorProfileInfoWrapper("Apple RGB");
        public static readonly PsColorProfileInfoWrapper ESRGB = new PsColorProfileInfoWrapper("e-sRGB");
        public static readonly PsColorProfileInfoWrapper GALVOTOR_RGB = new PsColorProfileInfoWrapper("Galvotor RGB");

        public PsColorProfileType ProfileType { get; }
        /// <summary>
        /// The stored name is hidden whenever the type is NoColorProfile, so a no-profile value
        /// never reports a name.
        /// </summary>
        public string ProfileName => ProfileType != PsColorProfileType.NoColorProfile ? profileName : null;
        private readonly string profileName;

        private PsColorProfileInfoWrapper()
        {
            ProfileType = PsColorProfileType.NoColorProfile;
            profileName = null;
        }

        private PsColorProfileInfoWrapper(string predefinedName)
        {
            ProfileType = PsColorProfileType.PredefinedColorProfile;
            profileName = predefinedName;
        }

        public PsColorProfileInfoWrapper(Document doc)
        {
            ProfileType = doc.ColorProfileType;
            if (ProfileType != PsColorProfileType.NoColorProfile)
            {
                profileName = doc.ColorProfileName;
            }
        }

        public object GetColorProfileNameAsObject()
        {
            // Type.Missing lets a COM call treat the profile argument as omitted when there is no
            // name.
            return ProfileName ?? Type.Missing;
        }

        public void RestoreTo(Document doc)
        {
            // Any profile type other than none is restored by assigning the name only; this branch
            // does not write the type back.
            if (ProfileType != PsColorProfileType.NoColorProfile)
            {
                doc.ColorProfileName = ProfileName;
            }
            else
            {
                doc.ColorProfileType = PsColorProfileType.NoColorProfile;
            }
        }    
        
        public override bool Equals(object obj)
        {
            // Comparing exact runtime types means a subclass instance never equals a base
            // instance. Names are compared with ordinal, case-sensitive string equality.
            if (ReferenceEquals(null, obj) || obj.GetType() != GetType()) return false;
            var another = (PsColorProfileInfoWrapper) obj;

            return ProfileType == another.ProfileType
                   && profileName == another.profileName;
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals uses, so equal values hash alike; a null
            // name contributes 0 before the multiply by 137.
            var hashCode = (profileName != null ? profileName.GetHashCode() : 0);
            hashCode = (hashCode * 137) + (int)ProfileType;
            return hashCode;
        }
    }
}
