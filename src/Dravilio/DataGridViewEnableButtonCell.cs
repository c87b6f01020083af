namespace Dravilio {

  using System.Windows.Forms;

  /// <summary>
  /// The button cell of a <see cref="DataGridViewEnableButtonColumn" />, by which a click on a
  /// row's button is told from a click on its other cells.
  /// </summary>
  public class DataGridViewEnableButtonCell : DataGridViewButtonCell {
  }
}
