/*
 * Ratio strategy that returns the same serialized ratio for every user image and ignores the image
 * itself.
 */
using System.Runtime.Serialization;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Ratio;

namespace PhotoTestTool2.TemplateExport.Ratio
{
    [DataContract]
    public class FixedRatio : IRatioStrategy
    {
        [DataMember]
        private readonly double ratio;
        
        /// <summary>
        /// A zero or negative value is accepted here, but GetRatio then throws, because the Ratio
        /// constructor rejects it.
        /// </summary>
        public FixedRatio(double ratio)
        {
            this.ratio = ratio;
        }

        public Ratio GetRatio(TemplateUserImageInfo userImage)
        {
            return new Ratio(ratio);
        }
    }
}
