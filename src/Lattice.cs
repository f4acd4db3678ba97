/*
 * One serializable board cell. It holds state flags, grid coordinates and an ordered list of
 * layers, each with a GameObject, a visibility flag and spawn info. Coordinates change only
 * through SetXY. The layer methods check index and membership, so an index at or past Count or an
 * absent layer is ignored instead of throwing. IsNull treats a missing, empty or hidden cell
 * alike.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Lattice {
	public bool isNull = false;
	public bool isSpawn = false;
	public LatticeSpawnItemType latticeSpawnItemType = LatticeSpawnItemType.None;
	public bool isHide = false;
	public bool isGetDropItemLattice = false;
	public bool isInPopCompose = false;
	
	public bool isDroping = false;
	
	public LatteceItemType latteceItemType = LatteceItemType.RandomItem;
	
	/// <summary>
	/// The backing fields are serialized so the coordinates persist with the cell, while the public
	/// properties stay read-only.
	/// </summary>
	[SerializeField]
	int _x;
	[SerializeField]
	int _y;
	public int x
	{
		get{ return _x ;}
	}
	public int y
	{
		get{ return _y ;}
	}

	public void SetXY( int setX , int setY )
	{
		_x = setX;
		_y = setY;
	}

	[SerializeField]
	List<LatticeLayer> defulLayer = new List<LatticeLayer>();

	public int defulLayerCount
	{
		get{ return defulLayer.Count ; }			
	}


	[System.Serializable]
	public class LatticeLayer
	{
		public GameObject layerObject ;	
		public bool isVisible = true;
		public ItemSpawnInfo itemSpawnInfo = new ItemSpawnInfo();
	}
	
	

	
	/// <summary>
	/// Copies flags only; the coordinates, isDroping and the layer list are left unchanged.
	/// </summary>
	public void Copy( Lattice copyLattice )
	{
		isNull = copyLattice.isNull;
		isSpawn = copyLattice.isSpawn;
		latticeSpawnItemType = copyLattice.latticeSpawnItemType;
		isHide = copyLattice.isHide;
		isInPopCompose = copyLattice.isInPopCompose;
		latteceItemType = copyLattice.latteceItemType;
		isGetDropItemLattice = copyLattice.isGetDropItemLattice;
	}



	
	/// <summary>
	/// LatticeLayer does not override Equals, so this matches by reference.
	/// </summary>
	public bool Contains( LatticeLayer conLayer )
	{
		return defulLayer.Contains( conLayer );
	}
	
	
	
	/// <summary>
	/// An index at or past Count returns null. For example, with two layers, index 2 gives null.
	/// </summary>
	public LatticeLayer GetDefulLayer(int inex)
	{
		if(inex < defulLayer.Count)
			return defulLayer[inex];
		return null;
	}
	
	/// <summary>
	/// An index at or past Count is ignored; the list never grows here.
	/// </summary>
	public void SetDefulLayer(int inex , LatticeLayer setLayer)
	{
		if(inex < defulLayer.Count)
			defulLayer[inex] = setLayer;
	}
	
	/// <summary>
	/// Returns null when the list is empty.
	/// </summary>
	public LatticeLayer GetLastDefulLayer()
	{
		if(defulLayerCount > 0)
			return defulLayer[ defulLayerCount-1 ];
		return null;
	}
	
	/// <summary>
	/// Existing layers move up one index.
	/// </summary>
	public void AddDefulLayerInFirst()
	{
		defulLayer.Insert( 0 , new LatticeLayer() );
	}
	
	public void AddDefulLayer()
	{
		defulLayer.Add( new LatticeLayer() );
	}	
	/// <summary>
	/// The same layer reference is never added twice. The parameterless overload always adds a new
	/// layer.
	/// </summary>
	public void AddDefulLayer( LatticeLayer addLayer )
	{
		if ( !defulLayer.Contains( addLayer ) )
		{
			defulLayer.Add( addLayer );
		}
	}

	public void RemoveDefulLayer( LatticeLayer thisLayer)
	{
		if( defulLayer.Contains( thisLayer ) ){
			defulLayer.Remove( thisLayer );
		}
	}
	/// <summary>
	/// Each listed layer that is present is removed; absent ones are skipped.
	/// </summary>
	public void RemoveRangeDefulLayer( List<LatticeLayer> thisLayers)
	{
		for(int i=0;i<thisLayers.Count;i++)
		{
			RemoveDefulLayer( thisLayers[i] );
		}	
	}	
	
	public void RemoveFirstDefulLayer()
	{
		if( defulLayer.Count > 0 ){
			defulLayer.RemoveAt( 0 );
		}
	}
	
	public void RemoveLastDefulLayer()
	{
		if( defulLayer.Count>0 ){
			defulLayer.RemoveAt( defulLayer.Count-1 );
		}
	}
	
	public void ClearDefulLayer()
	{
		defulLayer.Clear();
	}	
	
	
	/// <summary>
	/// True for a null reference or for a cell flagged isNull or isHide.
	/// </summary>
	public static bool IsNull(Lattice thisLattice)
	{
		if(thisLattice == null)
			return true;
		if( thisLattice.isNull || thisLattice.isHide )
			return true;
		else
			return false;
	}

}
