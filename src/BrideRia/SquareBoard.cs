/*
 * Lays out a rows-by-cols grid of cells centred on the component's local origin, each cell holding
 * a coord, a world-space centre and a tile slot that starts as the default of T. OnAwake calls
 * createCells, which fills _cells in row-major order. GetCell depends on that order to find a cell
 * by index. GetAdjacentCells builds on GetCell, and CoordByPosition maps a point back to a coord.
 * The board's methods need createCells to have run first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
namespace BrideRia {
    public class Coord {
        public Int16 row, col;
        public Coord(Int16 row, Int16 col) {
            this.row = row;
            this.col = col;
        }
        public bool Equals(Coord coord) {
            return (this.row == coord.row && this.col == coord.col);
        }
    }

    public class Cell<T> {
        public T tile;
        public Coord coord;
        public Vector3 position;
        public Cell(Coord coord, Vector3 position) {
            this.coord = coord;
            this.position = position;
            this.tile = default(T);
        }
    }

    public class SquareBoard<T>:MonoBehaviour {
        public int rows, cols;
        public Vector2 gridSize;

        private List <Cell<T> > _cells;
        public List<Cell<T>> cells {
            get {
                return _cells;
            }
        }
        public List<Cell<T>> emptyCells{
            get{
                // Each read builds a new list by filtering every cell whose tile is null;
                // nonEmptyCells does the reverse.
                return _cells.FindAll (cell => cell.tile == null);
            }
        }
        public List<Cell<T>> nonEmptyCells{
            get{
                return _cells.FindAll (cell => cell.tile != null);
            }
        }

        public override void OnAwake(){
            createCells();
        }
        private Vector2 original {
            get {
                // Bottom-left corner of the grid, offset so the grid is centred on zero, e.g. cols
                // 4 with gridSize.x 1 gives x = -2.
                return new Vector2(gridSize.x * cols / -2.0f, gridSize.y * rows / -2.0f);
            }
        }

        //public methods

        public void createCells() {
            _cells = new List<Cell<T>>();
            for (int r = 0; r < this.rows; r++) {
                for (int c = 0; c < this.cols; c++) {
                    Coord coord = new Coord((Int16)r, (Int16)c);
                    var pos = CenterOfCoord(coord);
                    Cell<T> cell = new Cell<T>(coord, pos);
                    _cells.Add(cell);
                }
            }
        }

        public Cell<T> GetCell(Coord coord) {
            if (coord.row < 0 || coord.col < 0 || coord.row >= this.rows || coord.col >= this.cols) {return null;}
            // The index matches createCells' row-major order, e.g. row 2, col 3 with cols 5 gives
            // index 13; out-of-range coords return null instead.
            return _cells[coord.row * this.cols + coord.col];
        }
        public List<Cell<T> > GetAdjacentCells(Cell<T> cell) {
            List<Cell<T> > cells = new List<Cell<T>>();
            // Neighbours are checked in the order row+1, row-1, col-1, col+1, and missing ones are
            // skipped, so a corner cell yields only 2.
            Cell<T> c = GetCell(new Coord((Int16)(cell.coord.row + 1), cell.coord.col)); if (c != null) cells.Add(c);
            c = GetCell(new Coord((Int16)(cell.coord.row - 1), cell.coord.col)); if (c != null) cells.Add(c);
            c = GetCell(new Coord(cell.coord.row, (Int16)(cell.coord.col - 1))); if (c != null) cells.Add(c);
            c = GetCell(new Coord(cell.coord.row, (Int16)(cell.coord.col + 1))); if (c != null) cells.Add(c);
            return cells;
        }

        public Vector3 CenterOfCoord(Coord coord) {
            Vector2 ori = this.original;
            // e.g. ori.x -2, gridSize.x 1, col 0 gives -2 + 0 + 0.5 = -1.5, the middle of the
            // first column.
            return new Vector3(ori.x + this.gridSize.x * coord.col + this.gridSize.x / 2, original.y + this.gridSize.y * coord.row + this.gridSize.y / 2, 0);
        }
        public Coord CoordByPosition(Vector3 pos) {
            // Points outside the grid return (-1, -1), which GetCell turns into null.
            if (pos.x < original.x || pos.y < original.y || pos.x > original.x + gridSize.x * cols || pos.y > original.y + gridSize.y * rows)
                return new Coord(-1, -1);
            // The cast truncates, e.g. pos.y -0.2 with original.y -2 and gridSize.y 1 gives 1.8,
            // so row 1.
            Int16 row = (Int16)((pos.y - original.y) / gridSize.y);
            Int16 col = (Int16)((pos.x - original.x) / gridSize.x);
            return new Coord(row, col);
        }



    }
}
