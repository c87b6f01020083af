namespace ImpactProcessor {
  using Dravilio;
  using Dravilio.Threading;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Threading;

  /// <summary>
  /// Provides the core of the G-Force impact processor logic.
  /// </summary>
  [System.CLSCompliant(true)]
  public class AccelerationLogProcessor {
    /// <summary>
    /// The fixed string indicating that the acceleration log file being
    /// processed uses magnitude impact data only.
    /// </summary>
    public const string AccelMagLogFileSuffix = "ACCELMAG";

    /// <summary>
    /// The fixed string indicating that the acceleration log file being
    /// processed uses three-axis impact data.
    /// </summary>
    public const string AccelLogFileSuffix = "ACCEL";

    /// <summary>
    /// The fixed string which is appended to the filename of the processed
    /// G-Force impact file when initially created.
    /// </summary>
    public const string ImpactFileSuffix = "IMPACTS";

    /// <summary>
    /// The fixed string indicating that the session information file is being
    /// processed.
    /// </summary>
    public const string InformationFileSuffix = "SESSIONINFO";

    /// <summary>
    /// Initializes a new instance of the <see cref="AccelerationLogProcessor" /> class.
    /// </summary>
    public AccelerationLogProcessor() {
      this.concurentThreadSlotLock = new object();
      // One slot per logical processor caps how many logs are processed at once. Further calls
      // queue until a slot frees.
      this.concurentThreadSlots = new bool[Environment.ProcessorCount];

      for (int i = 0; i < this.concurentThreadSlots.Length; i++)
        this.concurentThreadSlots[i] = false;
    }

    #region private static fields

    /// <summary>
    /// Fixed culture for integer parsing, so the user's regional settings do not affect timestamps.
    /// </summary>
    private static readonly IFormatProvider culture = new CultureInfo("en-NZ", false);
    #endregion

    #region private fields

    private volatile bool[] concurentThreadSlots;
    private object concurentThreadSlotLock;
    #endregion

    #region properties

    /// <summary>
    /// Gets a read-only collection of unprocessed G-Force log impact session objects.
    /// </summary>
    /// <value>The log index.</value>
    public static ReadOnlyCollection<AccelerationLogRecord> LogIndex {
      get {
        // Rescans the folder and all its subfolders on every get. A missing folder gives an empty
        // collection.
        string path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\BioHarness Test Logs\";

        return new ReadOnlyCollection<AccelerationLogRecord>(Directory.Exists(path) ? GetUnprocessedFiles(path) : new List<AccelerationLogRecord>());
      }
    }
    #endregion

    #region public static methods

    /// <summary>
    /// Creates the record.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <param name="force">if set to <c>true</c> [force].</param>
    /// <returns>The g force impact log support object instance.</returns>
    public static AccelerationLogRecord CreateRecord(string file, bool force) {
      // Stays null when the name does not match, when the suffix is neither log type, or when an
      // impact file exists and force is false.
      AccelerationLogRecord record = null;
      // Expects yyyy_MM_dd-HH_mm_ss_SUFFIX.csv. The suffix must then equal ACCEL or ACCELMAG
      // exactly, ignoring case.
      var match = Regex.Match(System.IO.Path.GetFileName(file), @"^(?<Year>\d{4})_(?<Month>\d{2})_(?<Day>\d{2})-(?<Hour>\d{2})_(?<Minute>\d{2})_(?<Second>\d{2})_(?<FileSuffix>.+?)\.csv$", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
      if (match.Success) {
        if (match.Groups["FileSuffix"].Value.Equals(AccelMagLogFileSuffix, StringComparison.InvariantCultureIgnoreCase) ||
          match.Groups["FileSuffix"].Value.Equals(AccelLogFileSuffix, StringComparison.InvariantCultureIgnoreCase)) {
          AccelerationLogRecord.Resolution resolution;
          // Replace swaps every occurrence of the suffix text in the name, not just the trailing
          // one.
          var impactFile = Path.GetDirectoryName(file) + "\\" + Path.GetFileName(file).Replace(match.Groups["FileSuffix"].Value, ImpactFileSuffix);
          // The session info name is upper-cased and its CSV text becomes TXT, so ..._ACCEL.csv
          // maps to ..._SESSIONINFO.TXT.
          var sessionInfoFile = Path.GetDirectoryName(file) + "\\" + Path.GetFileName(file).Replace(match.Groups["FileSuffix"].Value, InformationFileSuffix).ToUpper().Replace("CSV", "TXT");
          string name;

          if (File.Exists(sessionInfoFile)) {
            // Null if no line contains "Name:". Otherwise the trimmed text after the first such
            // label is used.
            name = File.ReadAllLines(sessionInfoFile).Where(line => line.Contains("Name:")).Select(line => line.Substring(line.IndexOf("Name:") + 5).Trim()).FirstOrDefault();
            var logFormat = File.ReadAllLines(sessionInfoFile).Where(line => line.Contains("Log Format:")).Select(line => line.Substring(line.IndexOf("Log Format:") + 11).Trim()).FirstOrDefault();
            // Only format "0011" means 12-bit. A missing or different value means 10-bit.
            if (!string.IsNullOrEmpty(logFormat) && string.Equals(logFormat, "0011", StringComparison.InvariantCultureIgnoreCase)) {
              resolution = AccelerationLogRecord.Resolution.TwelveBit;
            }
            else {
              resolution = AccelerationLogRecord.Resolution.TenBit;
            }
          }
          else {
            // Without a session info file, 12-bit resolution and the name UNKNOWN are assumed.
            resolution = AccelerationLogRecord.Resolution.TwelveBit;
            name = "UNKNOWN";
          }

          // The regex only checks digits, so out-of-range values such as month 13 make the
          // DateTime constructor throw.
          var timeStamp = new DateTime(int.Parse(match.Groups["Year"].Value, NumberStyles.Integer, culture),
              int.Parse(match.Groups["Month"].Value, NumberStyles.Integer, culture),
              int.Parse(match.Groups["Day"].Value, NumberStyles.Integer, culture),
              int.Parse(match.Groups["Hour"].Value, NumberStyles.Integer, culture),
              int.Parse(match.Groups["Minute"].Value, NumberStyles.Integer, culture),
              int.Parse(match.Groups["Second"].Value, NumberStyles.Integer, culture)
            );

          if (!System.IO.File.Exists(impactFile) || force) {
            if (match.Groups["FileSuffix"].Value.Equals(AccelMagLogFileSuffix, StringComparison.InvariantCultureIgnoreCase)) {
              record = new AccelerationLogRecord(name, timeStamp, file, impactFile, typeof(AccelerationMagnitudeDataAtom));
            }
            else if (match.Groups["FileSuffix"].Value.Equals(AccelLogFileSuffix, StringComparison.InvariantCultureIgnoreCase)) {
              record = new AccelerationLogRecord(name, timeStamp, file, impactFile, typeof(AccelerometerDataAtom));
              // Resolution is applied only to three-axis data. Magnitude records keep their
              // default.
              record.RawDataResolution = resolution;
            }
          }
        }
      }

      return record;
    }

    /// <summary>
    /// Starts the processing.
    /// </summary>
    /// <param name="record">The acceleration log object to process.</param>
    /// <param name="baseLimit">The base force limit.</param>
    /// <param name="peakLimit">The peak force limit.</param>
    /// <param name="bin1Limit">The bin1 force limit.</param>
    /// <param name="bin2Limit">The bin2 force limit.</param>
    /// <param name="bin3Limit">The bin3 force limit.</param>
    /// <param name="bin4Limit">The bin4 force limit.</param>
    /// <param name="bin5Limit">The bin5 force limit.</param>
    /// <param name="progress">The progress handler function.</param>
    public void StartProcessing(AccelerationLogRecord record, double baseLimit, double peakLimit, double bin1Limit, double bin2Limit, double bin3Limit, double bin4Limit, double bin5Limit, Action<int> progress) {
      /////////////////////////////////////////
      // 3 variables used by the processing method
      bool cancel = false;
      int samplesProcessed = 0;
      int lastProgressPercentage = 0;
      // Keeps track of the activation state of the DataHeader computation.
      // On entry and exit is false
      bool previouslyOverLimit = false;
      // Cap the progress updates to prevent sending updates too quickly to
      // the UI.
      DateTime lastProgressUpdate = DateTime.Now;
      /////////////////////////////////////////

      int allocatedProcessingSlot = -1;
      // Processing from the start, queued or not, so the row's button cancels the job rather than
      // starting it again.
      record.State = AccelerationLogProcessingState.Processing;
      // The work delegate and the cancel delegate share these captured locals. Cancel only sets
      // the flag.
      record.Processing = CancelableFuture.Create(
        delegate {
          try {
            // report that it is in the queue, not active yet.
            progress(-1);
            // Polls every 100 ms for a free slot. Cancellation is checked after each attempt, even
            // once a slot is taken, and the finally block then frees it.
            while (allocatedProcessingSlot == -1) {
              lock (this.concurentThreadSlotLock) {
                for (int i = 0; i < this.concurentThreadSlots.Length; i++) {
                  if (this.concurentThreadSlots[i] == false) {
                    allocatedProcessingSlot = i;
                    this.concurentThreadSlots[i] = true;

                    break;
                  }
                }
              }
              Thread.Sleep(100);
              if (cancel) {
                throw new OperationCanceledException("Process Cancelled");
              }
            }

            // Report that it is active.
            progress(0);

            var detectedImpacts = new List<ImpactDataAtom>(); // data header
            record.State = AccelerationLogProcessingState.Processing;
            ImpactDataAtom atom = new ImpactDataAtom(); // data header
            int exposureRange1 = 0;
            int exposureRange2 = 0;
            int exposureRange3 = 0;
            int exposureRange4 = 0;
            int exposureRange5 = 0;
            int eventCount = 0;
            atom.Area = 0.0;
            atom.Duration = null;
            atom.Peak = 0;
            atom.RiseTime = null;
            atom.Timestamp = null;
            atom.ImpactNumber = 1;

            var gForceDataList = new List<AccelerationLogRecord.RecordData>();
            gForceDataList.AddRange(record.Data);
            // The sample interval is averaged over the span of timestamped samples and rounded to
            // whole milliseconds. For example, 2.5 s across 250 intervals gives a delta of 0.01 s.
            // At least two timestamped samples are needed.
            var startIndex = gForceDataList.FindIndex((data) => { return data.Timestamp.HasValue; });
            var endIndex = gForceDataList.FindLastIndex((data) => { return data.Timestamp.HasValue; });
            var timeDelta = (gForceDataList[endIndex].Timestamp.Value - gForceDataList[startIndex].Timestamp.Value).TotalMilliseconds / 1000.0;
            var delta = Math.Round(timeDelta / (endIndex - startIndex), 3);
            foreach (AccelerationLogRecord.RecordData gForceData in gForceDataList) {
              if (cancel) {
                throw new OperationCanceledException("Process Cancelled");
              }

              // Sends at most one update per 400 ms, and only when the integer percentage rises.
              // For example, 1234 of 5000 samples reports 24.
              if ((DateTime.Now - lastProgressUpdate).TotalMilliseconds > 400) {
                lastProgressUpdate = DateTime.Now;
                if (lastProgressPercentage < (100 * samplesProcessed / gForceDataList.Count)) {
                  lastProgressPercentage = 100 * samplesProcessed / gForceDataList.Count;
                  progress(lastProgressPercentage);
                }
              }
              samplesProcessed++;
              // An impact spans consecutive samples at or above baseLimit. It starts at the first
              // such sample.
              if (gForceData.Magnitude.Value >= baseLimit) {
                if (!previouslyOverLimit) {
                  atom.Timestamp = gForceData.Timestamp.Value;
                  previouslyOverLimit = true;
                }

                // Area is a rectangle sum of magnitude times the sample interval.
                atom.Area += delta * gForceData.Magnitude.Value;
                // The peak moves only on a strict increase, so ties keep the earlier sample's rise
                // time.
                if (atom.Peak < gForceData.Magnitude.Value) {
                  atom.Peak = gForceData.Magnitude.Value;
                  // Rise time runs from the impact start to the peak sample plus one interval.
                  // With a delta of 0.01, a peak on the first sample gives 10 ms.
                  atom.RiseTime = gForceData.Timestamp.Value - atom.Timestamp.Value + new TimeSpan(0, 0, 0, 0, (int)(delta * 1000));
                }
              }
              else if (previouslyOverLimit) {
                previouslyOverLimit = false;
                // Duration ends at the first sample back under baseLimit, plus one interval. An
                // impact still over the limit at the last sample is never closed and is not
                // written.
                atom.Duration = gForceData.Timestamp.Value - atom.Timestamp.Value + new TimeSpan(0, 0, 0, 0, (int)(delta * 1000));

                // Impacts below peakLimit are dropped, and their atom is reused after the reset
                // below.
                if (atom.Peak >= peakLimit) {
                  // Limits are checked from the highest down, so each impact counts only in the
                  // highest bin it reaches. An impact under bin1Limit counts in no bin but still
                  // gets a number.
                  if (atom.Peak >= bin5Limit) {
                    exposureRange5++;
                  }
                  else if (atom.Peak >= bin4Limit) {
                    exposureRange4++;
                  }
                  else if (atom.Peak >= bin3Limit) {
                    exposureRange3++;
                  }
                  else if (atom.Peak >= bin2Limit) {
                    exposureRange2++;
                  }
                  else if (atom.Peak >= bin1Limit) {
                    exposureRange1++;
                  }

                  eventCount++;

                  // Each stored atom carries running totals up to and including itself, so the
                  // last one holds the session totals.
                  atom.ExposureRange1 = exposureRange1;
                  atom.ExposureRange2 = exposureRange2;
                  atom.ExposureRange3 = exposureRange3;
                  atom.ExposureRange4 = exposureRange4;
                  atom.ExposureRange5 = exposureRange5;

                  atom.ImpactNumber = eventCount;

                  detectedImpacts.Add(atom);
                  // The list keeps a reference to the atom, so a fresh one is needed before the
                  // fields are reset.
                  atom = new ImpactDataAtom();
                }

                atom.Area = 0.0;
                atom.Duration = null;
                atom.Peak = 0;
                atom.RiseTime = null;
                atom.Timestamp = null;
              }
            }

            Dravilio.FileIO.WriteFileData<ImpactDataAtom>(record.ProcessedFilePath, detectedImpacts.ToArray());
            record.State = AccelerationLogProcessingState.Done;
            // A cancel that arrives during or after the write removes the file and then ends the
            // job like earlier cancels, which throw inside the loop before anything is written.
            if (cancel) {
              progress(0);
              System.IO.File.Delete(record.ProcessedFilePath);
              throw new OperationCanceledException("Process Cancelled");
            }
          }
          catch {
            // Cancellation also ends here, so a cancelled run is marked Error.
            record.State = AccelerationLogProcessingState.Error;
            throw;
          }
          finally {
            // Frees the slot on success, failure or cancellation. A value of -1 means no slot was
            // taken.
            lock (this.concurentThreadSlotLock) {
              if (allocatedProcessingSlot != -1) {
                this.concurentThreadSlots[allocatedProcessingSlot] = false;
              }
            }
          }

          return;
        },
        delegate {
          cancel = true;

          return; // cancel delegate
        }
     );

      return; // record.Processing delegate
    }

    #endregion

    #region private static methods

    /// <summary>
    /// Gets the unprocessed files.
    /// </summary>
    /// <param name="startPath">The start path.</param>
    /// <returns>List of log processing objects.</returns>
    private static List<AccelerationLogRecord> GetUnprocessedFiles(string startPath) {
      var list = new List<AccelerationLogRecord>();

      // Subfolders are scanned first, so their records precede this folder's own.
      foreach (var directory in Directory.GetDirectories(startPath)) {
        list.AddRange(GetUnprocessedFiles(directory));
      }

      AccelerationLogRecord gForceLog;
      foreach (var file in Directory.GetFiles(startPath)) {
        // Force is false, so logs that already have an impact file are skipped.
        gForceLog = CreateRecord(file, false);
        if (gForceLog != null) {
          list.Add(gForceLog);
        }
      }

      return list;
    }
    #endregion
  }
}
