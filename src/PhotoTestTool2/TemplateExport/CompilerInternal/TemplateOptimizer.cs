/*
 * Shrinks a compiled template's node lists before export: it merges resources with the same
 * content, turns single-colour layer masks into opacity, hides layers that opaque layers above
 * them fully cover, merges equal dynamic-mask sources, drops or fakes invisible user-image layers,
 * collapses duplicate nodes and folds identical per-orientation copies into one Universal node.
 * Optimize is the only entry point and runs the passes in a fixed order, each pass mutating the
 * shared node objects in place. Mask merging, unique-id pruning and useless-image removal repeat
 * until removal changes nothing. Image comparisons go through one comparator built on a single MD5
 * hasher, and file transparency results are cached per instance; Dispose releases the hasher.
 */
using Clipper2Lib;
using IOLib;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport.Xml;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using System.Security.Cryptography;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
	public class TemplateOptimizer : IDisposable
	{
		/// <summary>
		/// Read only by TransparentLayer: when true, a layer with no file, a PhotoIndex other than
		/// -1 and no CLEAR mask-control method counts as see-through, so it never hides the layers
		/// below it.
		/// </summary>
		private readonly bool projectTransparency;

		/// <summary>
		/// Keyed by the exact path string and never cleared, so each file is scanned at most once
		/// per optimizer; a file changed on disk afterwards keeps its first result.
		/// </summary>
		private readonly Dictionary<string, TransparencyCacheValue> resourcesTransparencyCache = new Dictionary<string, TransparencyCacheValue>();
		/// <summary>
		/// Built on the same hasher that Dispose releases, so the comparator must not be used after
		/// disposal.
		/// </summary>
		private readonly CachedImagesComparator _cmp;
		private readonly HashAlgorithm _hasher;
		private enum TransparencyCacheValue
		{
			FullyTransparent = 0,
			PartiallyTransparent = 1,
			NonTransparent = 2
		}

		internal TemplateOptimizer(bool projectTransparency)
		{
			this.projectTransparency = projectTransparency;
			_hasher = MD5.Create();
			_cmp = new CachedImagesComparator(_hasher);
		}

		/// <summary>
		/// The order is significant: resource paths are merged first so later plain string
		/// comparisons of mask and displacement paths see shared paths, and uniform masks become
		/// opacity before the overlap pass, so those layers can count as opaque occluders.
		/// </summary>
		internal (List<BasisNode> basisLayers, List<InsertImageNode> layers) Optimize(List<BasisNode> basisLayers,
			List<InsertImageNode> layers, TemplateInfo templateInfo)
		{
			OptimizeFaceWarpMeshes(layers);
			OptimizeImageLayers(layers);
			OptimizeStickers(layers);
			OptimizeGraphics(basisLayers, layers);
			OptimizeLayerMasks(layers);
			OptimizeOverlappedLayers(layers);

			var list = layers;
			var iterationOptimized = default(bool);
			var maxIter = 0;
			// Repeats because clearing mask names and unique-id flags can make more layers
			// useless, and removing layers renumbers Ids; only RemoveUselessUserImages decides
			// whether another round runs.
			do
			{
				OptimizeMasks(list);
				RemoveUnusedUniqueIds(list);
				list = RemoveUselessUserImages(list, templateInfo, out iterationOptimized);
			} while (iterationOptimized && ++maxIter < 1000);

			// The counter reaches 1000 only when the last allowed round still changed something;
			// the report does not stop the optimizer, and the current list is still returned.
			if (maxIter == 1000)
				GA.SendException("TemplateOptimizer maxIter exceeded", false);

			// Duplicates within one orientation are collapsed before orientations are merged, so
			// each orientation contributes as few copies as possible to the cross-orientation
			// check.
			list = OptimizeNodes(list);
			list = OptimizeOrientations(list);
			basisLayers = OptimizeOrientations(basisLayers);
			return (basisLayers, list);
		}

		/// <summary>
		/// Returns the list unchanged when all nodes share one orientation. Otherwise nodes are
		/// grouped by indexes text and file path; a group that holds every orientation in the list,
		/// and no Universal node, becomes one Universal clone of its first node. For example, with
		/// Portrait and Landscape in the list, a group with one node of each becomes one clone,
		/// while a Portrait-only group is kept as is.
		/// </summary>
		private List<BasisNode> OptimizeOrientations(List<BasisNode> nodes)
		{
			var orientationsCount = nodes.Select(x => x.Orientation).Distinct().Count();
			if (orientationsCount == 1)
				return nodes;

			var resultList = new List<BasisNode>();
			foreach (var pair in nodes.GroupByAsDictionary(x => new Tuple<string, string>(x.Indexes.ToString(), x.FilePath)))
			{
				var nodesGroup = pair.Value;
				var set = nodesGroup.Select(x => x.Orientation).ToHashSet();
				if (set.Count == orientationsCount && !set.Contains(TemplateOrientation.Universal))
				{
					var clone = nodesGroup.First().Clone();
					clone.Orientation = TemplateOrientation.Universal;
					resultList.Add(clone);
				}
				else resultList.AddRange(nodesGroup);
			}
			return resultList;
		}

		/// <summary>
		/// Same merge as the BasisNode overload, grouped by indexes text and Id, with one more
		/// condition: every node in the group must be equivalent apart from orientation, so
		/// GetUniqueNodes must reduce the group to a single node. The clone's comment records the
		/// merged orientations and the original comments.
		/// </summary>
		private List<InsertImageNode> OptimizeOrientations(List<InsertImageNode> nodes)
		{
			var orientationsCount = nodes.Select(x => x.Orientation).Distinct().Count();
			if (orientationsCount == 1)
				return nodes;

			var resultList = new List<InsertImageNode>();
			foreach (var pair in nodes.GroupByAsDictionary(x => new Tuple<string, uint>(x.Indexes.ToString(), x.Id)))
			{
				var nodesGroup = pair.Value;
				var uniqueNodes = GetUniqueNodes(nodesGroup, CanReplaceBetweenOrientations);
				var set = nodesGroup.Select(x => x.Orientation).ToHashSet();
				if (set.Count == orientationsCount && !set.Contains(TemplateOrientation.Universal) && uniqueNodes.Count == 1)
				{
					var clone = uniqueNodes.First().Clone();
					clone.Orientation = TemplateOrientation.Universal;
					clone.Comment +=
						$" (Merged by orientation optimizer, {string.Join("+", nodesGroup.Select(x => x.Orientation))}, {string.Join("///", nodesGroup.Select(x => x.Comment))})";
					resultList.Add(clone);
				}
				else resultList.AddRange(nodesGroup);
			}
			return resultList;
		}

		/// <summary>
		/// A node is useless only when it is not a fake layer, does not publish a serialized output
		/// mask or unique id, has isolation on, and is invisible: opacity below double.Epsilon, or
		/// a fully transparent file. The Lazy, together with short-circuit evaluation, loads the
		/// image only after every cheaper test has passed.
		/// </summary>
		private bool UselessUserImage(InsertImageNode node)
		{
			var transparentImage = new Lazy<bool>(() =>
			{
				var res = false;
				if (!string.IsNullOrEmpty(node.FilePath))
					res = CheckImageTransparency(node.FilePath) is
						TransparencyCacheValue.FullyTransparent;
				return res;
			});

			return !node.IsFakeLayer &&
			       !(node.OutputDynamicMaskName is not null && node.ShouldSerializeOutputDynamicMaskName) &&
			       !node.IsolationOff &&
			       !(node.UniqueId is not null && node.ShouldSerializeUniqueId) &&
			       (node.Opacity < double.Epsilon || transparentImage.Value);
		}

		/// <summary>
		/// Classifies a file by its alpha values: only alpha 0 gives FullyTransparent, only 255
		/// gives NonTransparent, and any pixel in between, or a mix of 0 and 255, gives
		/// PartiallyTransparent. For example, an image whose pixels all have alpha 0 except one
		/// with alpha 255 is PartiallyTransparent. An image with no pixels matches no case and
		/// throws, and nothing is cached for it.
		/// </summary>
		private TransparencyCacheValue CheckImageTransparency(string path)
		{
			ArgumentNullException.ThrowIfNull(path, nameof(path));

			var transparentFound = false;
			var semiTransparentFound = false;
			var nonTransparentFound = false;
			if (resourcesTransparencyCache.TryGetValue(path, out var result))
				return result;

			using var image = Image.Load<Rgba32>(path);

			image.ProcessPixelRows(accessor =>
			{
				if (semiTransparentFound)
					return;

				for (var y = 0; y < accessor.Height; y++)
				{
					var pixelRowSpan = accessor.GetRowSpan(y);
					for (var x = 0; x < pixelRowSpan.Length; x++)
					{
						switch (pixelRowSpan[x].A)
						{
							case 0:
								transparentFound = true;
								break;

							case 255:
								nonTransparentFound = true;
								break;

							default:
								semiTransparentFound = true;
								// Returning here leaves the whole callback, so scanning stops at
								// the first semi-transparent pixel, which already decides the
								// result.
								return;
						}
					}
				}
			});

			var value = transparentFound switch
			{
				true when semiTransparentFound || nonTransparentFound => TransparencyCacheValue.PartiallyTransparent,
				true => TransparencyCacheValue.FullyTransparent,
				_ => semiTransparentFound ? TransparencyCacheValue.PartiallyTransparent :
					nonTransparentFound ? TransparencyCacheValue.NonTransparent :
					throw new ArgumentOutOfRangeException()
			};

			resourcesTransparencyCache.Add(path, value);
			return value;
		}

		/// <summary>
		/// Ids whose nodes are all useless are removed entirely, and each kept Id is lowered by the
		/// number of removed Ids smaller than it among those already visited; visiting Ids 0, 1, 2,
		/// 3 with Id 1 removed turns 2 into 1 and 3 into 2. A useless node whose Id survives
		/// because of other nodes is replaced by a fake layer with the same Id. Fake layers never
		/// count as useless, so the calling loop can end. Frames must not be empty; the first frame
		/// supplies the orientation data for every node.
		/// </summary>
		private List<InsertImageNode> RemoveUselessUserImages(IList<InsertImageNode> layers,
			TemplateInfo templateInfo, out bool changed)
		{
			changed = false;
			var layersMap = layers.GroupByAsDictionary(x => x.Id);
			var removedIndexes = new List<uint>();
			var newLayers = new List<InsertImageNode>();
			var frameInfo = templateInfo.Frames[0];

			foreach (var pair in layersMap)
			{
				var sameIdableLayers = pair.Value;
				if(sameIdableLayers.All(UselessUserImage)) 
				{
					changed = true;
					removedIndexes.Add(pair.Key);
					continue;
				}
				
				var shift = (uint)removedIndexes.Count(x => x < pair.Key);
				for (int i = 0, count = sameIdableLayers.Count; i < count; i++)
				{
					var sameIdableLayer = sameIdableLayers[i];
					sameIdableLayer.Id -= shift;
					if (UselessUserImage(sameIdableLayer))
					{
						changed = true;
						var id = sameIdableLayer.Id;
						sameIdableLayer = CompilerUtils.MakeFakeLayer(sameIdableLayer.OriginalFrameIndex,
							frameInfo.orientations[sameIdableLayer.Orientation], "Useless UserImage");
						sameIdableLayer.Id = id;
						sameIdableLayers[i] = sameIdableLayer;
					}
				}

				newLayers.AddRange(sameIdableLayers);
			}

			return newLayers;
		}

		/// <summary>
		/// Keeps one representative per equivalence class and merges the indexes of dropped nodes
		/// into it. The condition may be asymmetric, so both directions are tried: for example, if
		/// B has no output mask name and A has one, CanReplace(A, B) holds but CanReplace(B, A)
		/// does not; with B first and A second, B is kept, then A absorbs B's indexes and replaces
		/// it.
		/// </summary>
		private static List<InsertImageNode> GetUniqueNodes(IList<InsertImageNode> list,
			NodeCompareDelegate condition)
		{
			var resultList = new List<InsertImageNode>();
			foreach (var node in list)
			{
				var equalNode = resultList.FirstOrDefault(x => condition(x, node));
				if (equalNode == null)
				{
					var toRemove = resultList.FindAll(x => condition(node, x));
					toRemove.ForEach(x => node.Indexes.AddSet(x.Indexes));
					resultList.RemoveAll(x => toRemove.Contains(x));
#pragma warning disable RCS1096
					resultList.Add(node);
#pragma warning restore RCS1096
				}
				else
					equalNode.Indexes.AddSet(node.Indexes);
			}

			return resultList;
		}

		private delegate bool NodeCompareDelegate(InsertImageNode node, InsertImageNode another);

		/// <summary>
		/// Groups by Id and orientation, collapses equivalent nodes with CanReplace, then sorts
		/// each group's survivors by OriginalFrameIndex in ascending order; List.Sort is not
		/// stable, so survivors with equal frame indexes may change relative order.
		/// </summary>
		private static List<InsertImageNode> OptimizeNodes(IList<InsertImageNode> layers)
		{
			var groupedLayers = layers.GroupByAsDictionary(
				x => new Tuple<uint, TemplateOrientation>(x.Id, x.Orientation));
			var resultList = new List<InsertImageNode>();

			foreach (var pair in groupedLayers)
			{
				var layersList = pair.Value;
				var uniqueNodes = GetUniqueNodes(layersList, CanReplace);
				uniqueNodes.Sort((a, b) => a.OriginalFrameIndex >= b.OriginalFrameIndex ? a.OriginalFrameIndex <= b.OriginalFrameIndex ? 0 : 1 : -1);
				resultList.AddRange(uniqueNodes);
			}

			return resultList;
		}

		/// <summary>
		/// Linear search over the paths kept so far; the first path whose image equals this one is
		/// returned, otherwise this path is recorded and returned unchanged, so the first
		/// occurrence becomes the canonical path.
		/// </summary>
		private string GetUniqueImage(string imagePath, IList<string> uniquePaths)
		{
			string sameImagePath = null;
			sameImagePath = uniquePaths.FirstOrDefault(path => _cmp.ImagesAreEqual(imagePath, path));
			if (sameImagePath == null)
				uniquePaths.Add(imagePath);
			else
				return sameImagePath;
			return imagePath;
		}

		/// <summary>
		/// For each orientation and frame, walks layers from last to first and keeps the union of
		/// covered area on the unit canvas. A layer that does not enlarge that area is fully hidden
		/// and gets opacity 0; a see-through layer's area is not added, since it hides nothing
		/// below it. For example, once an opaque full-canvas layer has been added the area is 1, so
		/// every later layer in the walk is hidden.
		/// </summary>
		private void OptimizeOverlappedLayers(List<InsertImageNode> allLayers)
		{
			var wholeCanvasPath = new PathD(new[]
			{
				new PointD(0, 0), new PointD(0, 1), new PointD(1, 1), new PointD(1, 0),
				new PointD(0, 0)
			});
			foreach (var (_, layers) in allLayers.GroupByAsDictionary(x => Tuple.Create(x.Orientation, x.OriginalFrameIndex)))
			{
				// Overlapped layers is a small value, so there is no need to bother about a high iteration count.
				var overlaps = new PathsD();
				foreach (var layer in layers.AsEnumerable().Reverse())
				{
					var layerPath =   GetLayerPath(layer);
					// Clipping to the unit square keeps off-canvas parts from adding area; a layer
					// lying entirely outside it adds nothing and is therefore hidden as well.
					layerPath = Clipper.Intersect(layerPath, [wholeCanvasPath], FillRule.NonZero);
					var unitePath = Clipper.BooleanOp(ClipType.Union, overlaps, layerPath, FillRule.NonZero);
					var previousArea = Clipper.Area(overlaps);
					if (Clipper.Area(unitePath) <= previousArea)
						layer.Opacity = 0;
					else if (TransparentLayer(layer))
						unitePath = overlaps;
					overlaps = unitePath;
				}
			}

			// Uses the four insert corners when InsertPoints is present with no DynamicRect; a
			// layer with null points or a dynamic rectangle is treated as covering the whole
			// canvas.
			PathsD GetLayerPath(InsertImageNode layer)
			{
				var points = layer.InsertPoints;
				var pathEnumerable = points is { DynamicRect: "" or null }
					? new[] { points.TopLeft, points.BottomLeft, points.BottomRight, points.TopRight, points.TopLeft }.Select(x=> new PointD(x.X, x.Y))
					: wholeCanvasPath;
				return [new PathD(pathEnumerable)];
			}
		}

		/// <summary>
		/// True when a layer may let lower layers show through. Opacity is on a 0 to 100 scale
		/// here, so anything below 100 counts. The tests include non-FullCoverage blending, any
		/// layer mask or dynamic-mask input, any method writing a non-read-only mask (CLEAR mask
		/// control and rasterization excepted), an empty photo slot under projectTransparency, and
		/// a fully transparent file, which is loaded only when every earlier test fails.
		/// </summary>
		private bool TransparentLayer(InsertImageNode layer)
		{
			var imageTransparency = new Lazy<bool>(() =>
			{
				var result = false;
				if (!string.IsNullOrEmpty(layer.FilePath))
					result = CheckImageTransparency(layer.FilePath) is
						TransparencyCacheValue.FullyTransparent;
				return result;
			});
			var imageIsEmpty = projectTransparency && string.IsNullOrEmpty(layer.FilePath) &&
							   layer.PhotoIndex != -1 && !layer.Methods.OfType<SQMethodMasksControl>().Any(x => x.MixMode is MaskMixMode.CLEAR);
			return layer.IsFakeLayer || layer.Opacity < 100 || layer.Blending != BlMode.FullCoverage ||
				   !string.IsNullOrEmpty(layer.LayerMaskPath) || layer.InputDynamicMasks.Any() ||
				   layer.DynamicPositionSourceMask.Any() ||
				   layer.Methods.OfType<IMaskRelated>().Where(x => x is not SQMethodMasksControl { MixMode: MaskMixMode.CLEAR } and not SQMethodRasterization)
					   .Any(x => x.GetRelatedMasks().Any(y => !y.ReadOnly)) || imageIsEmpty ||
				   imageTransparency.Value;
		}
		/// <summary>
		/// One path list is shared across basis images, displacement maps, layer masks and layer
		/// files, so identical content used in different roles ends up under one path.
		/// </summary>
		private void OptimizeGraphics(IList<BasisNode> basisLayers, IList<InsertImageNode> layers)
		{
			var uniquePaths = new List<string>();
			foreach (var node in basisLayers)
				node.FilePath = GetUniqueImage(node.FilePath, uniquePaths);

			foreach (var node in layers)
			{
				if (node.DisplacementMapPath != null)
					node.DisplacementMapPath = GetUniqueImage(node.DisplacementMapPath, uniquePaths);
				if(node.LayerMaskPath != null)
					node.LayerMaskPath = GetUniqueImage(node.LayerMaskPath, uniquePaths);
				if (node.FilePath != null)
					node.FilePath = GetUniqueImage(node.FilePath, uniquePaths);
			}
		}

		/// <summary>
		/// A mask made of a single gray level is replaced by an opacity change: level 0 gives
		/// opacity 0, 255 leaves opacity as it is, and other levels scale it by level/254; for
		/// example level 127 on opacity 100 gives 50. Masks with more than one level are kept.
		/// Results are cached per path for the duration of this call.
		/// </summary>
		private void OptimizeLayerMasks(List<InsertImageNode> layers)
		{
			var colorCache = new Dictionary<string, L8?>();
			L8? GetMaskColor(string path)
			{
				if(colorCache.TryGetValue(path, out var semanticsColor))
					return semanticsColor;

				using var image = Image.Load<L8>(path);
				var first = image[0, 0];
				bool multicolor = false;
				image.ProcessPixelRows(accessor =>
				{
					if(multicolor)
						return;

					for (var y = 0; y < accessor.Height; y++)
					{
						var pixelRowSpan = accessor.GetRowSpan(y);
						for (var x = 0; x < pixelRowSpan.Length; x++)
						{
							if (pixelRowSpan[x] != first)
							{
								multicolor = true;
								return;
							}
						}
					}
				});
				var result = multicolor ? (L8?)null : first;
				colorCache.Add(path, result);
				return result;
			}

			foreach (var layer in layers.Where(l => !string.IsNullOrEmpty(l.LayerMaskPath)))
			{
				var maskColor = GetMaskColor(layer.LayerMaskPath);
				if (maskColor != null)
				{
					var opacity = layer.Opacity;
					var maskByte = maskColor.Value.PackedValue;
					if (maskByte == 0x00) {
						opacity = 0;
					}
					else if (maskByte != 0xff)
					{
						opacity = layer.Opacity * (maskByte / (double)0xfe);
					}
					layer.LayerMaskPath = null;
					layer.Opacity = opacity;
				}
			}
		}

		/// <summary>
		/// Per orientation, nodes are first sorted by frame index and then by Id. Sources are
		/// processed level by level from the dependency analyzer: FillMap maps each mask name to
		/// the first equal source, and OptimizeUserImages rewrites consumer references before the
		/// next level, so later-level sources already carry rewritten references when they are
		/// compared. Afterwards unreferenced names are cleared, which lets later rounds remove
		/// those sources.
		/// </summary>
		private static void OptimizeMasks(IList<InsertImageNode> layers)
		{
			foreach (var orientationGroup in layers.GroupByAsDictionary(x => x.Orientation).Values)
			{
				orientationGroup.Sort((a, b) => a.OriginalFrameIndex >= b.OriginalFrameIndex ? a.OriginalFrameIndex <= b.OriginalFrameIndex ? a.Id >= b.Id ? a.Id <= b.Id ? 0 : 1 : -1 : 1: -1);
				var maskSources = orientationGroup.Where(x => x.OutputDynamicMaskName is not null).ToArray();
				var targets = GetTargets(orientationGroup);
				var map = new Dictionary<string, InsertImageNode>();
				var analyser = new MaskDependenciesAnalyzer(maskSources);
				var maskSourcesLevels = analyser.GetIndependentMasksLevels();

				foreach (var levelMaskSources in maskSourcesLevels)
				{
					FillMap(levelMaskSources);
					OptimizeUserImages();
				}

				var anotherUserImages = map.Values.Distinct().ToArray();
				for (var i = 0; i < anotherUserImages.Length; i++)
				{
					// Mask is applyible to everything that is rendered over the image.
					// Since we know that due to the algorithm of creating masks there
					// are no intersections in multilevel maks logic (first optimization stage)
					// - we're creating a layer for an image that is above existing masks.
					// Therefore the only thing that should be checked here is that mask output
					// layer should be located above user image.

					var userImage = anotherUserImages[i];
					// With no consumer, both limits stay at their maximum, so any equal source
					// above the image qualifies. The lowest consumer Id and the lowest consumer
					// frame are taken independently and may come from different consumers.
					var minTargetId = uint.MaxValue;
					var minTargetFrameIndex = int.MaxValue;
					var currentTargets = targets.Where(x =>
						(x.InputDynamicMasks?.Any(d => d.MaskName == userImage.OutputDynamicMaskName) ?? false) ||
						(x.DynamicPositionSourceMask?.Any(d => d.MaskName == userImage.OutputDynamicMaskName) ?? false) ||
						x.Methods.OfType<SQMethodSpecialPositionByFace>().Any(m => m.UniqueId == userImage.OutputDynamicMaskName)).ToArray();
					if (currentTargets.Length != 0)
					{
						minTargetId = currentTargets.Select(x => x.Id).Min();
						minTargetFrameIndex = currentTargets.Select(x => x.OriginalFrameIndex).Min();
					}

					var currentMaskSources = maskSources.Where(x =>
						(x.OriginalFrameIndex < minTargetFrameIndex ||
						(x.OriginalFrameIndex == minTargetFrameIndex && x.Id < minTargetId)) &&
						(x.OriginalFrameIndex > userImage.OriginalFrameIndex ||
						(x.OriginalFrameIndex == userImage.OriginalFrameIndex && x.Id > userImage.Id))).AsEnumerable().Reverse().ToArray();
					foreach (var maskSource in currentMaskSources)
					{
						if (MaskSourcesAreEqual(userImage, maskSource))
						{
							var maskName = userImage.OutputDynamicMaskName;
							map[maskName] = maskSource;
							maskSource.OutputDynamicMaskName = maskName;
							userImage.OutputDynamicMaskName = null;
							break;
						}
					}
				}

				var usedMasks = orientationGroup
					.SelectMany(x => x.Methods)
					.OfType<SQMethodSpecialPositionByFace>()
					.Select(x => x.UniqueId)
					.ToList();

				var dynamicMasksUsedInParams = orientationGroup.Where(x => x.InputDynamicMasks is not null)
					.SelectMany(x => x.InputDynamicMasks.Select(m => m.MaskName))
					.Union(orientationGroup.Where(x => x.DynamicPositionSourceMask is not null).SelectMany(x => x.DynamicPositionSourceMask.Select(m => m.MaskName)))
					.Where(x => x != null).ToList();

				// A name used by mask parameters stays as it is. A name used only by face-position
				// methods stays in memory, so those references still resolve, but is not
				// serialized; any other name is cleared.
				foreach (var node in maskSources)
				{
					if (dynamicMasksUsedInParams.Contains(node.OutputDynamicMaskName)) continue;
					//because OutputDynamicMaskName in BaseNode has ShouldSerializeResult equivalent.
					if (usedMasks.Contains(node.OutputDynamicMaskName)) node.ShouldSerializeOutputDynamicMaskName = false;
					else node.OutputDynamicMaskName = null;
				}

				// Dictionary.Add throws on a repeated key, so output mask names must be distinct
				// within an orientation group. A duplicate source loses its name and its name
				// points at the first equal source.
				void FillMap(IEnumerable<InsertImageNode> maskSources)
				{
					var node = default(InsertImageNode);
					foreach (var userImage in maskSources)
					{
						node = map.Values.FirstOrDefault(x => MaskSourcesAreEqual(userImage, x));
						var outputDynamicMaskName = userImage.OutputDynamicMaskName;
						if (node is null)
						{
							map.Add(outputDynamicMaskName, userImage);
							continue;
						}

						map.Add(outputDynamicMaskName, node);
						userImage.OutputDynamicMaskName = null;
					}
				}

				void OptimizeUserImages()
				{
					foreach (var node in targets.SelectMany(x => x.InputDynamicMasks ?? Enumerable.Empty<DynamicMaskNode>())
						.Union(targets.SelectMany(x => x.DynamicPositionSourceMask ?? Enumerable.Empty<DynamicMaskNode>())))
					{
						var maskName = node.MaskName;
						if(map.TryGetValue(maskName, out var node1))
							node.MaskName = node1.OutputDynamicMaskName;
					}

					// Scans the face-position methods of all layers, not only this orientation
					// group, and rewrites each UniqueId that has a mapping.
					foreach (var maskMethod in layers.SelectMany(l => l.Methods).OfType<SQMethodSpecialPositionByFace>())
					{
						var uniqueIdMaskName = maskMethod.UniqueId;
						if (uniqueIdMaskName is not null && map.TryGetValue(uniqueIdMaskName, out var node))
							maskMethod.UniqueId = node.OutputDynamicMaskName;
					}
				}
			}
		}

		/// <summary>
		/// Returns every node that consumes a mask through input masks, dynamic position or face
		/// positioning; the unions keep each node once.
		/// </summary>
		internal static InsertImageNode[] GetTargets(IReadOnlyCollection<InsertImageNode> nodes)
		{
			var inputDynamicMasks = nodes.Where(x => x.InputDynamicMasks != null && x.InputDynamicMasks.Count > 0);
			var dynamicPosition = nodes.Where(x => x.DynamicPositionSourceMask != null && x.DynamicPositionSourceMask.Count > 0);
			var dynamicFaceMesh = nodes.Where(x => x.Methods.OfType<SQMethodSpecialPositionByFace>().Any());
			return inputDynamicMasks.Union(dynamicPosition).Union(dynamicFaceMesh).ToArray();
		}

		/// <summary>
		/// Each image layer used by a method is compared by content with those already kept; a
		/// duplicate is remapped on its consumer to the first equal layer info.
		/// </summary>
		private void OptimizeImageLayers(IList<InsertImageNode> layers)
		{
			var imageLayerConsumers = layers.SelectMany(x => x.Methods).OfType<IImageLayerConsumer>();
			var usedImages = new List<TemplateImageLayerInfo>();
			foreach (var consumer in imageLayerConsumers)
			{
				foreach (var image in consumer.GetUsedImageLayers())
				{
					var sameImageLayerInfo = usedImages.FirstOrDefault(x => _cmp.ImagesAreEqual(x.LayerPngPath, image.LayerInfo.LayerPngPath));
					if (sameImageLayerInfo == null)
						usedImages.Add(image.LayerInfo);
					else
						consumer.RemapImageLayers(image.LayerInfo, sameImageLayerInfo);
				}
			}
		}

		/// <summary>
		/// Meshes are judged equal by their image content alone; a duplicate renderer is pointed at
		/// the first equal mesh info object.
		/// </summary>
		private void OptimizeFaceWarpMeshes(IList<InsertImageNode> layers)
		{
			var faceRenderers = layers.SelectMany(x => x.Methods).OfType<SQMethodFaceWarp>();
			var usedMeshes = new List<TemplateFaceWarpMeshInfo>();
			foreach (var renderer in faceRenderers)
			{
				var usedMesh = renderer.MeshInfo;
				var sameFaceInfo = usedMeshes.FirstOrDefault(x => _cmp.ImagesAreEqual(x.LayerPngPath, usedMesh.LayerPngPath));
				if (sameFaceInfo == null)
					usedMeshes.Add(usedMesh);
				else
					renderer.MeshInfo = sameFaceInfo;
			}
		}

		/// <summary>
		/// Covers stand-alone rasterizations and those nested in tattoo methods; sprites are shared
		/// when their image content and blend mode match.
		/// </summary>
		private void OptimizeStickers(IList<InsertImageNode> layers)
		{
			var methods = layers.SelectMany(x => x.Methods).ToList();
			var tatoos = methods.OfType<SQMethodTattoo>().SelectMany(x => x.Rasterizations);
			var allStickers = methods.OfType<SQMethodRasterization>().Concat(tatoos);
			var usedStickers = new List<TemplateSpriteInfo>();
			foreach (var sticker in allStickers)
			{
				var currentSprite = sticker.Sprite;
				var sameSprite = usedStickers.FirstOrDefault(sprite => StickersAreEqual(sprite, currentSprite));
				if (sameSprite == null)
					usedStickers.Add(currentSprite);
				else
					sticker.Sprite = sameSprite;
			}
		}

		/// <summary>
		/// Clears UniqueId serialization on every node whose UniqueId no face-position method
		/// references; the flag is never set back, and a cleared flag lets UselessUserImage accept
		/// the node in the same round.
		/// </summary>
		private void RemoveUnusedUniqueIds(IList<InsertImageNode> layers)
		{
			var usedIds = layers.SelectMany(x => x.Methods).OfType<SQMethodSpecialPositionByFace>()
				.Join(layers, x => x.UniqueId, x => x.UniqueId, (_, node) => node);
			var unusedIds = layers.Except(usedIds).ToList();
			unusedIds.ForEach(x => x.ShouldSerializeUniqueId = false);
		}

		/// <summary>
		/// Only methods that write a non-read-only mask are compared, in order and by parameter
		/// text, so the same methods in a different order are unequal. Displacement paths use plain
		/// string equality, which works because OptimizeGraphics has already mapped equal images to
		/// one path.
		/// </summary>
		private static bool MaskSourcesAreEqual(InsertImageNode node_1, InsertImageNode node_2)
		{
			if (node_1.Methods == null || node_2.Methods == null)
				return false;

			var masks_1 = node_1.Methods.Where(x => x is IMaskRelated { } mr && mr.GetRelatedMasks().Any(maskInfo => !maskInfo.ReadOnly)).ToArray();
			var masks_2 = node_2.Methods.Where(x => x is IMaskRelated { } mr && mr.GetRelatedMasks().Any(maskInfo => !maskInfo.ReadOnly)).ToArray();
			if (masks_1.Length != masks_2.Length)
				return false;

			for (int i = 0; i < masks_1.Length; i++)
			{
				var method_1 = masks_1[i];
				var method_2 = masks_2[i];
				if (method_1.GetParamsString(false) != method_2.GetParamsString(false))
					return false;
			}
			if (!node_1.Ratio.DoubleEquals(node_2.Ratio) ||
				node_1.Layout != node_2.Layout ||
				node_1.DisplacementMapPath != node_2.DisplacementMapPath ||
				!node_1.InsertPoints.GeometryEquals(node_2.InsertPoints))
				return false;

			return true;
		}

		private bool StickersAreEqual(TemplateSpriteInfo a, TemplateSpriteInfo b)
		{
			return _cmp.ImagesAreEqual(a.LayerPngPath, b.LayerPngPath) && a.BlendMode == b.BlendMode;
		}

		private static bool CanReplace(InsertImageNode node, InsertImageNode another) => CanReplaceBetweenOrientations(node, another) && node.Orientation == another.Orientation;

		/// <summary>
		/// Compares everything except orientation: Id, PSD-mask flag, input masks in order,
		/// blending, ratio, file path, photo index, layout, opacity, serialized methods, layer
		/// mask, displacement path and geometry. The output mask rule is one-sided: it holds when
		/// the names match or another has none, which is why GetUniqueNodes tests both directions.
		/// </summary>
		private static bool CanReplaceBetweenOrientations(InsertImageNode node, InsertImageNode another)
		{
			var result = node.Id == another.Id && node.IgnorePSDMask == another.IgnorePSDMask;
			if (node.InputDynamicMasks != null)
			{
				if (another.InputDynamicMasks == null)
					result = false;
				else
					result &= node.InputDynamicMasks.SequenceEqual(another.InputDynamicMasks);
			}
			else
				result &= (another.InputDynamicMasks == null);

			result &= node.Blending == another.Blending &&
			node.Ratio.DoubleEquals(another.Ratio) &&
			(node.FilePath.ComparePaths(another.FilePath)) &&
			node.PhotoIndex == another.PhotoIndex &&
			node.Layout == another.Layout &&
			Math.Abs(node.Opacity - another.Opacity) < double.Epsilon;

			var serializedMethods = SerializeMethods(node.Methods);
			var anotherSerializedMethods = SerializeMethods(another.Methods);
			result &= serializedMethods == anotherSerializedMethods;

			result &= node.LayerMaskPath == another.LayerMaskPath;
			result &= node.DisplacementMapPath.ComparePaths(another.DisplacementMapPath);
			result &= node.OutputDynamicMaskName == another.OutputDynamicMaskName || another.OutputDynamicMaskName == null;

			if(node.InsertPoints != null)
				result &= node.InsertPoints.GeometryEquals(another.InsertPoints);
			else
				result &= (another.InsertPoints == null);

			return result;
		}

		/// <summary>
		/// Returns null for a null or empty method list, so two nodes without methods compare
		/// equal.
		/// </summary>
		private static string SerializeMethods(IList<SQMethodBase> methods)
		{
			if (methods == null || methods.Count == 0) return null;
			var serializedMethods = MethodsProcessor.SerializeMethods(methods);
			var sw = new StringWriter();
			XmlUtils.Serialize(sw, serializedMethods);
			return sw.ToString();
		}

		/// <summary>
		/// Only the hasher is released; repeated calls do nothing once the flag is set.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposed) return;
			if (disposing && _hasher != null)
				_hasher.Dispose();
			disposed = true;
		}

		/// <summary>
		/// Releases the resources used by the TemplateOptimizer.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
	}
}
