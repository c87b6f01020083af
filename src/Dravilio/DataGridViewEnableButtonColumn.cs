namespace Dravilio {

  using System.Windows.Forms;

  /// <summary>
  /// A button column whose cells are <see cref="DataGridViewEnableButtonCell" /> instances.
  /// </summary>
  public class DataGridViewEnableButtonColumn : DataGridViewButtonColumn {
    
    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DataGridViewEnableButtonColumn" /> class.
    /// </summary>
    public DataGridViewEnableButtonColumn() {
      // Rows clone this template, so every cell in the column is a DataGridViewEnableButtonCell.
      this.CellTemplate = new DataGridViewEnableButtonCell();
    }
    #endregion
  }
}
