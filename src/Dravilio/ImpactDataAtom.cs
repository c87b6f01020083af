/*
 * Holds one detected impact's measurements as nullable values and turns them into, and back from,
 * one comma-separated line of an eleven-column download file. HeaderString joins the column names.
 * The RowString getter writes the values in the same order and leaves an empty slot for each null.
 * The RowString setter splits a line, finds each column's position by looking up its header name,
 * and clears every value that is missing or fails to parse. Equality and hashing look only at
 * RiseTime and Timestamp.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dravilio
{
    /// <summary>
    /// Represents a single result from an impact detection algorithm.
    /// <para>This may be a screenful of impacts or so, therefore be aware of memory considerations.</para>
    /// </summary>
    [System.CLSCompliant(true)]
    public struct ImpactDataAtom : IEquatable<ImpactDataAtom>, IDataAtom
    {
        /// <summary>
        /// The order of these names is the column order for both HeaderString and the RowString
        /// setter, and their count of eleven sets how many fields a line splits into.
        /// </summary>
        public static ReadOnlyCollection<string> DownloadFileColumnHeaders = new ReadOnlyCollection<string>
            (new string[]
            {
                @"Timestamp", @"Impact Number", @"Rise Time(s)", @"Area (gs)", @"Peak (g)", @"Impact Length (s)",
                @"Exposure Range 1 Count", @"Exposure Range 2 Count", @"Exposure Range 3 Count",
                @"Exposure Range 4 Count", @"Exposure Range 5 Count"
            });

        /// <summary>
        /// Copy of format of culture in newer versions of Windows.
        /// <para>In Vista and Windows 7. Windows XP had dd.MM.yyyy HH:mm:ss and dd/MM/yyyy HH:mm:ss</para>
        /// </summary>
        private static readonly IFormatProvider culture = new CultureInfo(@"en-NZ", false);

        /// <summary>
        /// The same comma both separates written values and splits lines that are read back in.
        /// </summary>
        private static readonly char[] columnDelimiter = new char[] {','};

        /// <summary>
        /// Writes the first name, then a comma before each later one, so the eleven names give ten
        /// commas and no trailing delimiter.
        /// </summary>
        public string HeaderString
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(ImpactDataAtom.DownloadFileColumnHeaders[0]);
                for (int i = 1; i < ImpactDataAtom.DownloadFileColumnHeaders.Count; i++)
                {
                    builder.Append(ImpactDataAtom.columnDelimiter);
                    builder.Append(ImpactDataAtom.DownloadFileColumnHeaders[i]);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Never written out by RowString; the RowString setter always leaves it null.
        /// </summary>
        public Byte? SequenceNumber { get; set; }

        public DateTime? Timestamp { get; set; }

        public Int32? ImpactNumber { get; set; }

        /// <summary>
        /// The time the impact reached its peak.
        /// </summary>
        public TimeSpan? RiseTime { get; set; }

        /// <summary>
        /// The area contained under the impact's acceleration trace.
        /// </summary>
        public Double? Area { get; set; }

        /// <summary>
        /// The value of the impact's acceleration trace at the time of the impact's peak.
        /// </summary>
        public Double? Peak { get; set; }

        /// <summary>
        /// The impact's associated time duration.
        /// </summary>
        public TimeSpan? Duration { get; set; }

        public Int32? ExposureRange1 { get; set; }

        public Int32? ExposureRange2 { get; set; }

        public Int32? ExposureRange3 { get; set; }

        public Int32? ExposureRange4 { get; set; }

        public Int32? ExposureRange5 { get; set; }

        /// <summary>
        /// A value is written only when it is non-null, but the comma is always written, so every
        /// column keeps its position; an atom with every value null gives ten commas alone.
        /// </summary>
        public string RowString
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                // Written with the same pattern and culture that the setter parses with, so a
                // timestamp survives the round trip down to the millisecond, and finer ticks are
                // dropped.
                if (this.Timestamp != null)
                {
                    // convert back to local string but use my format
                    builder.Append(this.Timestamp.Value.ToString(@"dd/MM/yyyy HH:mm:ss.fff", ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ImpactNumber != null)
                {
                    builder.Append(this.ImpactNumber.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.RiseTime != null)
                {
                    // Written as decimal seconds, so a rise time of 1250 ms comes out as 1.25.
                    builder.Append((this.RiseTime.Value.TotalMilliseconds / 1000).ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.Area != null)
                {
                    builder.Append(this.Area.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.Peak != null)
                {
                    builder.Append(this.Peak.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.Duration != null)
                {
                    builder.Append((this.Duration.Value.TotalMilliseconds / 1000).ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ExposureRange1 != null)
                {
                    builder.Append(this.ExposureRange1.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ExposureRange2 != null)
                {
                    builder.Append(this.ExposureRange2.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ExposureRange3 != null)
                {
                    builder.Append(this.ExposureRange3.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ExposureRange4 != null)
                {
                    builder.Append(this.ExposureRange4.Value.ToString(ImpactDataAtom.culture));
                }

                builder.Append(ImpactDataAtom.columnDelimiter);

                if (this.ExposureRange5 != null)
                {
                    builder.Append(this.ExposureRange5.Value.ToString(ImpactDataAtom.culture));
                }

                return builder.ToString();
            }
            // Every value is rebuilt from the text alone, so assigning a line to a reused instance
            // keeps nothing from the row it held before.
            set
            {
                // These early resets are overwritten below; every field is reassigned on every
                // path.
                if (string.IsNullOrEmpty(value))
                {
                    this.SequenceNumber = null;
                    this.Timestamp = null;
                    this.ImpactNumber = null;
                }

                // A null line is treated as empty, and an empty line splits into one field, which
                // fails the length check. With a limit of eleven, any extra commas stay in the
                // last field, so a tail of "5,6" reaches Exposure Range 5 as one string, fails the
                // integer parse and leaves that count null.
                string[] fields = (value ?? string.Empty).Split(
                    ImpactDataAtom.columnDelimiter, ImpactDataAtom.DownloadFileColumnHeaders.Count);
                if (fields == null
                    || fields.Length != ImpactDataAtom.DownloadFileColumnHeaders.Count)
                {
                    this.SequenceNumber = null;
                    this.Timestamp = null;
                    this.ImpactNumber = null;
                }

                this.SequenceNumber = null; // download file didn't always use sequence number

                // The length test comes before every lookup so that a short line never indexes
                // past the array. The text has to match the pattern exactly, so a time written
                // without three millisecond digits leaves Timestamp null; a match is treated as
                // local time.
                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count
                    && DateTime.TryParseExact(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Timestamp")], "dd/MM/yyyy HH:mm:ss.fff",
                    ImpactDataAtom.culture, DateTimeStyles.AssumeLocal, out DateTime timestamp))
                {
                    this.Timestamp = timestamp;
                }
                else
                {
                    this.Timestamp = null;
                }

                // The Integer style allows surrounding whitespace and a leading sign, but no
                // thousands separators or decimal point.
                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Impact Number")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out int id))
                {
                    this.ImpactNumber = id;
                }
                else
                {
                    this.ImpactNumber = null;
                }

                // The Float style adds a decimal point and an exponent to the whitespace and sign
                // that Integer allows, but allows no thousands separators.
                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && double.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Rise Time(s)")],
                    NumberStyles.Float, ImpactDataAtom.culture, out double time))
                {
                    // Splits seconds into hours, minutes, seconds and milliseconds. 3725.5678
                    // gives 1 h, 2 min, 5 s, 568 ms; milliseconds are rounded, not truncated, as
                    // the remainder of a fraction such as 2.3 falls just short of 0.3.
                    int hours = (int)(time / 3600);
                    time %= 3600;
                    int minutes = (int)(time / 60);
                    time %= 60;
                    int seconds = (int)time;
                    time %= 1;
                    int milliseconds = (int)Math.Round(time * 1000);

                    // Days are always zero, and hours above 23 are still accepted because the
                    // constructor adds up all the parts.
                    this.RiseTime = new TimeSpan(0, hours, minutes, seconds, milliseconds);
                }
                else
                {
                    this.RiseTime = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && double.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Area (gs)")],
                    NumberStyles.Float,
                    ImpactDataAtom.culture, out double area))
                {
                    this.Area = area;
                }
                else
                {
                    this.Area = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && double.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Peak (g)")],
                    NumberStyles.Float,
                    ImpactDataAtom.culture, out double peak))
                {
                    this.Peak = peak;
                }
                else
                {
                    this.Peak = null;
                }

                // This reuses the time variable from the rise-time parse; a text of 0.25 gives 0
                // h, 0 min, 0 s and 250 ms.
                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && double.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Impact Length (s)")],
                    NumberStyles.Float,
                    ImpactDataAtom.culture, out time))
                {
                    int hours = (int)(time / 3600);
                    time %= 3600;
                    int minutes = (int)(time / 60);
                    time %= 60;
                    int seconds = (int)time;
                    time %= 1;
                    int milliseconds = (int)Math.Round(time * 1000);

                    this.Duration = new TimeSpan(0, hours, minutes, seconds, milliseconds);
                }
                else
                {
                    this.Duration = null;
                }

                // Like the fields above, an exposure count that is empty or unparsable is cleared,
                // so reusing an instance carries no old counts into the new row.
                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Exposure Range 1 Count")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out id))
                {
                    this.ExposureRange1 = id;
                }
                else
                {
                    this.ExposureRange1 = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Exposure Range 2 Count")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out id))
                {
                    this.ExposureRange2 = id;
                }
                else
                {
                    this.ExposureRange2 = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Exposure Range 3 Count")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out id))
                {
                    this.ExposureRange3 = id;
                }
                else
                {
                    this.ExposureRange3 = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Exposure Range 4 Count")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out id))
                {
                    this.ExposureRange4 = id;
                }
                else
                {
                    this.ExposureRange4 = null;
                }

                if (fields.Length == ImpactDataAtom.DownloadFileColumnHeaders.Count && int.TryParse(
                    fields[ImpactDataAtom.DownloadFileColumnHeaders.IndexOf("Exposure Range 5 Count")],
                    NumberStyles.Integer, ImpactDataAtom.culture, out id))
                {
                    this.ExposureRange5 = id;
                }
                else
                {
                    this.ExposureRange5 = null;
                }
            }
        }

        /// <summary>
        /// Both operators pass to the typed Equals, so they compare only RiseTime and Timestamp.
        /// </summary>
        public static bool operator ==(ImpactDataAtom point1, ImpactDataAtom point2)
        {
            return point1.Equals(point2);
        }

        public static bool operator !=(ImpactDataAtom point1, ImpactDataAtom point2)
        {
            return !point1.Equals(point2);
        }

        /// <summary>
        /// Built from the same two fields that Equals compares, so equal atoms always get equal
        /// hashes; a null value hashes as zero.
        /// </summary>
        public override int GetHashCode()
        {
            return this.RiseTime.GetHashCode() ^ this.Timestamp.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // An object of any other type, or a null reference, is never equal.
            if (!(obj is ImpactDataAtom))
            {
                return false;
            }

            return this.Equals((ImpactDataAtom)obj);
        }

        /// <summary>
        /// Two atoms whose Timestamp and RiseTime match count as equal even when their peaks or
        /// counts differ, and two nulls in the same field match.
        /// </summary>
        public bool Equals(ImpactDataAtom other)
        {
            if (this.RiseTime == other.RiseTime && this.Timestamp == other.Timestamp)
            {
                return true;
            }

            return false;
        }
    }
}
