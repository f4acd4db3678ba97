/*
 * Stores a list of compose groups, each pairing a pop rule, a score and an item with a lattice
 * matrix that can grow or shrink by rows and columns. POPCompose forwards sizing and lattice
 * lookups straight to its private matrix, while the outer component adds groups, fetches them by
 * index and removes them.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 2个一组（连个相连的矩阵）
/// </summary>
public class POPComposeSetting : MonoBehaviour {

	public enum POPComposeType
    {
        DefulPop=0,     //在一组中一旦有消除不产生任何东西。
        Composite,      //两个色子以上（包括2个）一组，任何方向一旦有消除（相同或者不同的色子）则都会提供一额外色子（不同于生成的色子，
                        //与组中色子相同的色子，能用于提示的功能）
        Spawn,          //两个色子以上（包括两个）一组 任何方向一旦有消除则产生一个特点的色子（可能是2个译码那样的色子）
    }
    [System.Serializable]
    public class POPCompose
    {
        public POPComposeType composeType= POPComposeType.DefulPop;      //组的类型
        public int score;                       //单项组的分数
        public Item composeItem;                //生成的色子
        /// <summary>
        /// The matrix is private but serialized, so it is saved with the component while callers
        /// reach it only through the forwarding members below.
        /// </summary>
        [SerializeField]
        private LatticeMatrix latticeMatrix = new LatticeMatrix();

        public int xCount
        {
            get { return latticeMatrix.xCount; }
        }
        public int yCount
        {
            get { return latticeMatrix.yCount; }
        }
        public int latticeCount
        {
            get { return latticeMatrix.latticeCount; }
        }

        public void AddXLattices()
        {
            latticeMatrix.AddXLattices();
        }
        public void AddYLattices()
        {
            latticeMatrix.AddYLattices();
        }
        public void RemoveXLattices()
        {
            latticeMatrix.RemoveXLattices();
        }
        public void RemoveYLattices()
        {
            latticeMatrix.RemoveYLattices();
        }

        public Lattice GetLattice(int xPos, int yPos)
        {
            return latticeMatrix.GetLattice(xPos, yPos);
        }
        /// <summary>
        /// The direction overloads pass the lookup on unchanged, so neighbour and edge handling
        /// comes entirely from the matrix.
        /// </summary>
        public Lattice GetLattice(int x, int y, LatticeMatrixDirection dir)
        {
            return latticeMatrix.GetLattice(x, y, dir);
        }
        public Lattice GetLattice(Lattice getLattice, LatticeMatrixDirection dir)
        {
            return latticeMatrix.GetLattice(getLattice, dir);
        }
    }

    [SerializeField]
    List<POPCompose> popComposes = new List<POPCompose>(); //多个的设置

    public int POPComposeCount
    {
        get { return popComposes.Count; }
    }


    public void AddPOPCompose()
    {
        popComposes.Add(new POPCompose());
    }
    /// <summary>
    /// Only the upper bound is checked, as with the line settings; an index equal to
    /// POPComposeCount returns null.
    /// </summary>
    public POPCompose GetPopCompose(int inex)
    {
        if (inex < popComposes.Count)
        {
            return popComposes[inex];
        }
        return null;
    }
    /// <summary>
    /// The Contains check keeps a group that is not in the list from changing it.
    /// </summary>
    public void RemovePOPCompose(POPCompose removeCompose)
    {
        if (popComposes.Contains(removeCompose)) {
            popComposes.Remove(removeCompose);
        }
    }
}
