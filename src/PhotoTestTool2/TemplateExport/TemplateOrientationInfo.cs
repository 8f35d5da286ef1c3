/*
 * Collects the exported layer records of one template orientation under a parent frame, as
 * data-contract members. Each Add method builds a record with this orientation as its parent and
 * appends it to the matching list. User images are created and added in separate steps so that one
 * image is listed once with a stable index. Sprites with linked layers also join a sprite group
 * keyed by the full set of linked ids. The two enumerators differ in coverage: one walks only the
 * independent layer kinds, the other also yields the background basis layer and user-image masks
 * and displacement maps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Photoshop;
using PhotoTestTool2.Entities;
using PhotoTestTool2.GoogleAnalytics;

namespace PhotoTestTool2.TemplateExport {
  [DataContract()]
  public class TemplateOrientationInfo {

    [DataMember()]
    public readonly TemplateOrientation Orientation;

    [DataMember()]
    public TemplateBasisLayerInfo BackgroundBasisLayer;

    [DataMember()]
    public readonly List<TemplateLayerInfo> Layers = new List<TemplateLayerInfo>();

    [DataMember()]
    public readonly List<TemplateUserImageInfo> UserImages = new List<TemplateUserImageInfo>();

    [DataMember()]
    public readonly List<TemplateSpriteInfo> Sprites = new List<TemplateSpriteInfo>();

    [DataMember()]
    public readonly List<TemplateSpriteGroupInfo> SpriteGroups = new List<TemplateSpriteGroupInfo>();

    [DataMember()]
    public readonly List<TemplateImageLayerInfo> ImageLayers = new List<TemplateImageLayerInfo>();

    [DataMember()]
    public readonly List<TemplateFaceWarpMeshInfo> FaceWarpMeshLayers = new List<TemplateFaceWarpMeshInfo>();

    [DataMember()]
    public TemplateFrameInfo TemplateFrame;

    [DataMember()]
    public readonly List<GradientMap> GradientMap = new List<GradientMap>();

    [DataMember()]
    public bool PsdGradientMapSupported { get; set; }


    /// <summary>
    /// The background basis layer is built here with this orientation as its parent, so it is set
    /// as soon as the object exists.
    /// </summary>
    public TemplateOrientationInfo(TemplateFrameInfo parent, TemplateOrientation orientation) {
      this.TemplateFrame = parent;
      this.Orientation = orientation;
      this.BackgroundBasisLayer = new TemplateBasisLayerInfo(this);
    }

    public TemplateLayerInfo AddLayer(uint id, LayerSet layerSet) {
      var layer = new TemplateLayerInfo(this, id, layerSet);
      this.Layers.Add(layer);
      return layer;
    }

    public TemplateUserImageInfo CreateUserImage(ArtLayer layer, UserImage.UserImageType type) {
      return new TemplateUserImageInfo(this, layer, type);
    }

    /// <summary>
    /// Adds the user image to this orientation, making sure that indexes are consistent.
    /// </summary>
    /// <param name="userImage">The user image to add.</param>
    /// <returns>The index of the user image in this orientation's <see cref="TemplateOrientationInfo.UserImages"/></returns>
    public int AddUserImage(TemplateUserImageInfo userImage) {
      // Casting both sides to object forces a reference comparison even if the type overloads ==,
      // so only images created by this very orientation pass.
      if ((object)this != (object)userImage.Parent) {
        throw new System.InvalidOperationException("User Image belongs to another orientation");
      }
      // Re-adding an image already present returns its old index instead of listing it twice; with
      // two images listed, an existing one at index 1 returns 1 and a new one is appended and
      // returns 2.
      int index = this.UserImages.IndexOf(userImage);
      if (index >= 0) {
        return index;
      } else {
        this.UserImages.Add(userImage);
        return this.UserImages.Count - 1;
      }
    }

    public TemplateSpriteInfo AddSprite(uint id, LayerSet layerSet) {
      var linkedLayers = PhotoUtils.GetLinkedLayers(layerSet);
      var layerInfo = new LayerInfo(layerSet);
      return this.AddSprite(id, layerInfo, linkedLayers);
    }

    /// <summary>
    /// The caller's linkedLayers set is changed in place when it is not empty.
    /// </summary>
    public TemplateSpriteInfo AddSprite(uint id, LayerInfo layerInfo, System.Collections.Generic.ISet<int> linkedLayers) {
      var sprite = new TemplateSpriteInfo(this, id, layerInfo);
      
      // Add linked layers
      if (linkedLayers.Count > 0) {
        // The sprite's own id is added so that every member of a link sees the same set: sprite 5
        // linked to {7, 9} gives {5, 7, 9}, and sprite 7 linked to {5, 9} then finds that group by
        // SetEquals.
        linkedLayers.Add(layerInfo.Id);
        var linkedGroup = this.SpriteGroups.Find(g => g.LinkedIds.SetEquals(linkedLayers));
        if (linkedGroup == null) {
          // The group index is the group count before adding, so groups are numbered 0, 1, 2 in
          // order of creation; the GA.FeatureEvent call runs only for a new group.
          linkedGroup = new TemplateSpriteGroupInfo(linkedLayers, this.SpriteGroups.Count);
          this.SpriteGroups.Add(linkedGroup);
          GA.FeatureEvent.Send("use", "Linked Stickers", null);
        }
        linkedGroup.Add(sprite);
      }

      // Every sprite is listed here, whether or not it also belongs to a group.
      this.Sprites.Add(sprite);
      return sprite;
    }

    public TemplateImageLayerInfo AddImageLayer(uint id, LayerSet layerSet) {
      var imageLayer = new TemplateImageLayerInfo(this, id, layerSet);
      this.ImageLayers.Add(imageLayer);
      return imageLayer;
    }

    public TemplateFaceWarpMeshInfo AddFaceWarpMeshLayer(uint id, ArtLayer layer) {
      var faceWarpMesh = new TemplateFaceWarpMeshInfo(this, id, layer);
      this.FaceWarpMeshLayers.Add(faceWarpMesh);
      return faceWarpMesh;
    }

    /// <summary>
    /// Any type without a case yields an empty sequence rather than throwing.
    /// </summary>
    public IEnumerable<TemplateLayerInfoBase> EnumerateLayers(TemplateLayerType type) {
      return type switch {
        TemplateLayerType.USER_IMAGE => this.UserImages,
        TemplateLayerType.GRAPHIC => this.Layers,
        TemplateLayerType.SPRITE => this.Sprites,
        TemplateLayerType.IMAGE => this.ImageLayers,
        TemplateLayerType.FACE_WARP_MESH => this.FaceWarpMeshLayers,
        _ => Enumerable.Empty<TemplateLayerInfoBase>()
      };
    }

    /// <summary>
    /// Excludes the background basis layer and user-image masks and displacement maps; order
    /// follows GetIndependentLayerTypes.
    /// </summary>
    public IEnumerable<TemplateLayerInfoBase> EnumerateLayers() {
      return GetIndependentLayerTypes().SelectMany(type => EnumerateLayers(type));
    }

    /// <summary>
    /// Lazy iterator: each mask and displacement map comes right after its owning user image, and
    /// missing ones are skipped.
    /// </summary>
    public IEnumerable<TemplateLayerInfoBase> EnumerateAllLayers() {
      yield return this.BackgroundBasisLayer;

      foreach (TemplateLayerInfo layer in this.Layers) {
        yield return layer;
      }

      foreach (TemplateUserImageInfo userImage in this.UserImages) {
        yield return userImage;

        if (userImage.Mask != null) {
          yield return userImage.Mask;
        }
        if (userImage.DisplacementMap != null) {
          yield return userImage.DisplacementMap;
        }
      }

      foreach (TemplateSpriteInfo sprite in this.Sprites) {
        yield return sprite;
      }

      foreach (TemplateImageLayerInfo imageLayer in this.ImageLayers) {
        yield return imageLayer;
      }

      foreach (TemplateFaceWarpMeshInfo faceWarpMesh in this.FaceWarpMeshLayers) {
        yield return faceWarpMesh;
      }
    }

    private static IEnumerable<TemplateLayerType> GetIndependentLayerTypes() {
      yield return TemplateLayerType.GRAPHIC;
      yield return TemplateLayerType.USER_IMAGE;
      yield return TemplateLayerType.SPRITE;
      yield return TemplateLayerType.IMAGE;
      yield return TemplateLayerType.FACE_WARP_MESH;
    }
  }
}
