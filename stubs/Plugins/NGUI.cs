// Stand-in for the NGUI interface toolkit: widgets, tweens, sprite animation and Localization (plain headless replacement, not NGUI's code).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NGUIText {
	public enum Alignment { Left, Center, Right }
}

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	// No pixels here: snapping to whole units is what is left of it.
	public void MakePixelPerfect(){
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UILabel : UIWidget {
	/// <summary>
	/// Nothing is drawn: text and alignment are only kept.
	/// </summary>
	public string text = "";
	public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
}

public class UISprite : UIWidget {
	public string spriteName;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UISlider : MonoBehaviour {
	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

public class UIPanel : MonoBehaviour {
}

public class UIRoot : MonoBehaviour {
}

// Unscaled seconds since the last call, as NGUI's tweens and sprite animations count real time (here the host's frames).
static class RealTime {
	public static float Delta(ref float last){
		float now = Time.unscaledTime;
		float d = Mathf.Max(0f, now - last);
		last = now;
		return d;
	}
}

public class UITweener : MonoBehaviour {
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public float tweenFactor;
	float last;

	public void ResetToBeginning(){
		tweenFactor = 0f;
		last = Time.unscaledTime;
	}

	public void PlayForward(){
		last = Time.unscaledTime;
		enabled = true;
	}

	/// <summary>
	/// Only tweenFactor moves. Unlike NGUI's tweens, this one changes no property of the object and
	/// sends no finished notice.
	/// </summary>
	void Update(){
		float d = RealTime.Delta(ref last);
		if(!ignoreTimeScale) d = Time.deltaTime;
		tweenFactor = duration > 0f ? Mathf.Clamp01(tweenFactor + d / duration) : 1f;
		if(tweenFactor >= 1f) enabled = false;
	}
}

public class UISpriteAnimation : MonoBehaviour {
	public int frames = 8;
	public int framesPerSecond = 30;
	float elapsed;
	float last;
	bool mActive;

	public bool isPlaying { get { return mActive; } }

	public void Reset(){
		elapsed = 0f;
		last = Time.unscaledTime;
		mActive = frames > 0 && framesPerSecond > 0;
	}

	void OnEnable(){
		Reset();
	}

	/// <summary>
	/// This plays once and stops after frames divided by framesPerSecond seconds, without changing
	/// any sprite. NGUI's UISpriteAnimation swaps the sprite's name and loops by default.
	/// </summary>
	void Update(){
		if(!mActive) return;
		elapsed += RealTime.Delta(ref last);
		if(elapsed >= frames / (float)framesPerSecond) mActive = false;
	}
}

// Resources/Localization: CSV, first line "KEY,<language>,<language>…".
public class Localization {
	static Localization mInstance;
	static string mLanguage = "English";
	static string[] header;
	static Dictionary<string, string[]> table;

	public static Localization instance { get { if(mInstance == null) mInstance = new Localization(); return mInstance; } }

	public string currentLanguage { get { return language; } set { language = value; } }

	public static string language {
		get { return mLanguage; }
		set {
			mLanguage = value;
			if(Load()){
				int i = Column(value);
				if(i > 0) mLanguage = header[i];
			}
		}
	}

	public static string Get(string key){
		string[] row;
		if(key == null || !Load() || !table.TryGetValue(key, out row)) return key;
		int i = Column(mLanguage);
		return (i > 0 && i < row.Length && row[i].Length > 0) ? row[i] : key;
	}

	static int Column(string lang){
		for(int i = 1; i < header.Length; i++){
			if(string.Equals(header[i], lang, StringComparison.OrdinalIgnoreCase)) return i;
		}
		return -1;
	}

	static bool Load(){
		if(table != null) return true;
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if(asset == null) return false;
		List<string[]> rows = ParseCsv(asset.text);
		if(rows.Count == 0) return false;
		header = rows[0];
		table = new Dictionary<string, string[]>();
		for(int r = 1; r < rows.Count; r++){
			string[] row = rows[r];
			for(int i = 1; i < row.Length; i++) row[i] = row[i].Replace("\\n", "\n");
			table[row[0]] = row;
		}
		return true;
	}

	// Quoted cells may hold commas, line breaks and "" for a quote; blank lines are skipped.
	static List<string[]> ParseCsv(string s){
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for(int i = 0; i <= s.Length; i++){
			char c = i < s.Length ? s[i] : '\n';
			if(quoted){
				if(c != '"') cell.Append(c);
				else if(i + 1 < s.Length && s[i + 1] == '"'){ cell.Append('"'); i++; }
				else quoted = false;
			}else if(c == '"') quoted = true;
			else if(c == ',' || c == '\n'){
				row.Add(cell.ToString());
				cell.Length = 0;
				if(c == '\n'){
					if(row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
					row.Clear();
				}
			}else if(c != '\r' && c != '\uFEFF') cell.Append(c);
		}
		return rows;
	}
}
