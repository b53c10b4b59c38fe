using System.Windows.Forms;
namespace Library
{
    public static class DataGridExtender
    {
        /// <summary>
        /// Sets cursor position to a specific position inside a cell. 
        /// This method only works if current cell is type of TextBox
        /// </summary>
        /// <param name="grid">DataGridView to expand its functionality</param>
        /// <param name="position">Postion of cursor in TextBox cell</param>
        /// <returns>Returns true if TextBox is initiated succesfully.</returns>
        public static bool SetCursorPosition(this DataGridView grid, int position)
        {
            //Cast cell to TextBoxCell
            var textBoxCell = grid.CurrentCell as DataGridViewTextBoxCell;
            if (textBoxCell != null)
            {
                //if cell is not in edit mode , Initiate edit mode
                if (!textBoxCell.IsInEditMode)
                {
                    grid.CurrentCell = textBoxCell;
                    grid.BeginEdit(false);
                }
                // EditingControl stays null if the edit could not start, for example on a
                // read-only cell.
                var textBox = grid.EditingControl as TextBox;
                if (textBox == null)
                {
                    return false;
                }
                //Set the cursor position
                textBox.SelectionStart = position;
                //Set cursor length to zero, it prevents further actions
                textBox.SelectionLength = 0;
                return true;
            }
            return false;
        }
    }
}
