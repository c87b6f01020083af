#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

#endregion

namespace Dravilio {

    /// <summary>
    /// Represents a single acceleration magnitude value from a calibrated IMA file.
    /// Used to create acceleration trace plots.
    /// </summary>
    /// <remarks>
    /// <para>byte SequenceNumber, DateTime Timestamp, double AccelerationMagnitude (g)</para>
    /// </remarks>
    [CLSCompliant (true)]
    public struct AccelerationMagnitudeDataAtom:IEquatable<AccelerationMagnitudeDataAtom>, IDataAtom {

        /// <summary>
        /// Always the six-column full layout, matching what RowString writes.
        /// </summary>
        public string HeaderString {
            get {
                StringBuilder sb = new StringBuilder ();
                sb.Append (FullColumnHeaders [0]);
                for (int i = 1; i < FullColumnHeaders.Count; i++) {
                    sb.Append (columnDelimiter);
                    sb.Append (FullColumnHeaders [i]);
                }
                return sb.ToString ();
            }
        }

        /// <summary>
        /// Acceleration magnitude data sample timestamp; can be <lang>null</lang> in error conditions.
        /// </summary>
        public DateTime? Timestamp { get; set; } // can be null in error conditions

        /// <summary>
        /// Acceleration magnitude data sample sequence number; can be <lang>null</lang> in error conditions.
        /// </summary>
        public byte? SequenceNumber { get; set; } // can be null in error conditions

        /// <summary>
        /// Acceleration magnitude; can be <lang>null</lang> in error conditions.
        /// </summary>
        public double? AccelerationMagnitude { get; set; } // can be null in error conditions

        public string RowString {
            get {
                StringBuilder sb = new StringBuilder ();

                // Sequence number.
                if (SequenceNumber != null)
                    sb.Append (SequenceNumber.Value.ToString (culture));
                sb.Append (columnDelimiter);

                // Date goes in 4 columns: year, month, day, and ms.
                if (Timestamp != null) {
                    sb.Append (Timestamp.Value.Year.ToString (culture));
                    sb.Append (columnDelimiter);
                    sb.Append (Timestamp.Value.Month.ToString (culture));
                    sb.Append (columnDelimiter);
                    sb.Append (Timestamp.Value.Day.ToString (culture));
                    sb.Append (columnDelimiter);
                    // Whole milliseconds since midnight of the same day, as the reader parses an
                    // integer; any part of a millisecond is dropped. E.g. 13:45:30.250 gives 49530250.
                    sb.Append (((Timestamp.Value - new DateTime (Timestamp.Value.Year, Timestamp.Value.Month, Timestamp.Value.Day)).Ticks / TimeSpan.TicksPerMillisecond).ToString (culture));
                } else {
                    sb.Append (columnDelimiter); // empty Year column
                    sb.Append (columnDelimiter); // empty Month column
                    sb.Append (columnDelimiter); // empty Day column
                }
                // Separator before the acceleration column; with or without a timestamp the row
                // has six fields and five commas.
                sb.Append (columnDelimiter); // empty ms column
                if (AccelerationMagnitude != null)
                    sb.Append (AccelerationMagnitude.Value.ToString (culture));

                return sb.ToString ();
            }
            set {
                // An empty or null row clears all three fields.
                if (String.IsNullOrEmpty (value)) {
                    SequenceNumber = null;
                    Timestamp = null;
                    AccelerationMagnitude = null;
                    return;
                }

                // At most six fields are produced; any further commas stay in the last field,
                // which then fails to parse as a number.
                string[] values = value.Split (columnDelimiter, FullColumnHeaders.Count, StringSplitOptions.None);

                // Corrupt string?
                if (values == null || values.Length != DownloadFileColumnHeaders.Count && values.Length != FullColumnHeaders.Count) {
                    SequenceNumber = null;
                    Timestamp = null;
                    AccelerationMagnitude = null;
                }

                // Set SeqNo .
                // Allows differentiation between skipped and corrupt samples.

                if (values.Length == FullColumnHeaders.Count) {
                    // Only the six-column layout carries SeqNo; values outside 0 to 255, or empty,
                    // leave it null.
                    byte sampleNumber;
                    if (byte.TryParse (values [FullColumnHeaders.IndexOf ("SeqNo")], NumberStyles.Integer, culture, out sampleNumber))
                        SequenceNumber = sampleNumber;
                    else
                        SequenceNumber = null;
                } else {
                    SequenceNumber = null;
                }

                // Set Timestamp. *
                // Users could strip out the separated year, month, day, and ms columns and set a new header and timestamps string, so
                // try to divine the correct detail regardless.

                DateTime timeStamp;

                // Two-column download rows hold one timestamp in this exact format, read as local
                // time.
                if (values.Length == DownloadFileColumnHeaders.Count && DateTime.TryParseExact (values [DownloadFileColumnHeaders.IndexOf ("Timestamp")], "dd/MM/yyyy HH:mm:ss.fff", culture, DateTimeStyles.AssumeLocal, out timeStamp)) {
                    Timestamp = timeStamp;

                } else if (values.Length == FullColumnHeaders.Count) {
                    int year;
                    int month;
                    int day;
                    int ms;
                    bool yearOK = int.TryParse (values [FullColumnHeaders.IndexOf ("Year")], NumberStyles.Integer, culture, out year);
                    bool monthOK = int.TryParse (values [FullColumnHeaders.IndexOf ("Month")], NumberStyles.Integer, culture, out month);
                    bool dayOK = int.TryParse (values [FullColumnHeaders.IndexOf ("Day")], NumberStyles.Integer, culture, out day);
                    bool msOK = int.TryParse (values [FullColumnHeaders.IndexOf ("ms")], NumberStyles.Integer, culture, out ms);
                    if (yearOK && monthOK && dayOK && msOK) {
                        // The day is rebuilt from its parts plus an offset, e.g. ms 3723004 gives
                        // 01:02:03.004. An impossible year, month or day makes the DateTime
                        // constructor throw.
                        Timestamp = (new DateTime (year, month, day)).AddMilliseconds (ms);
                    } else {
                        Timestamp = null;
                    }
                } else {
                    Timestamp = null;
                }

                // Finally, get acceleration magnitude string.

                double acceleration;

                // The acceleration column index depends on layout: 5 in the full layout, 1 in the
                // download layout.
                if (values.Length == FullColumnHeaders.Count && double.TryParse (values [FullColumnHeaders.IndexOf ("Accel Mag (g)")], NumberStyles.Float, culture, out acceleration))
                    AccelerationMagnitude = acceleration;
                else if (values.Length == DownloadFileColumnHeaders.Count && double.TryParse (values [DownloadFileColumnHeaders.IndexOf ("Accel Mag (g)")], NumberStyles.Float, culture, out acceleration))
                    AccelerationMagnitude = acceleration;
                else
                    AccelerationMagnitude = null;
            }
        }

        /// <summary>
        /// Columns in the full output file.
        /// </summary>
        public static ReadOnlyCollection<string> FullColumnHeaders = new ReadOnlyCollection<string>(new[] {"SeqNo", "Year", "Month", "Day", "ms", "Accel Mag (g)"});

        /// <summary>
        /// Columns in the Download File output file.
        /// </summary>
        public static ReadOnlyCollection<string> DownloadFileColumnHeaders = new ReadOnlyCollection<string>(new[] {"Timestamp", "Accel Mag (g)"});

        /// <summary>
        /// Fixed culture with user overrides ignored, so number text is written and read the same
        /// way whatever the machine's regional settings.
        /// </summary>
        static readonly IFormatProvider culture = new CultureInfo ("en-NZ", false);
        static readonly char[] columnDelimiter = new char[] { ',' };

        public static bool operator ==(AccelerationMagnitudeDataAtom point1, AccelerationMagnitudeDataAtom point2) {
            return point1.Equals (point2);
        }

        public static bool operator !=(AccelerationMagnitudeDataAtom point1, AccelerationMagnitudeDataAtom point2) {
            return !point1.Equals (point2);
        }

        public override int GetHashCode () {
            // A null field hashes to 0, so atoms equal under Equals always give the same hash.
            return SequenceNumber.GetHashCode () ^ Timestamp.GetHashCode () ^ AccelerationMagnitude.GetHashCode ();
        }

        public override bool Equals(object obj) {
            if (!(obj is AccelerationMagnitudeDataAtom))
                return false;
            return this.Equals ((AccelerationMagnitudeDataAtom)obj);
        }

        #region IEquatable<AccelerationMagnitudeDataAtom>

        public bool Equals(AccelerationMagnitudeDataAtom other) {
            // Two nulls compare equal, null against a value does not, and doubles must match
            // exactly.
            return SequenceNumber == other.SequenceNumber && Timestamp == other.Timestamp && AccelerationMagnitude == other.AccelerationMagnitude;
        }
        #endregion

    }

}
