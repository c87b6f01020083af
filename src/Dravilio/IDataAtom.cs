using System;

namespace Dravilio
{
    /// <summary>
    /// Represents a generic unit of processing of a continuous stream of
    /// data, called a data atom.
    /// </summary>
    public interface IDataAtom
    {
        /// <summary>
        /// Nullable, so an atom may lack a sequence number or a timestamp. A byte sequence number
        /// covers only 0 to 255.
        /// </summary>
        Nullable<Byte>      SequenceNumber  { get; }
        Nullable<DateTime>  Timestamp       { get; }
        String              RowString       { get; set; }
        String              HeaderString    { get; }
    }
}
