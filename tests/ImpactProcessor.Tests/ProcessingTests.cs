/*
 * Tests AccelerationLogProcessor without the form: CreateRecord turning a log path into a record
 * or null, the scaling of three-axis counts to g set by the session info's Log Format, and the
 * jobs StartProcessing runs. Each job's future is in record.Processing, which the tests wait on or
 * add completion callbacks to. Process passes the same limits every time, so the expected impact
 * rows stay fixed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dravilio;
using Xunit;

namespace ImpactProcessor.Tests
{
    /// <summary>
    /// AccelerationLogProcessor: the records it makes of log files and the jobs it runs.
    /// </summary>
    public class ProcessingTests
    {
        static void Process(AccelerationLogProcessor processor, AccelerationLogRecord record, Action<int> progress)
        {
            processor.StartProcessing(record, 1.5, 2, 2, 4, 6, 8, 10, progress);
        }

        [Fact]
        public void ThreeAxisLogIsScaledToGThenProcessed()
        {
            string folder = Logs.NewFolder();
            // At 12 bits one g is 83 counts over 2048: the second sample is (2, 2, 1) g, 3 g in all.
            string log = Logs.ThreeAxis(folder, "2012_05_03-09_15_00", new[] { 2131, 2048, 2048 }, new[] { 2214, 2214, 2131 }, new[] { 2131, 2048, 2048 }, new[] { 2131, 2048, 2048 });
            Logs.SessionInfo(folder, "2012_05_03-09_15_00", "Name: Jane Doe\r\nLog Format: 0011\r\n");

            // Force is false here since the log has no impacts file yet.
            AccelerationLogRecord record = AccelerationLogProcessor.CreateRecord(log, false);
            Process(new AccelerationLogProcessor(), record, delegate { });
            record.Processing.Wait();

            Assert.Equal(AccelerationLogProcessingState.Done, record.State);
            // One impact, at 10 ms, peaking at the 3 g of the second sample.
            Assert.Equal("03/05/2012 09:15:00.010,1,0.01,0.03,3,0.02,1,0,0,0,0", File.ReadAllLines(Logs.ImpactsOf(log))[1]);
        }

        [Fact]
        public void ResolutionFollowsTheSessionInfoLogFormat()
        {
            string folder = Logs.NewFolder();
            string log = Logs.ThreeAxis(folder, "2012_05_03-09_15_00", new[] { 2131, 2048, 2048 });

            // With no session info the 12-bit scale applies: (2131 − 2048) / 83 = 1 g on one axis
            // and 0 on the others, so the magnitude is 1.0.
            Assert.Equal(1.0, AccelerationLogProcessor.CreateRecord(log, false).Data[0].Magnitude);

            Logs.SessionInfo(folder, "2012_05_03-09_15_00", "Name: Jane Doe\r\nLog Format: 0010\r\n");
            // Log Format 0010 gives an offset of 512 and 20.75 counts per g: 1619 / 20.75 ≈ 78.0
            // and 1536 / 20.75 ≈ 74.0, so the magnitude is about √(78.0² + 2 × 74.0²) ≈ 130.6.
            double tenBit = Math.Sqrt(Math.Pow((2131 - 512) / 20.75, 2) + 2 * Math.Pow((2048 - 512) / 20.75, 2));
            // A record made after the session info was written reads the new format.
            Assert.Equal(tenBit, AccelerationLogProcessor.CreateRecord(log, false).Data[0].Magnitude.Value, 9);
        }

        [Fact]
        public void OnlyLogNamesMakeRecordsAndAProcessedLogNeedsForce()
        {
            string folder = Logs.NewFolder();
            string log = Logs.Magnitude(folder, "2012_05_01-10_00_00", new[] { 1.0, 1.0 });

            // Neither a plain CSV nor a session info file makes a record, even with force.
            Assert.Null(AccelerationLogProcessor.CreateRecord(Path.Combine(folder, "notes.csv"), true));
            Assert.Null(AccelerationLogProcessor.CreateRecord(Path.Combine(folder, "2012_05_01-10_00_00_SESSIONINFO.csv"), true));
            // The log name is matched whatever the case of its suffix.
            Assert.NotNull(AccelerationLogProcessor.CreateRecord(Path.Combine(folder, "2012_05_01-10_00_00_accelmag.CSV"), false));

            File.WriteAllText(Logs.ImpactsOf(log), "");
            // An existing impacts file makes CreateRecord return null unless force is true.
            Assert.Null(AccelerationLogProcessor.CreateRecord(log, false));
            Assert.NotNull(AccelerationLogProcessor.CreateRecord(log, true));

            // Caught by Program's handlers as an unexpected error.
            Assert.Throws<ArgumentOutOfRangeException>(() => AccelerationLogProcessor.CreateRecord(Path.Combine(folder, "2012_13_40-10_00_00_ACCELMAG.csv"), true));
        }

        [Fact]
        public void AtMostOneJobPerProcessorRunsAndTheOthersQueue()
        {
            string folder = Logs.NewFolder();
            var processor = new AccelerationLogProcessor();
            // active counts running jobs, most the highest number seen at once, and queued the
            // progress reports below zero.
            int active = 0, most = 0, queued = 0;
            AccelerationLogRecord[] records = Enumerable.Range(1, Environment.ProcessorCount + 2)
                .Select(day => AccelerationLogProcessor.CreateRecord(Logs.Magnitude(folder, string.Format("2012_05_{0:00}-10_00_00", day), Enumerable.Repeat(1.0, 50000)), false))
                .ToArray();

            foreach (AccelerationLogRecord record in records)
            {
                Process(processor, record, delegate(int percentage)
                {
                    // A negative percentage reports a queued job and 0 a job that has just
                    // started.
                    if (percentage < 0)
                    {
                        Interlocked.Increment(ref queued);
                    }
                    else if (percentage == 0)
                    {
                        int now = Interlocked.Increment(ref active);
                        // The lock makes the read and update of most one step across worker
                        // threads.
                        lock (records) { most = Math.Max(most, now); }
                    }
                });
                // On completion the job leaves the active count.
                record.Processing.AddCompletedCallback(delegate { Interlocked.Decrement(ref active); });
            }

            foreach (AccelerationLogRecord record in records)
            {
                record.Processing.Wait();
            }
            // The number of queued reports equals the number of jobs, the first included.
            Assert.Equal(records.Length, queued);
            // At least one job and at most one per processor ran at once.
            Assert.InRange(most, 1, Environment.ProcessorCount);
            Assert.All(records, r => Assert.True(File.Exists(r.ProcessedFilePath)));
        }
    }
}
