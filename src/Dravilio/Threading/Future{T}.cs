namespace Dravilio.Threading {

  // BCL
  using System;

  /// <summary>
  /// Represents a future with a return type.
  /// </summary>
  /// <typeparam name="T">The return type.</typeparam>
  public class Future<T> : Future, IFuture<T> {
    /// <summary>
    /// Initializes a new instance of the <see cref="Future&lt;T&gt;" /> class.
    /// </summary>
    /// <param name="function">The function.</param>
    internal Future(Func<T> function)
      : base(null) {

      this.function = function;
    }

    private readonly Func<T> function;
    private T value;

    /// <summary>
    /// Waits for the function, then gets its result.
    /// </summary>
    /// <exception cref="FutureException">The function threw; the failure is the inner exception.</exception>
    public T Value {
      get {
        Wait();
        return value;
      }
    }

    /// <summary>
    /// Runs the function and keeps its result.
    /// </summary>
    protected override void Execute() {
      value = function();
    }
  }
}
