/*
 * Describes a named preset for the face control. It is either a custom empty entry holding only a
 * caption, or a set of face points with an aim position and optional point pairs for rotation and
 * size. ToString returns the caption.
 */
using SpriteLib;

using System;
using System.Collections.Generic;
using System.Drawing;

namespace ControlLibrary.Sprite
{
    public class PredefinedPosition
    {
        /// <summary>
        /// Leaves Points, Rotation and SizeBase null and AimPosition empty, so callers need to
        /// check IsCustomEmpty before using them.
        /// </summary>
        public PredefinedPosition(string caption)
        {
            IsCustomEmpty = true;
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            AimPosition = Point.Empty;
            Points = null;
            Rotation = null;
            SizeBase = null;
        }

        /// <summary>
        /// Points and caption must be non-null, while rotation and sizeBase may be null.
        /// </summary>
        public PredefinedPosition(IEnumerable<FacePoint> points, Point aimPosition, Tuple<FacePoint, FacePoint> rotation, Tuple<FacePoint, FacePoint> sizeBase, string caption)
        {
            Points = points ?? throw new ArgumentNullException(nameof(points));
            AimPosition = aimPosition;
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            IsCustomEmpty = false;
            Rotation = rotation;
            SizeBase = sizeBase;
        }

        public bool IsCustomEmpty { get; }

        public IEnumerable<FacePoint> Points { get; }

        public Point AimPosition { get; }

        public string Caption { get; }

        public override string ToString()
        {
            return Caption;
        }

        public Tuple<FacePoint,FacePoint> Rotation { get; }

        public Tuple<FacePoint, FacePoint> SizeBase { get; }
    }
}
