/*
 * Keeps track of one acceleration log that is waiting for impact processing: its subject,
 * timestamp, source and output paths, processing state and grid row. On request it turns the
 * source file into timestamp and magnitude pairs. The constructor sets the state to Pending. State
 * sits on a volatile field so that it can be read and written from different threads. Each read of
 * Data loads the file again and picks a parse path from the file type given at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Dravilio.Threading;

namespace Dravilio
{
    /*
     * Tries to recreate the DravilioUploadPC data structure
     */
    [System.CLSCompliant(true)]
    public class AccelerationLogRecord
    {
        public enum Resolution
        {
            TenBit,
            TwelveBit
        }

        public struct RecordData
        {
            public DateTime? Timestamp;
            public double? Magnitude;

            public RecordData(DateTime? timestamp, double? magnitude)
            {
                this.Timestamp = timestamp;
                this.Magnitude = magnitude;
            }
        }

        /// <summary>
        /// Chooses which atom type Data loads and how it converts each atom; any other type makes
        /// Data throw.
        /// </summary>
        private Type fileType;
        /// <summary>
        /// Marked volatile so that a read on one thread sees the latest write made on another
        /// thread, without a lock.
        /// </summary>
        private volatile ImpactProcessor.AccelerationLogProcessingState myState;

        public AccelerationLogRecord(string subjectName, DateTime timestamp, string logPath,
            string processedFilePath, Type fileType)
        {
            this.SubjectName = subjectName;
            this.LogTimestamp = timestamp;
            this.FileToBeProcessedPath = logPath;
            this.ProcessedFilePath = processedFilePath;
            // Every new record starts as Pending, whatever state the files on disk are in.
            this.State = ImpactProcessor.AccelerationLogProcessingState.Pending;
            this.fileType = fileType;
        }

        public string SubjectName { get; private set; }

        public DateTime LogTimestamp { get; private set; }
        
        public string FileToBeProcessedPath { get; private set; }
        
        public string ProcessedFilePath { get; private set; }
        
        /// <summary>
        /// Checked against the disk on every read, so it turns true as soon as the processed file
        /// exists, whatever State says.
        /// </summary>
        public bool LogProcessed
        {
            get
            {
                return File.Exists(this.ProcessedFilePath);
            }
        }
        
        //By requesting the processing to be cancelled then awaiting the task,
        //you can hang the UI thread fairly easily.
        public CancelableFuture Processing { get; set; }

        public ImpactProcessor.AccelerationLogProcessingState State
        {
            get
            {
                return this.myState;
            }
            set
            {
                this.myState = value;
            }
        }

        /// <summary>
        /// Applies only to raw accelerometer files and has to be set before Data is read; left
        /// unset it is TenBit, the enum's first member.
        /// </summary>
        public Resolution RawDataResolution { get; set; }

        public DataGridViewRow Row { get; set; }

        /// <summary>
        /// Each access loads and converts the whole file again, so a caller that needs the data
        /// more than once should keep the returned collection.
        /// </summary>
        public ReadOnlyCollection<RecordData> Data
        {
            get
            {
                List<RecordData> data = new List<RecordData>();
                if (this.fileType == typeof(AccelerationMagnitudeDataAtom))
                {
                    AccelerationMagnitudeDataAtom[] workingData =
                        FileIO.LoadFileData<AccelerationMagnitudeDataAtom>(this.FileToBeProcessedPath, 1);
                    foreach (AccelerationMagnitudeDataAtom item in workingData)
                    {
                        data.Add(new RecordData(item.Timestamp, item.AccelerationMagnitude));
                    }
                }
                else if (this.fileType == typeof(AccelerometerDataAtom))
                {
                    // Raw counts are centred on the resting value and scaled by the count for 1 g;
                    // at twelve bits a reading of 2214 gives (2214 - 2048) / 83 = 2 g, and at ten
                    // bits 532.75 gives 1 g.
                    int restingValue = RawDataResolution == Resolution.TenBit ? 512 : 2048;
                    double GravityCount = RawDataResolution == Resolution.TenBit ? 20.75 : 83;

                    AccelerometerDataAtom[] workingData =
                        FileIO.LoadFileData<AccelerometerDataAtom>(this.FileToBeProcessedPath, 1);
                    foreach (AccelerometerDataAtom item in workingData)
                    {
                        // subtract resting g and then divide by value of 1g
                        ThreeAxisDouble? scaledAcceleration = null;
                        if (item.Acceleration != null)
                        {
                            ThreeAxisDouble temp = new ThreeAxisDouble();
                            // An axis with no value is left unset in temp rather than being
                            // scaled.
                            if (item.Acceleration.Value.X != null)
                            {
                                temp.X = (item.Acceleration.Value.X.Value - restingValue) / GravityCount;
                            }

                            if (item.Acceleration.Value.Y != null)
                            {
                                temp.Y = (item.Acceleration.Value.Y.Value - restingValue) / GravityCount;
                            }

                            if (item.Acceleration.Value.Z != null)
                            {
                                temp.Z = (item.Acceleration.Value.Z.Value - restingValue) / GravityCount;
                            }

                            scaledAcceleration = temp;
                        }

                        // The timestamp passes through unchanged; an atom with no acceleration
                        // gives a null magnitude, otherwise the magnitude is taken over all three
                        // scaled axes.
                        data.Add(new RecordData(item.Timestamp,
                            item.Acceleration == null
                                ? (double?)null
                                : scaledAcceleration.Value.Magnitude(ThreeAxisDouble.Axes.X
                                                                     | ThreeAxisDouble.Axes.Y
                                                                     | ThreeAxisDouble.Axes.Z)));
                    }
                }
                else
                {
                    // Thrown only when Data is read, not when the record is built with an
                    // unsupported type.
                    throw new NotImplementedException(@"Unsupported File.");
                }

                return new ReadOnlyCollection<RecordData>(data);
            }
        }
    }
}
