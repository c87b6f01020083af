/*
 * Checks that the data atoms read and write the rows of the log and impacts files through FileIO.
 * Load writes the given lines to a temporary file and reads them back with FileIO.LoadFileData,
 * passing 1 so the first line is taken as the header: four lines give three atoms. Each test then
 * asserts the parsed fields, and feeds one atom's RowString into a new atom to show what a written
 * row keeps. The last test checks that Singleton.GetInstance keeps its first non-null result.
 */
using System;
using System.IO;
using Dravilio;
using Xunit;

namespace ImpactProcessor.Tests
{
    /// <summary>
    /// FileIO with the data atoms: the layouts the logs come in, and the impacts file.
    /// </summary>
    public class DataAtomTests
    {
        /// <summary>
        /// 10:00:00.250 on 1 May 2012; in the numeric layout this is 36000250, that is 10 h ×
        /// 3,600,000 ms plus 250 ms.
        /// </summary>
        static readonly DateTime Quarter = new DateTime(2012, 5, 1, 10, 0, 0, 250);

        static T[] Load<T>(params string[] lines) where T : IDataAtom, new()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return FileIO.LoadFileData<T>(path, 1);
        }

        [Fact]
        public void MagnitudeLogsReadInBothLayouts()
        {
            // Besides the header, the lines are the dd/MM/yyyy text layout, the numeric layout of
            // sequence number, year, month, day and milliseconds since midnight, and a row in
            // neither layout.
            AccelerationMagnitudeDataAtom[] atoms = Load<AccelerationMagnitudeDataAtom>(
                "Timestamp,Accel Mag (g)", "01/05/2012 10:00:00.250,2.5", "7,2012,5,1,36000250,2.5", "not,a,row");

            Assert.Equal(3, atoms.Length);
            Assert.Equal(Quarter, atoms[0].Timestamp);
            Assert.Equal(2.5, atoms[0].AccelerationMagnitude);
            // Only the numeric layout carries a sequence number, so the text row leaves it null.
            Assert.Null(atoms[0].SequenceNumber);
            Assert.Equal(Quarter, atoms[1].Timestamp);
            Assert.Equal(2.5, atoms[1].AccelerationMagnitude);
            Assert.Equal((byte)7, atoms[1].SequenceNumber);
            // A row that fits neither layout still yields an atom, with null fields rather than an
            // exception.
            Assert.Null(atoms[2].Timestamp);
            Assert.Null(atoms[2].AccelerationMagnitude);

            // Five ticks are half a microsecond; reading back exactly Quarter shows RowString
            // writes the timestamp to the millisecond and drops the rest.
            var written = new AccelerationMagnitudeDataAtom { Timestamp = Quarter.AddTicks(5), AccelerationMagnitude = 2.5 };
            Assert.Equal(Quarter, new AccelerationMagnitudeDataAtom { RowString = written.RowString }.Timestamp);
        }

        [Fact]
        public void ThreeAxisLogsReadInBothLayoutsKeepingTheAxesThatParse()
        {
            // The first data row has an empty Sagittal field, so only that axis should be missing.
            AccelerometerDataAtom[] atoms = Load<AccelerometerDataAtom>(
                "Time,Vertical,Lateral,Sagittal", "01/05/2012 10:00:00.250,2131,2048,", "7,2012,5,1,36000250,1,2,3");

            Assert.Equal(Quarter, atoms[0].Timestamp);
            Assert.Equal(2131, atoms[0].Acceleration.Value.X);
            Assert.Equal(2048, atoms[0].Acceleration.Value.Y);
            // The empty field leaves Z null while X and Y keep their counts, so one missing axis
            // doesn't discard the row.
            Assert.Null(atoms[0].Acceleration.Value.Z);
            // A magnitude over a set of axes that includes the null Z is null rather than computed
            // from X alone.
            Assert.Null(atoms[0].Acceleration.Value.Magnitude(ThreeAxisDouble.Axes.X | ThreeAxisDouble.Axes.Z));
            Assert.Equal(Quarter, atoms[1].Timestamp);
            Assert.Equal(3, atoms[1].Acceleration.Value.Z);

            // The same round trip for three-axis rows: the axes survive and the extra ticks are
            // dropped.
            var written = new AccelerometerDataAtom { Timestamp = Quarter.AddTicks(5), Acceleration = atoms[1].Acceleration };
            AccelerometerDataAtom read = new AccelerometerDataAtom { RowString = written.RowString };
            Assert.Equal(Quarter, read.Timestamp);
            Assert.Equal(3, read.Acceleration.Value.Z);
        }

        [Fact]
        public void ImpactsFileReadsBackAsWritten()
        {
            // Both time spans are 2.3 s, so reading them back equal shows the seconds are written
            // precisely enough to restore them.
            var impact = new ImpactDataAtom
            {
                Timestamp = Quarter, ImpactNumber = 3, RiseTime = TimeSpan.FromMilliseconds(2300), Area = 0.116, Peak = 4.5,
                Duration = TimeSpan.FromMilliseconds(2300), ExposureRange1 = 1, ExposureRange2 = 2, ExposureRange3 = 0, ExposureRange4 = 0, ExposureRange5 = 5
            };
            string path = Path.GetTempFileName();

            FileIO.WriteFileData(path, new[] { impact });
            ImpactDataAtom read = FileIO.LoadFileData<ImpactDataAtom>(path, 1)[0];

            // The written file starts with the atom's HeaderString, which is the one line
            // LoadFileData skips when given 1.
            Assert.Equal(new ImpactDataAtom().HeaderString, File.ReadAllLines(path)[0]);
            Assert.Equal(impact.RowString, read.RowString);
            Assert.Equal(impact.RiseTime, read.RiseTime);
            Assert.Equal(impact.Duration, read.Duration);
        }

        [Fact]
        public void SingletonKeepsTheFirstInstanceButNotNull()
        {
            // calls counts factory runs: the null from the first is not kept, so the second runs
            // and its Uri is kept, and the third never runs, giving 2.
            int calls = 0;
            Assert.Null(Singleton.GetInstance<Uri>(() => { calls++; return null; }));
            Uri first = Singleton.GetInstance(() => { calls++; return new Uri("http://localhost/"); });

            Assert.Same(first, Singleton.GetInstance(() => { calls++; return new Uri("http://localhost/other"); }));
            Assert.Equal(2, calls);
        }
    }
}
