/*
 * A mutable pair of a row index and a column index.
 */
namespace EvriVo.Manager.GameBoard
{
    public struct TilePosition
    {
        public TilePosition(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; set; }
        public int Col { get; set; }
    }
}
