/*
 * Draws the link through the lattices in GameManger.inter.getLineLattices, with one sprite segment
 * between each consecutive pair. Update redraws only when the number of lattices changes. Segment
 * sprites are pooled in lines, and unused ones are deactivated rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_LineLatticesUI : MonoBehaviour {

	public class LineNote{
		public UISprite noteLine;
		public GameObject lineStartEffect;
		public GameObject lineEndEffect;
	}

	private int latticeCount;
	private List<UISprite> lines=new List<UISprite>();
	private List<UISprite> curShowLine=new List<UISprite>();
	public UIAtlas uiAtlas;
	public ParticleSystem particleSystem;

	void Start(){
	}
	
	void Update(){
		// Only a change in count triggers a redraw, so a list that changes without changing its
		// length is not redrawn.
		if (latticeCount != GameManger.inter.getLineLattices.Count) {
			latticeCount=GameManger.inter.getLineLattices.Count;
			DrawLine(GameManger.inter.getLineLattices);
		}
	}

	private void HideLine(int startNO){
		for (int i=startNO; i<lines.Count; i++) {
			lines[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// There is one segment fewer than lattices, and fewer than two lattices hides every segment.
	/// Positions are read from GameManger.inter.getLineLattices, so lineNotes only supplies the
	/// count.
	/// </summary>
	public void DrawLine(List<Lattice> lineNotes){
		if (lineNotes.Count>1) {
			for (int i=1; i<lineNotes.Count; i++) {
				UISprite drawLine=null;
				if(i-1<lines.Count)
				{
					drawLine=lines[i-1];
					drawLine.gameObject.SetActive(true);
				}else{
					drawLine=NGUITools.AddChild<UISprite>(this.gameObject);
					drawLine.atlas=uiAtlas;
					drawLine.spriteName="Line_01";
					drawLine.depth=0;
					lines.Add(drawLine);
				}
				if(drawLine!=null){
					Lattice p1=GameManger.inter.getLineLattices[i-1];
					Lattice p2=GameManger.inter.getLineLattices[i];
					// (p1 - p2) * 0.5 + p2 equals the midpoint of the two lattices, where the
					// segment is centered.
					Vector3 pos=(GameManger.inter.GetLatticeLocalPosition(p1)-GameManger.inter.GetLatticeLocalPosition(p2))*0.5f+GameManger.inter.GetLatticeLocalPosition(p2);
					drawLine.transform.localPosition=pos;
					// Straight segments are 128 wide and diagonal ones are widened to 200 to cover
					// the longer gap. Pairs that are not adjacent keep the rotation the pooled
					// sprite last had.
					drawLine.width=128;
					drawLine.height=80;
					//@平行
					if(p1.x == p2.x-1 && p1.y == p2.y){
						drawLine.transform.localEulerAngles=new Vector3(0,0,0);
					}
					//@反斜
					if(p1.x == p2.x-1 && p1.y == p2.y+1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,-45);
						drawLine.width=200;
					}
					//@斜
					if(p1.x == p2.x-1 && p1.y == p2.y-1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,45);
						drawLine.width=200;
					}
					//@垂直
					if(p1.x == p2.x && p1.y == p2.y+1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,90);
					}
					//@垂直
					if(p1.x == p2.x && p1.y == p2.y-1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,90);
					}
					//@平行
					if(p1.x == p2.x + 1 && p1.y == p2.y){
						drawLine.transform.localEulerAngles=new Vector3(0,0,0);
					}
					//@反斜
					if(p1.x == p2.x + 1 && p1.y == p2.y + 1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,45);
						drawLine.width=200;
					}
					//@斜
					if(p1.x == p2.x + 1 && p1.y == p2.y - 1){
						drawLine.transform.localEulerAngles=new Vector3(0,0,-45);
						drawLine.width=200;
					}
				}
			}

			// Hides the pooled segments left over from a longer line, starting at index Count - 1.
			if(lineNotes.Count-1<lines.Count)
			{
				HideLine(lineNotes.Count-1);
			}
		} else {
			HideLine(0);
		}
	}
}
