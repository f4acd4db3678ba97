/*
 * Checks LatticeMatrix on fresh grids from the Matrix helper, so no test shares state. Lookups by
 * coordinate or direction give null off the board, Up raises y and Down lowers it, and side
 * queries leave out off-board neighbours. SetLattice stores another grid's object without changing
 * its x, and row extents drop a null-marked end cell.
 */
using System.Collections.Generic;
using Xunit;

public class LatticeMatrixTests
{
	/// <summary>
	/// The first argument is the width, so Matrix(3, 2) has x 0..2 and y 0..1; that is why x 3 and
	/// y 2 come back null.
	/// </summary>
	static LatticeMatrix Matrix(int x, int y)
	{
		LatticeMatrix matrix = new LatticeMatrix();
		matrix.CreateLattices(x, y);
		return matrix;
	}

	[Fact]
	public void CellsOutsideTheBoardAreNull()
	{
		LatticeMatrix matrix = Matrix(3, 2);
		Assert.Null(matrix.GetLattice(-1, 0));
		Assert.Null(matrix.GetLattice(0, -1));
		Assert.Null(matrix.GetLattice(3, 0));
		Assert.Null(matrix.GetLattice(0, 2));
		Assert.Null(matrix.GetLattice(2, 1, LatticeMatrixDirection.Right));
		Assert.Null(matrix.GetLattice(matrix.GetLattice(0, 0), LatticeMatrixDirection.Down));
		Lattice corner = matrix.GetLattice(2, 1);
		Assert.Equal(2, corner.x);
		Assert.Equal(1, corner.y);
		Assert.NotSame(matrix.GetLattice(0, 1), matrix.GetLattice(1, 0));
	}

	[Fact]
	public void DirectionsStepOneCell()
	{
		LatticeMatrix matrix = Matrix(3, 3);
		Lattice centre = matrix.GetLattice(1, 1);
		Assert.Same(matrix.GetLattice(1, 2), matrix.GetLattice(centre, LatticeMatrixDirection.Up));
		Assert.Same(matrix.GetLattice(1, 0), matrix.GetLattice(centre, LatticeMatrixDirection.Down));
		Assert.Same(matrix.GetLattice(0, 1), matrix.GetLattice(1, 1, LatticeMatrixDirection.Left));
		Assert.Same(matrix.GetLattice(2, 1), matrix.GetLattice(1, 1, LatticeMatrixDirection.Right));
	}

	[Fact]
	public void SideLatticesAreFourOrEightAndStayOnTheBoard()
	{
		LatticeMatrix matrix = Matrix(3, 3);
		List<Lattice> four = matrix.GetSideLattice(1, 1, true);
		Assert.Equal(4, four.Count);
		Assert.DoesNotContain(matrix.GetLattice(0, 0), four);
		Assert.Equal(8, matrix.GetSideLattice(1, 1, false).Count);
		// The corner (0, 0) has two of the four straight neighbours and three of the eight;
		// off-board ones are dropped from the list rather than added as null.
		Assert.Equal(2, matrix.GetSideLattice(0, 0, true).Count);
		Assert.Equal(3, matrix.GetSideLattice(0, 0, false).Count);
		Assert.All(matrix.GetSideLattice(2, 2, false), l => Assert.NotNull(l));
	}

	[Fact]
	public void SetLatticeKeepsTheObjectAndItsPlace()
	{
		LatticeMatrix board = Matrix(3, 3);
		LatticeMatrix view = Matrix(2, 1);
		view.SetLattice(1, 0, board.GetLattice(2, 2));
		Assert.Same(board.GetLattice(2, 2), view.GetLattice(1, 0));
		Assert.Equal(2, view.GetLattice(1, 0).x);
	}

	[Fact]
	public void RowAndColumnExtentsSkipNullEnds()
	{
		LatticeMatrix matrix = Matrix(5, 3);
		// In row 1 the null-marked first cell moves startPos to 1 and leaves length 4, so the
		// hidden last cell still counts; column 0 keeps 0 and 3 because its null cell sits in the
		// middle.
		matrix.GetLattice(0, 1).isNull = true;
		matrix.GetLattice(4, 1).isHide = true;
		LatticeMatrix.LatticeMatrixLength row = matrix.GetMatrixWidth(1);
		Assert.Equal(1, row.startPos);
		Assert.Equal(4, row.length);
		LatticeMatrix.LatticeMatrixLength column = matrix.GetMatrixHeight(0);
		Assert.Equal(0, column.startPos);
		Assert.Equal(3, column.length);
	}
}
