/*
 * Wraps a LightSource for an editor. Its fields are exposed as properties that read and write the
 * wrapped object directly, and some of those properties raise PropertyChanged. Position, direction
 * and type are also offered in editor units. X, Y and Height scale normalized coordinates to
 * integers, Rotation and Angle turn the direction vector into whole degrees, and the type flags
 * decide which editors apply. PositionXMax and PositionYMax have to be set before X and Y give
 * useful values, since both scale by them.
 */
using PhotoTestTool2.Methods;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PhotoTestTool2.CustomUI.LightArtistEditorInternals
{
    public class LightSourceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing object for Type, Color, Intensity, Divergence, Position and Direction; those
        /// properties keep no state of their own.
        /// </summary>
        private LightSource _source;

        public event PropertyChangedEventHandler PropertyChanged;

        public LightSourceViewModel(LightSource source) : this(string.Empty, source)
        {
        }

        public LightSourceViewModel(string name, LightSource source)
        {
            Name = name;
            _source = source;
            // Computes the editor-availability flags from the initial type, since they are stored
            // fields and would otherwise stay false.
            UpdateValuesByCurrentType();
        }

        /// <summary>
        /// Derives which editors apply to the current type: height for omni and spot, divergence
        /// only for spot, and tilt angle and rotation for spot and parallel. For example, a
        /// PARALLEL source ends with height and divergence unavailable and tilt and rotation
        /// available. Each flag goes through SetProperty, so only flags whose value actually
        /// changes raise PropertyChanged.
        /// </summary>
        private void UpdateValuesByCurrentType()
        {
            OmniTypeSelected = Type == LightSourceType.OMNI;
            SpotTypeSelected = Type == LightSourceType.SPOT;
            ParallelTypeSelected = Type == LightSourceType.PARALLEL;
            HeightEditorAvailable = OmniTypeSelected || SpotTypeSelected;
            DivergenceEditorAvailable = SpotTypeSelected;
            TiltAngleEditorAvailable = SpotTypeSelected || ParallelTypeSelected;
            RotationEditorAvailable = SpotTypeSelected || ParallelTypeSelected;
        }

        public string Name { get; }

        public LightSourceType Type
        {
            get => _source.Type;
            set
            {
                // Setting the same type again returns early, so the availability flags are not
                // recomputed.
                if (value == _source.Type)
                    return;
                _source.Type = value;
                // Only the three known types refresh the availability flags; any other value
                // throws ArgumentException.
                switch (value)
                {
                    case LightSourceType.OMNI:
                    case LightSourceType.SPOT:
                    case LightSourceType.PARALLEL:
                        UpdateValuesByCurrentType();
                        break;
                    default:
                        throw new ArgumentException("Unsupported light source type", nameof(Type));
                }
            }
        }

        /// <summary>
        /// The three TypeSelected properties act like a radio group. Each reads true only for its
        /// own type, and setting one to true switches Type. Setting false is ignored, so
        /// deselecting an option never changes Type by itself.
        /// </summary>
        public bool OmniTypeSelected
        {
            get => Type == LightSourceType.OMNI;
            set
            {
                if (value)
                    Type = LightSourceType.OMNI;
            }
        }

        public bool SpotTypeSelected
        {
            get => Type == LightSourceType.SPOT;
            set
            {
                if (value)
                    Type = LightSourceType.SPOT;
            }
        }

        public bool ParallelTypeSelected
        {
            get => Type == LightSourceType.PARALLEL;
            set
            {
                if (value)
                    Type = LightSourceType.PARALLEL;
            }
        }

        private bool _heightEditorAvailable;
        public bool HeightEditorAvailable
        {
            get => _heightEditorAvailable;
            set => SetProperty(ref _heightEditorAvailable, value);
        }

        private bool _divergenceEditorAvailable;
        public bool DivergenceEditorAvailable
        {
            get => _divergenceEditorAvailable;
            set => SetProperty(ref _divergenceEditorAvailable, value);
        }

        private bool _tiltAngleEditorAvailable;
        public bool TiltAngleEditorAvailable
        {
            get => _tiltAngleEditorAvailable;
            set => SetProperty(ref _tiltAngleEditorAvailable, value);
        }

        private bool _rotationEditorAvailable;
        public bool RotationEditorAvailable
        {
            get => _rotationEditorAvailable;
            set => SetProperty(ref _rotationEditorAvailable, value);
        }

        private bool _positionEditorsEnabled;
        public bool PositionEditorsEnabled
        {
            get => _positionEditorsEnabled;
            set => SetProperty(ref _positionEditorsEnabled, value);
        }

        /// <summary>
        /// Color, Intensity and Divergence forward to the source without raising PropertyChanged.
        /// </summary>
        public Color Color
        {
            get => _source.Color;
            set => _source.Color = value;
        }

        /// <summary>
        /// Packs the color into one 32-bit ARGB integer via Color.ToArgb, with alpha in the top
        /// byte.
        /// </summary>
        public int GetColorArgb()
        {
            return Color.ToArgb();
        }

        /// <summary>
        /// FromArgb with three components sets alpha to 255, so any alpha of the previous color is
        /// dropped. Each component must lie in 0 to 255, or FromArgb throws ArgumentException.
        /// </summary>
        public void SetColorArgb(int red, int green, int blue)
        {
            Color = Color.FromArgb(red, green, blue);
        }

        public int Intensity
        {
            get => _source.Intensity;
            set => _source.Intensity = value;
        }

        public int Divergence
        {
            get => _source.Divergence;
            set => _source.Divergence = value;
        }

        public Point3F Position
        {
            get => _source.Position;
            set
            {
                // Equal values return early, so assigning the same position fires no event.
                if (_source.Position == value)
                    return;
                _source.Position = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
            }
        }

        public Point3F Direction
        {
            get => _source.Direction;
            set
            {
                if (_source.Direction == value)
                    return;
                _source.Direction = value;
                // Angle and Rotation are computed from Direction, so their change events are
                // raised alongside it.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Direction)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Angle)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Rotation)));
            }
        }

        public int Rotation
        {
            // Heading in the XY plane in whole degrees, from Atan2(Y, X), ranging from -180 to
            // 180. For direction (0, 1, z) this gives 90.
            get => (int)Math.Round(Math.Atan2(_source.Direction.Y, _source.Direction.X) * 180 / Math.PI, MidpointRounding.AwayFromZero);
            set
            {
                // Keeps the horizontal length and Z and only turns the XY part. Direction (3, 4,
                // z) has length 5, so setting 0 gives (5, 0, z). Assigning through Direction
                // raises its three change events.
                var rotation = value * Math.PI / 180;
                var length = Math.Sqrt(Direction.X * Direction.X + Direction.Y * Direction.Y);
                Direction = new Point3F((float)(length * Math.Cos(rotation)), (float)(length * Math.Sin(rotation)), Direction.Z);
            }
        }

        public int Height
        {
            // Z is stored normalized at 300 editor units per 1.0: a Z of 0.5 reads as 150, and
            // setting 150 stores 0.5.
            get => (int)Math.Round(_source.Position.Z * 300);
            set
            {
                var height = value / 300.0f;
                if (height == _source.Position.Z)
                    return;
                _source.Position.Z = height;
                // Only Position is announced, not Height, so listeners interested in Height must
                // react to Position.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
            }
        }

        private int _positionXMax;
        public int PositionXMax
        {
            get => _positionXMax;
            set => SetProperty(ref _positionXMax, value);
        }

        private int _positionYMax;
        public int PositionYMax
        {
            get => _positionYMax;
            set => SetProperty(ref _positionYMax, value);
        }

        public int X
        {
            // X is stored normalized against PositionXMax. With PositionXMax = 800, a stored 0.25
            // reads as 200, and setting 200 stores 0.25. PositionXMax must be non-zero before the
            // setter is used, since it is the divisor.
            get => (int)Math.Round(_source.Position.X * PositionXMax);
            set
            {
                var normalized = value / (float)PositionXMax;
                if (_source.Position.X == normalized)
                    return;
                _source.Position.X = normalized;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
            }
        }

        public int Y
        {
            // Same scaling as X, against PositionYMax, and likewise announced only as Position.
            get => (int)Math.Round(_source.Position.Y * PositionYMax);
            set
            {
                var normalized = value / (float)PositionYMax;
                if (_source.Position.Y == normalized)
                    return;
                _source.Position.Y = normalized;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
            }
        }
        
        public int Angle
        {
            // Tilt in whole degrees, measured from straight down (negative Z). Direction (0, 0,
            // -1) reads 0, and any horizontal direction reads 90.
            get => (int)Math.Round(CalcAngle(Direction) * 180 / Math.PI, MidpointRounding.AwayFromZero);
            // Rotates by the difference between the requested and the current tilt. Starting from
            // (1, 0, 0), setting 0 rotates by -90 degrees and yields (0, 0, -1). Rotate returns a
            // unit vector, so the previous length of Direction is not kept.
            set => Direction = Rotate(Direction, value * Math.PI / 180 - CalcAngle(Direction));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged under the calling property's name only when
        /// the value differs, and returns whether it changed.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        private double CalcAngle(Point3F direction)
        {
            var length = direction;
            // Angle in radians between the direction and the negative Z axis, from acos of -Z over
            // the vector length; the range is 0 to pi.
            return Math.Acos(-length.Z / Math.Sqrt(length.X * length.X + length.Y * length.Y + length.Z * length.Z));
        }

        /// <summary>
        /// Rotates the direction by angle radians about the horizontal axis (Y, -X, 0), which is
        /// perpendicular to its XY heading, so the vector stays in its vertical plane and only the
        /// tilt changes. The three rows are Rodrigues' rotation formula for a unit axis with zero
        /// Z. A positive angle raises Z, which increases the tilt measured from straight down.
        /// </summary>
        private Point3F Rotate(Point3F direction, double angle)
        {
            var baseVector = new Point3F(direction.Y, -direction.X, 0);
            baseVector.Normalize();
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);
            var x = direction.X;
            var y = direction.Y;
            var z = direction.Z;
            var newX = x * (cos + (1 - cos) * baseVector.X * baseVector.X) + y * ((1 - cos) * baseVector.X * baseVector.Y) + z * (sin * baseVector.Y);
            var newY = x * ((1 - cos) * baseVector.Y * baseVector.X) + y * (cos + (1 - cos) * baseVector.Y * baseVector.Y) + z * (-sin * baseVector.X);
            var newZ = x * (-sin * baseVector.Y) + y * (sin * baseVector.X) + z * cos;
            var result = new Point3F((float) newX, (float) newY, (float) newZ);
            result.Normalize();
            return result;
        }
    }
}
