namespace Dravilio.Threading {

  // BCL
  using System;

  /// <summary>
  /// Argument checks for the futures.
  /// </summary>
  static class Contract {

    /// <summary>
    /// Throws <see cref="ArgumentNullException" /> when the value is null.
    /// </summary>
    /// <param name="value">The value to check.</param>
    internal static void ThrowIfNull(object value) {
      if (value == null) {
        throw new ArgumentNullException("value");
      }
    }
  }
}
