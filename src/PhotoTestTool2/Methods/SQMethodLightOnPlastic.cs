/*
 * Describes the light_on_plastic method: a light color (white by default) and a position whose X
 * and Y default to 0.5 and are stored as separate project parameters.
 */
using System.ComponentModel;
using System.Drawing;
using GeometryPrimitives;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method("light_on_plastic")]
    [LocalizedDisplayName("MethodLightOnPlastic")]
    [LocalizedDescription("MethodLightOnPlasticDesc")]
    public class SQMethodLightOnPlastic : SQMethodBase
    {
        public const string MethodName = "light_on_plastic";

        [MethodParameter("color")]
        [LocalizedDisplayName("MethodLightOnPlasticColor")]
        [LocalizedDescription("MethodLightOnPlasticColorDesc")]
        public Color Color { get; set; } = System.Drawing.Color.White;

        [ProjectMethodParameter("PRJ_position_x")]
        [LocalizedDisplayName("MethodLightOnPlasticPositionX")]
        [LocalizedDescription("MethodLightOnPlasticPositionDesc")]
        public float PositionX { get; set; } = 0.5f;

        [ProjectMethodParameter("PRJ_position_y")]
        [LocalizedDisplayName("MethodLightOnPlasticPositionY")]
        [LocalizedDescription("MethodLightOnPlasticPositionDesc")]
        public float PositionY { get; set; } = 0.5f;

        /// <summary>
        /// The worker gets X and Y combined into one Point2D, built anew on each read; with the
        /// defaults it is (0.5, 0.5).
        /// </summary>
        [Browsable(false)]
        [WorkerMethodParameter("position")]
        public Point2D Position => new Point2D(PositionX, PositionY);
    }
}
