/// <summary>
/// LatticeMatrix.GetLattice sends Right and any unlisted value to x+1.
/// </summary>
public enum LatticeMatrixDirection {
	Up,
	Down,
	Left,
	Right
}
