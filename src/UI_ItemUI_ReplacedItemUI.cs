/*
 * Shows items being replaced on the board. A panel slides in while
 * GameManger.inter.replacedItemsEventCount is above zero and slides out when it drops to zero.
 * Each replacement event sends a marker icon from the panel to every affected lattice. Markers are
 * pooled: hideTweenPosition holds idle ones and showTweenPosition holds ones in use, and Update
 * moves a marker back to idle once its GameObject has been deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ItemUI_ReplacedItemUI : MonoBehaviour
{
	public TweenPosition itemsRoot;
	public TweenPosition itemNote;
	private bool isShow;
	private List<TweenPosition> showTweenPosition=new List<TweenPosition>();
	private List<TweenPosition> hideTweenPosition=new List<TweenPosition>();


	public UITexture getTexture;


	/// <summary>
	/// Local positions of itemsRoot when the panel is shown and when it is hidden.
	/// </summary>
	Vector3 showPosition=new Vector3(-105,245,0);
	Vector3 hidePosition=new Vector3(159,245,0);

	void Start(){
		// The template itemNote is itself the first idle marker, so the first replacement reuses
		// it before any clone is made.
		hideTweenPosition.Add(itemNote);
		itemNote.gameObject.SetActive(false);
		GameManger.inter.onReplacedItems+=OnReplacedItem;

		itemsRoot.from=showPosition;
		itemsRoot.to=hidePosition;
		itemsRoot.transform.localPosition=hidePosition;
	}

	void Update(){
		if (showTweenPosition.Count >0) {
			// The loop runs backwards because entries are removed from the list while iterating.
			for (int i=showTweenPosition.Count-1; i>=0; i--) {
				if(showTweenPosition[i].gameObject.activeSelf==false){
					TweenPosition showTween=showTweenPosition[i];
					// The Contains check keeps a marker from being listed as idle twice.
					if(!hideTweenPosition.Contains(showTween))
						hideTweenPosition.Add(showTween);
					showTweenPosition.Remove(showTween);
				}
			}
		}


		int showItemCount=GameManger.inter.replacedItemsEventCount;
		if (showItemCount > 0) {
			// isShow makes the slide replay only when the state changes, not on every frame while
			// events remain. The icon comes from the most recent event.
			if(!isShow){
				isShow=true;
				itemsRoot.from=hidePosition;
				itemsRoot.to=showPosition;
				itemsRoot.ResetToPlay();
				getTexture.mainTexture=GameManger.inter.getLastReplacedItemsEvent.doEventItem.GetUIShowTexture();
			}
		} else {
			if(isShow){
				isShow=false;
				itemsRoot.from=showPosition;
				itemsRoot.to=hidePosition;
				itemsRoot.ResetToPlay();
			}
		}
	}

	void OnReplacedItem(List<Lattice> replacedLattice,Item replaceItem){
		for (int i=0; i<replacedLattice.Count; i++) {
			TweenPosition tp=null;
			Vector3 pos=GameManger.inter.GetLatticeWorldPosition(replacedLattice[i]);
			// Takes the oldest idle marker first; only when none are idle is a new one cloned
			// under itemsRoot.
			if(hideTweenPosition.Count>0){
				tp=hideTweenPosition[0];
				hideTweenPosition.RemoveAt(0);
			}else{
				GameObject go=NGUITools.AddChild(itemsRoot.gameObject,itemNote.gameObject);
				tp=go.GetComponent<TweenPosition>();
			}
			tp.gameObject.SetActive(true);
			tp.from=Vector3.zero;
			// The marker flies from its parent's origin to the lattice, with the lattice's world
			// position converted into that parent's space. Each marker needs TweenScale and
			// UITexture components.
			tp.to=itemNote.transform.parent.transform.InverseTransformPoint(pos);
			tp.ResetToPlay();
			tp.GetComponent<TweenScale>().ResetToPlay();
			tp.GetComponent<UITexture>().mainTexture=replaceItem.GetUIShowTexture();
			showTweenPosition.Add(tp);

		}

	}

}
