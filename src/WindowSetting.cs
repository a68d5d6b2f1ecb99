/*
 * Settings window for audio switches, a help book panel and screen resolution. Start places each
 * switch knob from the stored sound flags, and the toggle handlers forward new states to
 * SoundManager. CheckSoundSetting copies the flags back into the toggles, and SetScreenResolution
 * parses the popup value with StringToAnyTypeArray.
 */
using UnityEngine;
using System;

public class WindowSetting : MonoBehaviour 
{
	public UIToggle musicTog;
	public UIToggle soundEffTog;
	public UIToggle soundBulletTog;
	public UIPopupList popList;
	public UIToggle fullScreenTog;
	
	public GameObject musicSwitch;
	public GameObject soundEffectSwitch;
	public GameObject soundBulletSwitch;
	public GameObject windowBook;
	public UIButton buttonBook;
	
	// Use this for initialization
	void Start () 
	{
		// The knob sits at x = 60 when on and -60 when off; when off, the tween's from and to are
		// negated so it runs mirrored, turning (a, 0) into (-a, 0).
		musicSwitch.transform.localPosition = GameCenter.soundMusicOn ? new Vector3(60, 0) : new Vector3(-60, 0);
		musicSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundMusicOn ? 1 : -1;
		musicSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundMusicOn ? 1 : -1;
		
		soundEffectSwitch.transform.localPosition = GameCenter.soundEffectOn ? new Vector3(60, 0) : new Vector3(-60, 0);
		soundEffectSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundEffectOn ? 1 : -1;
		soundEffectSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundEffectOn ? 1 : -1;
		
		soundBulletSwitch.transform.localPosition = GameCenter.soundBulletOn ? new Vector3(60, 0) : new Vector3(-60, 0);
		soundBulletSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundBulletOn ? 1 : -1;
		soundBulletSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundBulletOn ? 1 : -1;
	}
	
	public void SwitchMusicChange()
	{
		if(musicTog.value)
		{
			SoundManager.getInstance().SoundMusicSwitch(true);
		}
		else
		{
			SoundManager.getInstance().SoundMusicSwitch(false);
		}
	}
	
	public void SwitchSoundEffectChange()
	{
		if(soundEffTog.value)
		{
			SoundManager.getInstance().SoundEffectSwitch(true);
		}
		else
		{
			SoundManager.getInstance().SoundEffectSwitch(false);
		}
	}
	
	public void SwitchSoundBulletChange()
	{
		if(soundBulletTog.value)
		{
			SoundManager.getInstance().SoundBulletSwitch(true);
		}
		else
		{
			SoundManager.getInstance().SoundBulletSwitch(false);
		}
	}
	
	public void CheckSoundSetting()
	{		
		// Copies the stored flags into the toggles so they match the current sound state.
		musicTog.value = GameCenter.soundMusicOn;
		soundEffTog.value = GameCenter.soundEffectOn;
		soundBulletTog.value = GameCenter.soundBulletOn;
	}
	
	public void openWindowBook()
	{
		windowBook.SetActive(true);
	}
	
	public void closeWindowBook()
	{
		windowBook.SetActive(false);
	}
	
	public void SetScreenResolution()
	{
		// A popup value such as "1280x720" splits into "1280" and "720", which become ints for
		// windowed mode; full screen uses the display's current resolution and ignores the popup.
		string[] temp = StringToAnyTypeArray<string>(popList.value, 'x');
		// 越界什麼的不作什麼處理 保證目前字串軍合理性

		if(fullScreenTog.value)
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		else
			Screen.SetResolution(Convert.ToInt32(temp[0]), Convert.ToInt32(temp[1]), false);
	}
	/// <summary>
	/// Splits str on split and converts each piece to T with Convert.ChangeType; null or empty
	/// input returns null, and a piece that cannot convert throws, e.g. "12a" as int gives a
	/// FormatException.
	/// </summary>
	public static T[] StringToAnyTypeArray<T>(string str, char split)
	{
		if(string.IsNullOrEmpty(str))
			return null;
		string[] temp = str.Split(split);
		T[] tempTypeArray = new T[temp.Length];
		for(int i = 0; i < temp.Length; i++)
		{
			tempTypeArray[i] = (T)Convert.ChangeType(temp[i], typeof(T));
		}
		return tempTypeArray;
	}
}
