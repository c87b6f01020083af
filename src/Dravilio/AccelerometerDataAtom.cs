/*
 * Holds one accelerometer sample of an optional sequence byte, timestamp and three-axis
 * acceleration, and converts it to and from a comma-separated row. The RowString getter always
 * writes the eight-column layout of FullColumnHeaders. The setter chooses between that layout and
 * the four-column DownloadFileColumnHeaders layout by counting columns. Fields that are missing or
 * do not parse become null instead of throwing, except that an out-of-range date or time in the
 * eight-column layout throws. Equality and hashing use only the timestamp and acceleration.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
namespace Dravilio
{
    [CLSCompliant(false)]
    public struct AccelerometerDataAtom
        : IEquatable<AccelerometerDataAtom>
        , IDataAtom
    {
        /// <summary>
        /// The setter finds each field with IndexOf on this list and splits a row into at most
        /// Count pieces, so renaming or reordering an entry changes which column is read.
        /// </summary>
        public static ReadOnlyCollection<String> FullColumnHeaders = new ReadOnlyCollection<String>(
            new[] { "SeqNo", "Year", "Month", "Day", "ms", "Accel_x", "Accel_y", "Accel_z" }
            );

        public static ReadOnlyCollection<String> DownloadFileColumnHeaders = new ReadOnlyCollection<String>(
            new[] { "Time", "Vertical", "Lateral", "Sagittal"}
            );

        /// <summary>
        /// A fixed culture with user overrides turned off, so every number and date is read and
        /// written the same way on any machine; its '.' decimal separator cannot clash with the
        /// comma delimiter.
        /// </summary>
        private static readonly IFormatProvider culture = new CultureInfo("en-NZ", false);

        private static readonly Char[] columnDelimiter = { ',' };

        /// <summary>
        /// Gives SeqNo,Year,Month,Day,ms,Accel_x,Accel_y,Accel_z whatever values the instance
        /// holds.
        /// </summary>
        public String HeaderString { get { var columnBuilder = new StringBuilder(); columnBuilder.Append(FullColumnHeaders[0]); for (var k = 1; k < FullColumnHeaders.Count; k++) { columnBuilder.Append(columnDelimiter); columnBuilder.Append(FullColumnHeaders[k]); } return columnBuilder.ToString(); } }

        #region IDataAtom Members

        public Byte? SequenceNumber { get; set; }

        public DateTime? Timestamp { get; set; }

        public ThreeAxisDouble? Acceleration { get; set; }

        public String RowString
        {
            // Always writes seven commas, and so eight fields, leaving a field empty for each null
            // value; without a timestamp, the three commas in the else branch cover the date and
            // ms fields. An atom holding only X = 1.5 gives ,,,,,1.5,,.
            get
            {
                var rowBuilder = new StringBuilder();
                if(SequenceNumber != null)
                {
                    rowBuilder.Append(SequenceNumber.Value.ToString(culture));
                }

                rowBuilder.Append(columnDelimiter);
                
                if(Timestamp != null)
                {
                    rowBuilder.Append(Timestamp.Value.Year.ToString(culture));
                    rowBuilder.Append(columnDelimiter);
                    rowBuilder.Append(Timestamp.Value.Month.ToString(culture));
                    rowBuilder.Append(columnDelimiter);
                    rowBuilder.Append(Timestamp.Value.Day.ToString(culture));
                    rowBuilder.Append(columnDelimiter);
                    // Whole milliseconds since midnight of the same day, as the reader parses an
                    // integer; any part of a millisecond is dropped. For example, 13:00:01.250 gives
                    // 13 × 3,600,000 + 1,250 = 46,801,250.
                    rowBuilder.Append(((Timestamp.Value- new DateTime(Timestamp.Value.Year, Timestamp.Value.Month, Timestamp.Value.Day)).Ticks / TimeSpan.TicksPerMillisecond).ToString(culture));
                }
                else
                {
                    rowBuilder.Append(columnDelimiter);
                    rowBuilder.Append(columnDelimiter);
                    rowBuilder.Append(columnDelimiter);   
                }

                rowBuilder.Append(columnDelimiter);

                if(Acceleration != null)
                {
                    if (Acceleration.Value.X != null)
                    {
                        rowBuilder.Append(Acceleration.Value.X.Value.ToString(culture));
                    }
                }
                rowBuilder.Append(columnDelimiter);
                if (Acceleration != null)
                {
                    if (Acceleration.Value.Y != null)
                    {
                        rowBuilder.Append(Acceleration.Value.Y.Value.ToString(culture));
                    }
                }
                rowBuilder.Append(columnDelimiter);
                if (Acceleration != null)
                {
                    if (Acceleration.Value.Z != null)
                    {
                        rowBuilder.Append(Acceleration.Value.Z.Value.ToString(culture));
                    }
                }

                return rowBuilder.ToString();
            }

            set
            {
                if(String.IsNullOrEmpty(value))
                {
                    SequenceNumber = null;
                    Timestamp = null;
                    Acceleration = null;
                    return;
                }

                // A row with more than eight fields keeps its surplus commas inside the last
                // piece, so its Z fails to parse and becomes null.
                var columns = value.Split(columnDelimiter, FullColumnHeaders.Count);
                // A row with any count other than four or eight, six for example, fails every
                // later count check too and ends with all values null.
                if (columns == null || (columns.Length != DownloadFileColumnHeaders.Count && columns.Length != FullColumnHeaders.Count))
                {
                    SequenceNumber = null;
                    Timestamp = null;
                    Acceleration = null;
                }

                Byte seqNo;
                if (columns.Length == FullColumnHeaders.Count && Byte.TryParse(columns[FullColumnHeaders.IndexOf("SeqNo")], NumberStyles.Integer, culture, out seqNo))
                    SequenceNumber = seqNo;
                else
                    SequenceNumber = null;

                // In the eight-column layout, Year, Month, Day and ms must all parse as integers
                // or the timestamp is null; new DateTime then throws out of this setter for an
                // impossible date such as month 13. The ms count is added to midnight, so 46801250
                // gives 13:00:01.250, and 86400000 or more moves into the next day.
                DateTime timestamp;
                int year, month, day, ms;
                // The four-column Time field must be exactly day/month/four-digit year followed by
                // 24-hour time with three millisecond digits; it is read as local time.
                if (columns.Length == DownloadFileColumnHeaders.Count && DateTime.TryParseExact(columns[DownloadFileColumnHeaders.IndexOf("Time")], "dd/MM/yyyy HH:mm:ss.fff", culture, DateTimeStyles.AssumeLocal, out timestamp))
                    Timestamp = timestamp;
                else if (columns.Length == FullColumnHeaders.Count && Int32.TryParse(columns[FullColumnHeaders.IndexOf("Year")], NumberStyles.Integer, culture, out year) && Int32.TryParse(columns[FullColumnHeaders.IndexOf("Month")], NumberStyles.Integer, culture, out month) && Int32.TryParse(columns[FullColumnHeaders.IndexOf("Day")], NumberStyles.Integer, culture, out day) && Int32.TryParse(columns[FullColumnHeaders.IndexOf("ms")], NumberStyles.Integer, culture, out ms))
                    Timestamp = new DateTime(year, month, day).AddMilliseconds(ms);
                else
                    Timestamp = null;

                double axisValue;
                // Stored only if at least one axis parsed, so three empty or invalid acceleration
                // fields give a null Acceleration rather than one with three null axes.
                ThreeAxisDouble newAcceleration = new ThreeAxisDouble();
                // Vertical maps to X, Lateral to Y and Sagittal to Z; NumberStyles.Float allows a
                // sign, a decimal point and an exponent but no thousands separators.
                if (columns.Length == DownloadFileColumnHeaders.Count && Double.TryParse(columns[DownloadFileColumnHeaders.IndexOf("Vertical")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.X = axisValue;
                else if (columns.Length == FullColumnHeaders.Count && Double.TryParse(columns[FullColumnHeaders.IndexOf("Accel_x")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.X = axisValue;
                else
                    newAcceleration.X = null;


                if (columns.Length == DownloadFileColumnHeaders.Count && Double.TryParse(columns[DownloadFileColumnHeaders.IndexOf("Lateral")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.Y = axisValue;
                else if (columns.Length == FullColumnHeaders.Count && Double.TryParse(columns[FullColumnHeaders.IndexOf("Accel_y")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.Y = axisValue;
                else
                    newAcceleration.Y = null;

                if (columns.Length == DownloadFileColumnHeaders.Count && Double.TryParse(columns[DownloadFileColumnHeaders.IndexOf("Sagittal")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.Z = axisValue;
                else if (columns.Length == FullColumnHeaders.Count && Double.TryParse(columns[FullColumnHeaders.IndexOf("Accel_z")], NumberStyles.Float, culture, out axisValue))
                    newAcceleration.Z = axisValue;
                else
                    newAcceleration.Z = null;


                if (newAcceleration.X == null && newAcceleration.Y == null && newAcceleration.Z == null)
                    Acceleration = null;
                else
                    Acceleration = newAcceleration;
            }
        }

        #endregion

        public static bool operator ==(AccelerometerDataAtom point1, AccelerometerDataAtom point2)
        {
            return point1.Equals(point2);
        }

        public static bool operator !=(AccelerometerDataAtom point1, AccelerometerDataAtom point2)
        {
            return point1.Equals(point2) == false;
        }

        /// <summary>
        /// Combines only the two values that Equals compares; a null nullable hashes to zero.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return Acceleration.GetHashCode() ^ Timestamp.GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            if(obj is AccelerometerDataAtom == false)
            {
                return false;
            }

            return this.Equals((AccelerometerDataAtom)obj);
        }

        #region IEquatable<AccelerometerDataAtom> Members

        /// <summary>
        /// SequenceNumber is ignored, so two rows that differ only in it are equal.
        /// </summary>
        public Boolean Equals(AccelerometerDataAtom other)
        {
            return Acceleration == other.Acceleration && Timestamp == other.Timestamp;
        }

        #endregion
    }
}
