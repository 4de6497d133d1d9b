/*
 * In-game HUD: startup resets the shared timer to 45 seconds and subscribes to score and combo
 * change events. Each frame the timer drains and the gauge and seconds label follow it. Once it
 * reaches zero, gameOverTimer switches from -1 to counting, and after gameOverWait seconds the
 * game moves to the stage result step.
 */
using UnityEngine;

public class TopUIControl : DCAnimSimpleObject{
	public Transform timeGaugeObject;
	public UILabel timeLabel;
	public UILabel scoreLabel;
	public UILabel bulletNumLabel;
	public UILabel bullsEyeComboLabel;
	public float gameOverWait = 1.0f;
	public UITweener bullsEyeComboTween;

	private GameData gd;
	
	private float gameOverTimer;


	public void updateScore(){
		// UI更新
		scoreLabel.text = GameControl.Instance.userData.LastScore.ToString();
	}
	/// <summary>
	/// A zero combo hides the label; any other count restarts the tween from its beginning and
	/// shows text such as "3 combo".
	/// </summary>
	public void updateBullsEyeCombo(){
		// UI更新
		if( GameControl.Instance.gameData.BullsEyeComobo == 0 ){
			bullsEyeComboLabel.gameObject.SetActive( false );
		}
		else{
			bullsEyeComboLabel.gameObject.SetActive( true );
			bullsEyeComboTween.ResetToBeginning();
			bullsEyeComboTween.PlayForward();
			bullsEyeComboLabel.text =  string.Format( "{0} combo", GameControl.Instance.gameData.BullsEyeComobo.ToString() );
		}
	}
	public override void startup () {
		gameOverTimer = -1;
		base.startup ();
		gd = GameControl.Instance.gameData;
		gd.Timer = 45;
		// 更新関数
		GameControl.Instance.userData.OnLastScoreChange -= updateScore;
		GameControl.Instance.userData.OnLastScoreChange += updateScore;
		GameControl.Instance.gameData.OnBullsComboChange -= updateBullsEyeCombo;
		GameControl.Instance.gameData.OnBullsComboChange += updateBullsEyeCombo;
		updateBullsEyeCombo();
		updateScore();
	}
	
	// Update is called once per frame
	void Update () {
		// 表示されてない時は抜ける
		if( isStarted == false ){
			return;
		}
		
		// ゲーム終了
		if( gameOverTimer >= 0.0f ){
			gameOverTimer += Time.deltaTime;
			if( gameOverTimer > gameOverWait ){
				GameControl.Instance.nextStep(DCGameStep.stageResult);
			}
			return;
		}
		// タイム減少
		gd.Timer -= Time.smoothDeltaTime;
		
		// タイム下限
		if( gd.Timer < 0.0f) {
			// Clamping to exactly zero lets the equality check below start the game-over wait.
			gd.Timer = 0.0f;
		}
		
		// ゲージのUI
		timeGaugeObject.localScale = new Vector3( gd.Timer/45.0f, 1.0f, 1.0f );
		
		// タイムのUI
		timeLabel.text = string.Format("{0}sec", gd.Timer.ToString("0") );
		
		if( gd.Timer == 0.0f ){
			gameOverTimer = 0.0f;
		}
	}
}
