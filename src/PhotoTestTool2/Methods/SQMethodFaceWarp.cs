/*
 * Declares a face warp method that links to a warp mesh layer through a holder. The holder follows
 * the method's owner image through the UserImage override. The mesh is picked in the grid through
 * converters and editors, its persistent id is saved as a project parameter, and the worker
 * receives the file name of the mesh PNG. FACE points are reported as a required mask.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName("MethodFaceWarpDisplayName")]
    public class SQMethodFaceWarp : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "face_warp";

        /// <summary>
        /// Stores the mesh layer and its persistent id, resolving them against the owner image set
        /// through UserImage.
        /// </summary>
        private readonly TemplateFaceWarpLayerHolder meshLayerHolder = new TemplateFaceWarpLayerHolder();

        public SQMethodFaceWarp()
        {
        }

        public override TemplateUserImageInfo UserImage
        {
            get => base.UserImage;
            // Passes the owner to the holder as well, so the mesh lookup uses the same image.
            set
            {
                base.UserImage = value;
                meshLayerHolder.UserImage = value;
            }
        }

        [LocalizedDisplayName("MethodFaceWarpMeshInfo")]
        [LocalizedDescription("MethodFaceWarpMeshInfoDesc")]
        [TypeConverter(typeof(FaceWarpMeshListTypeConverter))]
        [Editor("TestToolMac.CustomUI.VDFaceWarpEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [Editor("PhotoTestTool2.CustomUI.FaceWarpMeshUIEditor, PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public TemplateFaceWarpMeshInfo MeshInfo
        {
            get => meshLayerHolder.LayerInfo;
            set => meshLayerHolder.LayerInfo = value;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_MeshPersistentId", isRequired: false)]
        public ulong? MeshPersistentId
        {
            get => meshLayerHolder.PersistentId;
            // The setter is private, so outside code changes the mesh through MeshInfo.
            private set => meshLayerHolder.PersistentId = value;
        }

        [WorkerMethodParameter("warp_image", isRequired: false)]
        [Browsable(false)]
        public string WarpImagePath
        {
            // Sends only the file name, so "dir/mesh.png" becomes "mesh.png"; it reads MeshInfo
            // with no null check.
            get => Path.GetFileName(MeshInfo.LayerPngPath);
        }

        /// <summary>
        /// Builds the clone through the base class and then assigns the same mesh reference through
        /// the clone's holder.
        /// </summary>
        public override SQMethodFaceWarp Clone()
        {
            var clone = (SQMethodFaceWarp)base.Clone();
            clone.MeshInfo = MeshInfo;
            return clone;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new(DynamicMaskKind.FACE, readOnly: false, required: true, RelatedMaskUsage.Points);
        }
    }
}
