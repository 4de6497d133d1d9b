/*
 * Compact tournament header showing the title, mark sprite and season number for the current
 * tournament. The argument overload only places the anchor at entry n of positionList and leaves
 * the labels unchanged. The plain overload redraws the labels before starting. shiftUI slides the
 * panel in or out for the shop, but only while it is active.
 */
using UnityEngine;

public class TournamentSimpleInfoControl : DCAnimSimpleObject {
	public GameObject anchor;
	public GameObject[] positionList;

	public UILabel titleLabel;
	public UILabel seasonNumLabel;
	public UISprite seasonNumGauge;
	public string[] markName;
	public UISprite markSprite;

    public override void startup( object arg ){
		base.startup();

		int n = (int)arg;
		selectAnchorPos(n);
	}
	public override void startup(){
		display();
		base.startup();
	}

	// shopへの移動だったらtrue
	public void shiftUI( bool insert ){
		if( gameObject.activeSelf == false ){
			return;
		}
		if( insert == true ){
			gameObject.animation.Play("ui-simpleInfo-insertShop");
		}
		else{
			gameObject.animation.Play("ui-simpleInfo-outShop");
		}
	}


	public void selectAnchorPos( int n ){
		DCObject.posSelect( anchor, positionList, n );
	}

	private void display(){
		TournamentData data = GameControl.Instance.getTournamentData();
		CheckPointData checkpointData = GameControl.Instance.getCheckPointData();

		titleLabel.text = Localization.Get( data.name );

		markSprite.spriteName = markName[GameControl.Instance.tournamentType];
		markSprite.MakePixelPerfect();

		// 最初のシーズンより上の時だけ表示
		if( GameControl.Instance.tournamentType != (int)CheckpointOffset.Pontocky){
			seasonNumLabel.text = string.Format( "{0} [ffee55]{1}[-]", Localization.Get("season"),checkpointData.SeasonNum);
		}
		else{
			seasonNumLabel.text = string.Format( "" );
		}
	}
}
