/*
 * Sets up a skeleton editor view for tattoo points. Every constructor calls Initialize, which
 * turns off rotation, loads the tattoo generator's area size, face points, mesh SVG, legend types
 * and selection validator, and then calls the base initialization.
 */
using Foundation;
using CoreGraphics;
using AppKit;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.Internals;

/// <summary>
/// Editor view for positioning tattoo points, with a legend of the tattoo point types
/// </summary>
[Register(nameof(SpriteTattooFaceView))]
public partial class SpriteTattooFaceView : SpriteSkeletonViewBase
{
	public SpriteTattooFaceView(NativeHandle handle) : base (handle)
	{
		Initialize();
	}

	[Export("initWithCoder:")]
	public SpriteTattooFaceView(NSCoder coder) : base(coder)
	{
		Initialize();
	}

	[Export("initWithFrame:")]
	public SpriteTattooFaceView(CGRect frameRect) : base(frameRect)
	{
		Initialize();
	}

	/// <summary>
	/// Sealed, so the call from each constructor always runs this tattoo setup.
	/// </summary>
	protected sealed override void Initialize()
	{
		this.RotationEnabled = false;

		var gen = ControlLibrary.Sprite.SpritePointsGenerators.Tattoo;

		WIDTH = gen.PointsAreaSize.Width;
		HEIGHT = gen.PointsAreaSize.Height;
		SvgText = ControlLibrary.Properties.Resources.tattooMesh;
		FacePoints = gen.FacePoints;
		LegendTypes = SpriteLib.PointTypeEnumerator.TattooTypes;
        validator = new ControlLibrary.Sprite.SizeRotationPointsAllowAllSelectionValidator(gen);

        // Runs only after all the tattoo-specific values above are assigned.
        base.Initialize();
	}
}
