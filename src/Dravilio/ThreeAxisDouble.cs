/*
 * Holds a point of up to three optional double components and computes its Euclidean length over a
 * chosen subset of axes. Equality compares all three components, with an unset component equal
 * only to another unset one. The operators and the object overload of Equals all route through the
 * typed Equals.
 */
using System;

namespace Dravilio
{
    /// <summary>
    /// Represents a point described by up to three components, named X, Y and Z.
    /// </summary>
    public struct ThreeAxisDouble : IEquatable<ThreeAxisDouble>
    {
        /// <summary>
        /// Values are distinct bits so axes can be combined; for example, X | Y selects a length in
        /// that plane.
        /// </summary>
        [Flags()]
        public enum Axes
        {
            None = 0x0,
            X = 0x1,
            Y = 0x2,
            Z = 0x4
        }

        public double? X { get; set; }
        public double? Y { get; set; }
        public double? Z { get; set; }

        public static bool operator ==(ThreeAxisDouble point1, ThreeAxisDouble point2)
        {
            return point1.Equals(point2);
        }

        public static bool operator !=(ThreeAxisDouble point1, ThreeAxisDouble point2)
        {
            return !point1.Equals(point2);
        }


        public Nullable<double> Magnitude(ThreeAxisDouble.Axes selectedAxes)
        {
            double magnitude;
            // Any selected axis without a value makes the result null, while unselected axes are
            // ignored even when unset. With Axes.None the sum stays zero and the result is 0.
            if ((selectedAxes & Axes.X) == Axes.X && !X.HasValue ||
                 ((selectedAxes & Axes.Y) == Axes.Y) && !Y.HasValue ||
                 ((selectedAxes & Axes.Z) == Axes.Z) && !Z.HasValue)
                return null;

            magnitude = 0.0;
            magnitude += ((selectedAxes & Axes.X) == Axes.X) ?
                                X.Value * X.Value :
                                0;
            magnitude += ((selectedAxes & Axes.Y) == Axes.Y) ?
                                Y.Value * Y.Value :
                                0;
            magnitude += ((selectedAxes & Axes.Z) == Axes.Z) ?
                                Z.Value * Z.Value :
                                0;
            // Example: X = 3, Y = 4 and Axes.X | Axes.Y give sqrt(9 + 16) = 5.
            return Math.Sqrt(magnitude);
        }

        public override int GetHashCode()
        {
            // An unset component hashes to 0, so equal points, whose components all match, share a
            // hash.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ThreeAxisDouble))
                return false;

            return Equals((ThreeAxisDouble)obj);
        }

        public bool Equals(ThreeAxisDouble other)
        {
            return this.X == other.X &&
                   this.Y == other.Y &&
                   this.Z == other.Z;
        }
    }
}
