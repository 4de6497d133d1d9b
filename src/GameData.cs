/*
 * Holds per-round play state. Many fields are stored encrypted through DCUtility, with properties
 * that decrypt on read and encrypt on write; several of these setters clamp the value and raise
 * change events for listeners. Boost switches share one encrypted bit field. The opponent score
 * table supports rank lookups and per-frame simulation. encryptData and decryptData switch three
 * fields between plain and encrypted form, so calls to them must alternate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class GameData
{
	/// <summary>
	/// This accessor adds a handler only when the same delegate is not already attached, so
	/// repeated subscriptions do not make it fire twice; the other On... accessors follow the same
	/// pattern.
	/// </summary>
	public event DCHandler.Handler OnBoostChange {
		add {
			if(onBoostChange == null || !onBoostChange.GetInvocationList().Contains(value))
				this.onBoostChange += value;
		}
		remove { this.onBoostChange -= value; }
	}
	public event DCHandler.Handler OnAdditionalSpeedloadNum {
		add {
			if(onAdditionalSpeedloadNum == null || !onAdditionalSpeedloadNum.GetInvocationList().Contains(value))
				this.onAdditionalSpeedloadNum += value;
		}
		remove { this.onAdditionalSpeedloadNum -= value; }
	}
	public event DCHandler.Handler OnBullsComboChange {
		add {
			if(onBullsComboChange == null || !onBullsComboChange.GetInvocationList().Contains(value))
				this.onBullsComboChange += value;
		}
		remove { this.onBullsComboChange -= value; }
	}
	public event DCHandler.Handler OnCurrentMissionChange {
		add {
			if(onCurrentMissionChange == null || !onCurrentMissionChange.GetInvocationList().Contains(value))
				this.onCurrentMissionChange += value;
		}
		remove { this.onCurrentMissionChange -= value; }
	}
	public event DCHandler.Handler OnBulletChange {
		add {
			if(onBulletChange == null || !onBulletChange.GetInvocationList().Contains(value))
				this.onBulletChange += value;
		}
		remove { this.onBulletChange -= value; }
	}
	public event DCHandler.Handler OnTimerChange {
		add {
			if(onTimerChange == null || !onTimerChange.GetInvocationList().Contains(value))
				this.onTimerChange += value;
		}
		remove { this.onTimerChange -= value; }
	}
	public event DCHandler.Handler OnLifeChange
    {
        add
        {
            if (onLifeChange == null || !onLifeChange.GetInvocationList().Contains(value))
                onLifeChange += value;
        }
        remove
        {
            onLifeChange -= value;
        }
    }
    public event DCHandler.Handler OnComboChange
    {
        add
        {
            if (onComboChange == null || !onComboChange.GetInvocationList().Contains(value))
                onComboChange += value;
        }
        remove
        {
            onComboChange -= value;
        }
    }
	public int startScore;
	public int startStage;
	public int lastUpdateStage;
	public bool isPlaying;
	public int remainResurrect;
	public int comboCounter;
	public float life;
	public int lastRank;

	public int bulletNum;
	private int additionalSpeedloadNum = 0;
	private int practiceSPLoaderNum = 0;
	public int scoreMultiply;
	public int bullsEyeCombo;
	public float timer;
	public int isReloadTime;
	public string ballItem;
	public int isPause;
	public float gameSpeed;
	public int boostFlag;

	public float currentBullsRatio;
	public float currentFireSpeed;
	public int currentMissionNum;
	public List<OppData> oppScoreTable;

	/// <summary>
	/// The setter keeps the count between 0 and the bulletLoaders of the gun in currentEquip[0]. A
	/// value above that limit re-stores the count read from GameControl.Instance.gameData, and a
	/// negative value stores 0. The event fires only when the encrypted value differs: with 6
	/// loaders, setting 8 leaves 5 at 5, and setting -1 stores 0.
	/// </summary>
	public int BulletNum
	{
		get{ return DCUtility.decryptInt(bulletNum); }
		set{
			int temp = bulletNum;

			UserData data = GameControl.Instance.userData;
			GunProperty prop = GameControl.Instance.getGunProperty (data.currentEquip[0]);
			if( value > prop.bulletLoaders)
				bulletNum = DCUtility.encryptInt(GameControl.Instance.gameData.BulletNum);
			else if( value < 0 )
				bulletNum = DCUtility.encryptInt(0);
			else 
				bulletNum = DCUtility.encryptInt(value);

			if( temp != bulletNum && onBulletChange != null)
				onBulletChange();
		}
	}
	public event DCHandler.Handler onBoostChange;
	public event DCHandler.Handler onLifeChange;
	public event DCHandler.Handler onComboChange;
	public event DCHandler.Handler onTimerChange;
	public event DCHandler.Handler onBulletChange;
	public event DCHandler.Handler onCurrentMissionChange;
	public event DCHandler.Handler onBullsComboChange;
	public event DCHandler.Handler onAdditionalSpeedloadNum;

	/// <summary>
	/// Start score, start stage and the boost bits begin as encrypted zeros.
	/// </summary>
	public GameData()
	{
		StartScore = 0;
		StartStage = 0;

		boostFlag = DCUtility.encryptInt(0);
	}
	
	public int ScoreMultiply
	{
		get{ return DCUtility.decryptInt(scoreMultiply); }
		set{ scoreMultiply = DCUtility.encryptInt(value);}
	}

	/// <summary>
	/// A new value in 10–12, 20–22 or 30–32 unlocks the matching achievement before it is stored
	/// and listeners are notified. A jump from 9 to 13 passes the first band without matching any
	/// case.
	/// </summary>
	public int BullsEyeComobo
	{
		get{ return DCUtility.decryptInt(bullsEyeCombo); }
		set
		{
			// 구글 업적 달성시 업적 달성
			switch(value)
			{
			case 10:
			case 11:
			case 12:
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_BULLSEYE_10");
				break;
				
			case 20:
			case 21:
			case 22:
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_BULLSEYE_20");
				break;
				
			case 30:
			case 31:
			case 32:
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_BULLSEYE_30");
				break;
			}

			bullsEyeCombo = DCUtility.encryptInt(value);
			if(onBullsComboChange != null)
				onBullsComboChange();
		}
	}
	public int IsReloadTime
	{
		get{ return DCUtility.decryptInt(isReloadTime); }
		set{ isReloadTime = DCUtility.encryptInt(value); }
	}

	public int AdditionalSpeedloadNum
	{
		get{ return DCUtility.decryptInt(additionalSpeedloadNum); }
		set{ additionalSpeedloadNum = DCUtility.encryptInt(value); if(onAdditionalSpeedloadNum != null) onAdditionalSpeedloadNum();}
	}
	/// <summary>
	/// This raises the same event as AdditionalSpeedloadNum, so one listener covers both counts.
	/// </summary>
	public int PracticeSPLoaderNum
	{
		get{ return DCUtility.decryptInt(practiceSPLoaderNum); }
		set{ practiceSPLoaderNum = DCUtility.encryptInt(value); if(onAdditionalSpeedloadNum != null) onAdditionalSpeedloadNum();}
	}
	/// <summary>
	/// The value is clamped to 0..45 before encryption, so 50 is stored as 45 and -2 as 0.
	/// Listeners are notified on every set, even when the value is unchanged.
	/// </summary>
	public float Timer
	{
		get{ return DCUtility.decryptFloat(timer); }
		set{
			if(value > 45f) timer = DCUtility.encryptFloat(45f);
			else if(value < 0) timer = DCUtility.encryptFloat(0);
			else timer = DCUtility.encryptFloat(value);
			if(onTimerChange != null) onTimerChange();
		}
	}
	public float GameSpeed
	{
		get{ return DCUtility.decryptFloat(gameSpeed); }
		set{  gameSpeed = DCUtility.encryptFloat(value); }
	}
	public int StartScore
	{
		get{ return DCUtility.decryptInt(startScore); }
		set{ startScore = DCUtility.encryptInt(value); }
	}
	public int StartStage
	{
		get{ return DCUtility.decryptInt(startStage); }
		set{ startStage = DCUtility.encryptInt(value); }
	}	
	public int IsPause
	{
		get{ return DCUtility.decryptInt(isPause); }
		set{ isPause = DCUtility.encryptInt(value); }
	}	
	public int CurrentMissionNum
	{
		get{ return currentMissionNum; }
		set{ currentMissionNum = value; if(onCurrentMissionChange != null) onCurrentMissionChange();}
	}
	/// <summary>
	/// The value is clamped to 0..1, so 0.95 + 0.1 is stored as 1.
	/// </summary>
	public float Life{
		get{ return DCUtility.decryptFloat(life); }
		set{
			if(value < 0) life = DCUtility.encryptFloat(0);
			else if (value > 1) life = DCUtility.encryptFloat(1);
			else life = DCUtility.encryptFloat(value);
			if(onLifeChange != null) onLifeChange();
		}
	}
	public int ComboCounter{
		get{ return DCUtility.decryptInt(comboCounter); }
		set{
			comboCounter = DCUtility.encryptInt(value);
			if(onComboChange != null) onComboChange();
		}
	}
	/// <summary>
	/// Tests bit boostNum of the decrypted flags; boostNum 2 checks mask 4. Because the test is
	/// result &gt; 0, boostNum must be 0..30.
	/// </summary>
	public bool getBoostValue(int boostNum)
	{
		int mask1 = 1;
		int result = DCUtility.decryptInt(boostFlag) & (mask1 << boostNum);
		return result > 0 ? true : false;
	}
	/// <summary>
	/// Enabling ORs the bit in. Disabling XORs it out only when it is set, so it never turns a
	/// clear bit on: flags 5 with bit 2 disabled gives 5 ^ 4 = 1. Listeners are notified even when
	/// nothing changed.
	/// </summary>
	public void setBoostValue(int boostNum, bool isEnable)
	{
		int temp = DCUtility.decryptInt(boostFlag);
		int mask1 = 1;
		if(isEnable)
		{
			boostFlag = DCUtility.encryptInt(temp | (mask1 << boostNum));
		}
		else
		{
			if(getBoostValue(boostNum))
				boostFlag = DCUtility.encryptInt(temp ^ (mask1 << boostNum));
		}
		if(onBoostChange != null)
			onBoostChange();
	}
	public void initBoost()
	{
		boostFlag = DCUtility.encryptInt(0);
		if(onBoostChange != null)
			onBoostChange();
	}
	/// <summary>
	/// Rank is 1 plus the number of opponents with a strictly higher score, so tied scores share a
	/// rank: against 100, 80, 80 a score of 80 ranks 2.
	/// </summary>
	public int getRank(int score)
	{
		int result = 1;
		for(int loop = 0; loop < oppScoreTable.Count; loop++)
		{
			if(oppScoreTable[loop].score > score)
			{
				result += 1;
			}
		}
		return result;
	}
	/// <summary>
	/// Scans for the opponent whose score is closest strictly above (findUpperRanker) or strictly
	/// below the given score, and returns null if none qualifies. Among equally close opponents the
	/// first one stays: for scores 50, 90, 70, searching upward from 60 gives 70.
	/// </summary>
	public OppData getOppByScoreNear(int score, bool findUpperRanker)
	{
		OppData result = null;
		for(int loop = 0; loop < oppScoreTable.Count; loop++)
		{
			bool condition;
			if(findUpperRanker)
			{
				condition = oppScoreTable[loop].score > score;
			}
			else
			{
				condition = oppScoreTable[loop].score < score;
			}
			if(condition)
			{
				if(result != null)
				{
					bool nearComp;
					if(findUpperRanker)
					{
						nearComp = result.score > oppScoreTable[loop].score;
					}
					else
						nearComp = result.score < oppScoreTable[loop].score;
					
					if(nearComp)
						result = oppScoreTable[loop];
				}
				else
				{
					result = oppScoreTable[loop];
				}
			}
		}
		return result;
	}
	/// <summary>
	/// The returned scores are ignored because each opponent keeps its own score field.
	/// </summary>
	public void simulOppData(float deltaTime)
	{
		for(int loop = 0; loop < oppScoreTable.Count; loop++)
		{
			oppScoreTable[loop].fireSimulAndGetScore((deltaTime));
		}
	}
	
	
	// 암호화 복호화 관련
	public void encryptData()
	{
		// Passes the raw field values through the setters to encrypt them; calling this twice in a
		// row would encrypt them twice.
		StartScore = startScore;
		StartStage = startStage;

		boostFlag = DCUtility.encryptInt(boostFlag);
	}
	public void decryptData()
	{
		// Reads the fields through the getters and stores the plain values back, reversing
		// encryptData.
		startScore = StartScore;
		startStage = StartStage;

		boostFlag = DCUtility.decryptInt(boostFlag);
	}
}
