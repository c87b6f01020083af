/*
 * Reads and writes text files with one record per line, leaving each IDataAtom type to define the
 * line layout through HeaderString and RowString. WriteFileData writes one header line, so reading
 * that file back needs headerlines of 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace Dravilio
{
    /// <summary>
    /// FileIO implements generic functions to read and write csv input files.
    /// </summary>
    public static class FileIO
    {
        /// <summary>
        /// A line whose RowString setter throws is skipped; any other line is kept even if all its
        /// values came out null, as happens with blank lines for AccelerometerDataAtom.
        /// </summary>
        public static T[] LoadFileData<T>(String filename, int headerlines) where T : IDataAtom, new()
        {
            var samplearray = new List<T>();
            StreamReader inputFile = null;

            try
            {
                inputFile = new StreamReader(filename);
                // Past the end of a short file ReadLine returns null, so extra header lines cause
                // no error.
                for (var lineCounter = 0; lineCounter < headerlines; lineCounter++)
                {
                    inputFile.ReadLine();       // Used to skip provided number of header lines
                }

                while (inputFile.EndOfStream == false)
                {
                    T sample;
                    
                    try
                    {
                        sample = new T();
                        sample.RowString = inputFile.ReadLine();
                    }
                    catch
                    {
                        continue;
                    }

                    samplearray.Add(sample);
                }

                inputFile.Close();
                var returnarray = samplearray.ToArray();
                samplearray.Clear();            // Releasing memory as soon as possible
                return returnarray;
            }
            finally
            {
                // Also runs after the normal Close, which has no further effect on a reader, and
                // releases the file when an exception escapes.
                if (inputFile != null)
                {
                    try
                    {
                        inputFile.Close();
                    }
                    finally
                    {
                        inputFile = null;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites any existing file, writing the header taken from a new T and then each
        /// element's RowString in array order.
        /// </summary>
        public static void WriteFileData<T>(String filename, T[] atomArray)
            where T : IDataAtom, new()
        {
            StreamWriter outputFile = null;

            try
            {
                outputFile = new StreamWriter(filename);

                outputFile.WriteLine(new T().HeaderString);      // Writes the column headers for the data file

                foreach (var atom in atomArray)
                {
                    outputFile.WriteLine(atom.RowString);
                }
                
                outputFile.Close();
            }
            catch
            {
                throw;
            }
            finally
            {
                // Errors from this second Close are swallowed, so the caller sees only an
                // exception raised by the writing itself.
                if(outputFile != null)
                {
                    try
                    {
                        outputFile.Close();
                    }
                    // ReSharper disable EmptyGeneralCatchClause
                    catch
                    // ReSharper restore EmptyGeneralCatchClause
                    {}
                }
            }
        }
    }
}
