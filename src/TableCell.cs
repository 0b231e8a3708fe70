using System;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Class to hold a table cell info
    /// </summary>
    public class TableCell : IDisposable
    {
        /// <summary>
        /// Immutable Column property
        /// </summary>
        private readonly int _column;
        /// <summary>
        /// Immutable Control Character indicator
        /// </summary>
        private readonly bool _controlCharacter;
        /// <summary>
        /// Immutable HeaderRow "Indicator"
        /// </summary>
        private readonly bool _headerRow;
        /// <summary>
        /// Immutable Row Property
        /// </summary>
        private readonly int _row;
        /// <summary>
        /// Immutable TableId property
        /// </summary>
        private readonly string _tableId;
        /// <summary>
        /// TableCell Constructor
        /// </summary>
        /// <param name="parentCell">Table Parent Cell</param>
        /// <param name="headerRow">HeaderRow Indicator</param>
        /// <param name="tableId">The Table Id</param>
        /// <param name="row">The cell row</param>
        /// <param name="column">The cell column</param>
        public TableCell(TableCell parentCell, bool headerRow, string tableId, int row, int column)
        {
            // This overload leaves ControlCharacter false. A null parentCell means the cell has no
            // parent.
            ParentCell = parentCell;
            _tableId = tableId;
            _row = row;
            _column = column;
            _headerRow = headerRow;
        }

        /// <summary>
        /// TableCell Constructor
        /// </summary>
        /// <param name="parentCell">The cell parent cell</param>
        /// <param name="headerRow">The HeaderRow indicator</param>
        /// <param name="tableId">The Table Id</param>
        /// <param name="row">The cell row</param>
        /// <param name="column">The cell column</param>
        /// <param name="controlCharacter">ControlCharacter indicator</param>
        public TableCell(TableCell parentCell, bool headerRow, string tableId, int row, int column, bool controlCharacter)
        {
            ParentCell = parentCell;
            _controlCharacter = controlCharacter;
            _tableId = tableId;
            _row = row;
            _column = column;
            _headerRow = headerRow;
        }
        /// <summary>
        /// ControlCharacter property getter, returns ControlChracater indicator (Immutable)
        /// </summary>
        public bool ControlCharacter { get { return _controlCharacter; } }
        /// <summary>
        /// ParentCell getter property
        /// </summary>
        public TableCell ParentCell { get; private set; }
        /// <summary>
        /// TableId property getter. Returns the instance TableId (Immutable)
        /// </summary>
        public string TableId { get { return _tableId; } }
        /// <summary>
        /// Row property getter. Returns the instance Row (Immutable)
        /// </summary>
        public int Row { get { return _row; } }
        /// <summary>
        /// Column property getter. Returns the instance Column (Immutable)
        /// </summary>
        public int Column { get { return _column; } }
        /// <summary>
        /// HeaderRow "Indicator" getter
        /// </summary>
        public bool HeaderRow { get { return _headerRow; } }
        /// <summary>
        /// Dispose Method
        /// </summary>
        public void Dispose()
        {
            // Dispose drops only the parent reference. TableId, Row, Column and the flags stay
            // readable, but ToString no longer reports "Has Parent".
            ParentCell = null;
        }
        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns>String value for visualization</returns>
        public override string ToString()
        {
            // For example, table "t1", row 2, column 3, as a control character with a parent,
            // gives "TableId: t1, Row: 2, Col: 3, ControlChar, Has Parent". HeaderRow is never
            // shown.
            string s = String.Format("TableId: {0}, Row: {1}, Col: {2}", TableId, Row, Column);
            if (ControlCharacter)
            {
                s = s + ", ControlChar";
            }
            if (ParentCell != null)
            {
                s = s + String.Format(", Has Parent");
            }

            return s;
        }
    }
}
