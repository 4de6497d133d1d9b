/*
 * Doubles the game's score multiplier for ten seconds while a gauge drains, then sets the
 * multiplier back to 1 in quit.
 */
using UnityEngine;

public class Boost2x : DCAnimSimpleObject {

    float timer;
    public UISprite boostGauge;

    public override void startup ()
    {
        GameControl.Instance.gameData.ScoreMultiply = 2;
        base.startup ();
        boostGauge.fillAmount = 1.0f;
        timer = 10;
    }

    public override void quit ()
    {
        GameControl.Instance.gameData.ScoreMultiply = 1;
        base.quit ();
    }

    void Update(){

        if(!isStarted) return;

        timer -= Time.smoothDeltaTime;
        // The gauge shows the fraction of ten seconds left, so 2.5 s remaining gives 0.25, and
        // quit runs once the timer reaches zero.
        boostGauge.fillAmount = timer / 10;
        if(timer <= 0) quit();
    }

}
