/*
 * Holds one checkpoint record for serialization. Five of its int fields hold encoded values, and
 * their properties decode on get and encode on set through DCUtility. isLocked and the medal
 * counts stay plain.
 */
using UnityEngine;
using System;

[Serializable]
public class CheckPointData{
	public bool isLocked;
	public int seasonNum;
	public int roundsNum;
	public int score;
	public int roundsScore;
	public int retrySeasonCount;
	public int goldCount;
	public int silverCount;
	public int bronzeCount;
	public int SeasonNum { get{return DCUtility.decryptInt(seasonNum);} set{seasonNum = DCUtility.encryptInt(value);} }
	public int RoundsNum { get{return DCUtility.decryptInt(roundsNum);} set{roundsNum = DCUtility.encryptInt(value);} }
	public int RoundsScore { get{return DCUtility.decryptInt(roundsScore);} set{roundsScore = DCUtility.encryptInt(value);} }
	public int Score { get{return DCUtility.decryptInt(score);} set{score = DCUtility.encryptInt(value);} }
	public int RetrySeasonCount { get{return DCUtility.decryptInt(retrySeasonCount);} set{retrySeasonCount = DCUtility.encryptInt(value);} }
	
	/// <summary>
	/// Expects the fields to hold plain values. Each setter encodes the current field and writes it
	/// back, so calling this twice encodes twice.
	/// </summary>
	public void encryptData(){
		//data to encrypted data
		RoundsScore = roundsScore;
		SeasonNum = seasonNum;
		RoundsNum = roundsNum;
		Score = score;
		RetrySeasonCount = retrySeasonCount;
	}
	
	/// <summary>
	/// Reverses encryptData. It should run once per encryptData, or values end up decoded the wrong
	/// number of times.
	/// </summary>
	public void decryptData(){
		//encrypted data to data
		roundsScore = RoundsScore;
		seasonNum = SeasonNum;
		roundsNum = RoundsNum;
		score = Score;
		retrySeasonCount = RetrySeasonCount;
	}
}
