using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of lattices kept row by row in a flat list, since Unity cannot serialize 2-D arrays.
/// Up is y+1, Down y-1, Left x-1, Right x+1; any cell outside the grid is null.
/// </summary>
[System.Serializable]
public class LatticeMatrix {

	public class LatticeMatrixLength
	{
		public int startPos;
		public int length;		//last index + 1
	}

	[SerializeField]
	int _xCount;
	[SerializeField]
	int _yCount;
	[SerializeField]
	List<Lattice> lattices = new List<Lattice>();

	public int xCount
	{
		get{ return _xCount; }
	}
	public int yCount
	{
		get{ return _yCount; }
	}
	public int latticeCount
	{
		get{ return lattices.Count; }
	}

	public void AddXLattices()
	{
		Resize(_xCount + 1, _yCount);
	}
	public void AddYLattices()
	{
		Resize(_xCount, _yCount + 1);
	}
	public void RemoveXLattices()
	{
		if(_xCount > 0)
			Resize(_xCount - 1, _yCount);
	}
	public void RemoveYLattices()
	{
		if(_yCount > 0)
			Resize(_xCount, _yCount - 1);
	}

	/// <summary>
	/// Cells kept inside the new size stay; the others are new lattices.
	/// </summary>
	void Resize(int setX, int setY)
	{
		List<Lattice> newLattices = new List<Lattice>();
		for(int y = 0; y < setY; y ++)
		{
			for(int x = 0; x < setX; x ++)
			{
				Lattice lattice = GetLattice(x, y);
				if(lattice == null)
				{
					lattice = new Lattice();
					lattice.SetXY(x, y);
				}
				newLattices.Add(lattice);
			}
		}
		lattices = newLattices;
		_xCount = setX;
		_yCount = setY;
	}

	public void CreateLattices(int setX, int setY)
	{
		lattices.Clear();
		_xCount = 0;
		_yCount = 0;
		Resize(setX, setY);
	}

	public Lattice GetLattice(int x, int y)
	{
		if(x < 0 || y < 0 || x >= _xCount || y >= _yCount)
			return null;
		return lattices[y * _xCount + x];
	}

	public Lattice GetLattice(int x, int y, LatticeMatrixDirection dir)
	{
		switch(dir)
		{
		case LatticeMatrixDirection.Up:
			return GetLattice(x, y + 1);
		case LatticeMatrixDirection.Down:
			return GetLattice(x, y - 1);
		case LatticeMatrixDirection.Left:
			return GetLattice(x - 1, y);
		default:
			return GetLattice(x + 1, y);
		}
	}

	public Lattice GetLattice(Lattice getLattice, LatticeMatrixDirection dir)
	{
		if(getLattice == null)
			return null;
		return GetLattice(getLattice.x, getLattice.y, dir);
	}

	/// <summary>
	/// Stores the reference itself (null too) and leaves its x and y alone.
	/// </summary>
	public void SetLattice(int x, int y, Lattice setLattice)
	{
		lattices[y * _xCount + x] = setLattice;
	}

	/// <summary>
	/// The 4 side cells, or all 8 with the corners when isQuartet is false; cells outside are left out.
	/// </summary>
	public List<Lattice> GetSideLattice(int x, int y, bool isQuartet)
	{
		List<Lattice> sideLattices = new List<Lattice>();
		for(int dx = -1; dx <= 1; dx ++)
		{
			for(int dy = -1; dy <= 1; dy ++)
			{
				if((dx == 0 && dy == 0) || (isQuartet && dx != 0 && dy != 0))
					continue;
				Lattice sideLattice = GetLattice(x + dx, y + dy);
				if(sideLattice != null)
					sideLattices.Add(sideLattice);
			}
		}
		return sideLattices;
	}

	/// <summary>
	/// Row y from its first to its last cell that is not null.
	/// </summary>
	public LatticeMatrixLength GetMatrixWidth(int yPos)
	{
		LatticeMatrixLength width = new LatticeMatrixLength();
		for(int x = 0; x < _xCount; x ++)
		{
			if(!Lattice.IsNull(GetLattice(x, yPos)))
			{
				if(width.length == 0)
					width.startPos = x;
				width.length = x + 1;
			}
		}
		return width;
	}

	/// <summary>
	/// Column x from its first to its last cell that is not null.
	/// </summary>
	public LatticeMatrixLength GetMatrixHeight(int xPos)
	{
		LatticeMatrixLength height = new LatticeMatrixLength();
		for(int y = 0; y < _yCount; y ++)
		{
			if(!Lattice.IsNull(GetLattice(xPos, y)))
			{
				if(height.length == 0)
					height.startPos = y;
				height.length = y + 1;
			}
		}
		return height;
	}
}
