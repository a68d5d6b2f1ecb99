/*
 * Plays all of the game's audio from one object that survives scene loads, and getInstance returns
 * the one that ran Awake most recently. Background music runs on bgMusicSource, while
 * bgEffectSource carries looping overlays: PK waiting, boss warnings and PK results. Update stops
 * the music while an overlay plays and restarts it otherwise. Short effects go through
 * NGUITools.PlaySound, whose global volume the effect switch sets to 1 or 0. Start applies the
 * saved on/off flags from GameCenter, and the switch methods also save changes back through
 * GameCenter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Only the methods that check it are silenced: coin, large fish, warning, rage, torpedo and
    /// launch.
    /// </summary>
    public bool isSoundEffectAble = true;   //这个主要用于UI音效的控制～
    /// <summary>
    /// Each Awake overwrites this; SoundLoader creates a manager only when none exists.
    /// </summary>
    private static SoundManager instance;
    //声音
    public AudioSource bgMusicSource;   //背景音乐输出
    public AudioSource bgEffectSource;
    public AudioSource fishDeadSource;  //鱼死亡音效输出
    public AudioSource soundBulletSource;   //炮弹声音输出源
    public AudioSource jackpotBingoSource; //jackpotBingo的声音输出源
    public AudioClip lobbyBgm;  //大厅背景音乐
    public AudioClip pkWaiting; //pk的等待音乐
    public AudioClip minigameBgm; //小游戏背景音乐
    public AudioClip minigameZJHBgm; //炸金花背景音乐
    public AudioClip[] bgMusic; //背景音乐
    public AudioClip[] fire;    //射击声
    public AudioClip coin;  //得到金币声
    public AudioClip largeFishDead; //大鱼死亡声
    public AudioClip warning;   //警告声
    public AudioClip[] rage;    //狂暴声
    public AudioClip[] torpedo; //召唤声
    public AudioClip launch;    //进入游戏
    public AudioClip launchback;    //回到大厅
    public AudioClip[] pkSkillEffect;   //pk场景的技能音效
    public AudioClip pkHeal;    //医生技能升级奖励
    public AudioClip pkBeHit;   //受到攻击
    public AudioClip[] bossSoundEffect;
    public AudioClip pkWin; //pk胜利音乐
    public AudioClip pkLose;    //pk失败音乐
    public AudioClip pkJackpot; //3种jackPot
    public AudioClip pkJackHanabi;  //jackPot的烟花
    public AudioClip pkJackpotReward;   //奖励爆表
    public AudioClip pkMVP; //mvp

	public AudioClip jsysStart; 		//进入界面或重新开始
	public AudioClip JsysTurn;			//滚动
	public AudioClip JsysStop;          //滚动停止时默认的声音
	public AudioClip Jsys_Eagle;		//鹰图标的声音
	public AudioClip Jsys_Gold_Shark;	//金鲨鱼图标的声音
	public AudioClip Jsys_Sliver_Shark;	//银鲨鱼图标的声音
	public AudioClip Jsys_Lion;			//狮子图标的声音
	public AudioClip Jsys_Monkey;		//猴子图标的声音
	public AudioClip Jsys_Panda;		//熊猫图标的声音
	public AudioClip Jsys_Peacock;		//孔雀图标的声音
	public AudioClip Jsys_Pigeon;		//鸽子图标的声音
	public AudioClip Jsys_Rabbit;		//兔子图标的声音
	public AudioClip Jsys_Swallow;		//燕子图标的声音
 
	public AudioClip laba;//大数中奖时的滚动音效

	public AudioClip Shz_bigWin;//Shz中奖音效
	public AudioClip Shz_Start;//Shz开始音效
	public AudioClip Shz_icons123;//Shz停止音效
	public AudioClip Shz_icon1;//Shz图标音效1
	public AudioClip Shz_icon2;//Shz图标音效2
	public AudioClip Shz_icon3;//Shz图标音效3
	public AudioClip Shz_icon4;//Shz图标音效4
	public AudioClip Shz_icon5;//Shz图标音效5
	public AudioClip Shz_icon6;//Shz图标音效6
	public AudioClip Shz_icon7;//Shz图标音效7
	public AudioClip Shz_icon8;//Shz图标音效8
 
	public AudioClip flyCoin;//炸金花飞金币的声音
	public AudioClip cardOpen;//炸金花牌打开时声音
	public AudioClip changeBet;//炸金花改变下注声音
	public AudioClip selfBet;//炸金花下注声音

    /// <summary>
    /// While true, Update's game branch won't start new music under a boss overlay.
    /// </summary>
    private bool isBossComing = false;  //boss是否到来
    /// <summary>
    /// Cleared again by any of the Play or Stop BGM methods.
    /// </summary>
    private bool isPKEnd = false;   //表示一场PK是否结束，结束后不再自动播放背景音乐

    /// <summary>
    /// Holds the latest firework coroutine so StopPlayJackPotHanbiSoundEffect can end it.
    /// </summary>
    private Coroutine jackPotHanbiCoroutine;

    public bool isGame1BGM = false;  //isGame1BGM是用于游戏一的背景音乐状态的管理

    public static SoundManager getInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // bgEffectSource follows the music flag, and jackpotBingoSource follows the effect flag
        // here.
        bgMusicSource.mute = !GameCenter.soundMusicOn;
        bgEffectSource.mute = !GameCenter.soundMusicOn;
        fishDeadSource.mute = !GameCenter.soundEffectOn;
        soundBulletSource.mute = !GameCenter.soundBulletOn;
        jackpotBingoSource.mute = !GameCenter.soundEffectOn;
        NGUITools.soundVolume = GameCenter.soundEffectOn ? 1 : 0;   //改变UI音效，此方法会影响所有的UI音效
    }

    /// <summary>
    /// Runs every frame and restarts the background music whenever it has stopped. Stopping it for
    /// good needs small game type 4 or 5, one of the flags or a playing background effect.
    /// </summary>
    private void Update()
    {
        // Small game types 4 and 5 keep the music stopped.
        if (GameCenter.NowSmallGameType == 4 || GameCenter.NowSmallGameType == 5)
        {
            bgMusicSource.Stop();
            return;
        }
        // In the Game state, a clip is picked only when music has stopped and no boss or PK end is
        // flagged. PK scenes always use bgMusic[0], which must not be empty.
        if (GameCenter.SystemMainState == SystemStatus.Game)
        {
            if (!bgMusicSource.isPlaying && !isBossComing && !isPKEnd)
            {
                if (GameCenter.IsPKGameScene())
                {
                    bgMusicSource.clip = bgMusic[0];

                }
                else
                {
                    // The int overload excludes the upper bound, so any index from 0 to Length − 1
                    // can be chosen.
                    bgMusicSource.clip = bgMusic[UnityEngine.Random.Range(0, bgMusic.Length)];
                }
                bgMusicSource.Play();
            }
        }
        // A playing overlay wins, and the music is stopped every frame it plays. Without one, a
        // stopped bgMusicSource is started again with its current clip, in any system state.
        if (bgEffectSource.isPlaying)
        {
            if (bgMusicSource.isPlaying)
            {
                bgMusicSource.Stop();
            }
        }
        else
        {
            if (!bgMusicSource.isPlaying)
            {
                bgMusicSource.Play();
            }
        }
    }
    /// <summary>
    /// Ends overlays and clears isPKEnd first, so Update doesn't stop the new looping lobby clip.
    /// </summary>
    public void PlayLobbyBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = true;
        bgMusicSource.clip = lobbyBgm;
        bgMusicSource.Play();
    }
    public void StopLobbyBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = false;
        bgMusicSource.clip = lobbyBgm;
        bgMusicSource.Stop();
    }

    /// <summary>
    /// Stops the music with looping off, so in the Game state the next Update picks a game clip.
    /// </summary>
    public void PlayGameBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = false;
        bgMusicSource.Stop();
    }
    /// <summary>
    /// Same sequence as PlayLobbyBGM, with the mini-game clip.
    /// </summary>
    public void PlayMiniGameBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = true;
        bgMusicSource.clip = minigameBgm;
        bgMusicSource.Play();
    }
    public void StopMiniGameBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = false;
        bgMusicSource.clip = minigameBgm;
        bgMusicSource.Stop();
    }
    public void PlayMiniGameZJHBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = true;
        bgMusicSource.clip = minigameZJHBgm;
        bgMusicSource.Play();
    }
    public void StopMiniGameZJHBGM()
    {
        PKWaitingEND();
        BossSoundEffectEnd();
        isPKEnd = false;
        bgMusicSource.loop = false;
        bgMusicSource.clip = minigameZJHBgm;
        bgMusicSource.Stop();
    }
    /// <summary>
    /// Zero or less disables this component, which stops Update from restarting the music; any
    /// positive value enables it again.
    /// </summary>
    public void SetBgMusicVolum(float volum)
    {
        if (volum <= 0)
            enabled = false;
        else
            enabled = true;
        this.bgMusicSource.volume = volum;
    }

    public void SetSoundEffectVolum(float volum)
    {
    }

    public void PlayCoinSound()
    {
		if(isSoundEffectAble)
        	NGUITools.PlaySound(coin);    //只播放一个声音源，其他的关联可能有点小麻烦，
    }
    public void PlayCollisionSound()
    {
    }
    /// <summary>
    /// 游戏场景中的UI音效
    /// </summary>
    //播放炮弹发射声音
    public void PlayFireSound(AudioClip fireSound)
    {
        // Checks GameCenter.soundBulletOn rather than isSoundEffectAble, and each call restarts
        // the single source, cutting the previous shot short.
        if (GameCenter.soundBulletOn)
        {
            soundBulletSource.clip = fireSound;
            soundBulletSource.Play();
        }
    }
    public void PlayLargeFishDeadSound()
    {
		if(isSoundEffectAble)
        	 NGUITools.PlaySound(largeFishDead);
    }
    public void PlayWarningSound()
    {
		if(isSoundEffectAble)
        	NGUITools.PlaySound(warning);
    }
    public void PlayRageSound()
    {
		// The condition covers the whole loop, and every rage clip is played at once.
		if(isSoundEffectAble)
        foreach (AudioClip ac in rage)
            NGUITools.PlaySound(ac);
    }
    public void PlayTorpedoSound()
    {
		if(isSoundEffectAble)
        	NGUITools.PlaySound(torpedo[0]);    //鱼雷的声音取第0个音频源
    }
    public void PlayGotoGameSceneSound()
    {
		if(isSoundEffectAble)
        	NGUITools.PlaySound(launch);
    }
    /// <summary>
    /// Here jackpotBingoSource follows the music switch.
    /// </summary>
    public void SoundMusicSwitch(bool musicOn)
    {
        bgMusicSource.mute = !musicOn;
        bgEffectSource.mute = !musicOn;
        jackpotBingoSource.mute = !musicOn;
        GameCenter.SetSoundMusic(musicOn);
    }
    //音效关闭
    public void SoundEffectSwitch(bool soundEffOn)
    {
        // isSoundEffectAble is left unchanged; muting works through the global NGUI volume.
        NGUITools.soundVolume = soundEffOn ? 1 : 0;
        fishDeadSource.mute = !soundEffOn;
        GameCenter.SetSoundEffect(soundEffOn);
    }
    public void SoundBulletSwitch(bool soundBulletOn)
    {
        soundBulletSource.mute = !soundBulletOn;
        GameCenter.SetSoundBullet(soundBulletOn);
    }
    /// <summary>
    /// A new clip is dropped while one is still playing, so overlapping deaths don't cut each other
    /// off.
    /// </summary>
    public void PlayFishDeadSoundEffect(AudioClip clip)
    {
        if (!fishDeadSource.isPlaying)
        {
            fishDeadSource.clip = clip;
            fishDeadSource.Play();
        }
    }
    public void PlayPKSkillSoundEffect(int index)
    {
        // The index must lie within pkSkillEffect, and null entries play nothing.
        if(pkSkillEffect[index]!=null)
        NGUITools.PlaySound(pkSkillEffect[index]);
    }
    public void PlayPKWaitingBGM()
    {
        bgEffectSource.clip = pkWaiting;
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }

    public void PKWaitingEND()  //停止
    {

        bgEffectSource.loop = false;
        bgEffectSource.Stop();
    }


    public void PlayPKBeHitSoundEffect()
    {
        NGUITools.PlaySound(pkBeHit);
    }

    public void PlayPKHealSoundEffect()
    {
        NGUITools.PlaySound(pkHeal);
    }

    /// <summary>
    /// The boss type's numeric value indexes bossSoundEffect, so the array needs an entry for each
    /// type; the looping overlay also keeps the music stopped.
    /// </summary>
    public void PlayBossComingSoundEffect(BossType type)
    {
        isBossComing = true;
        bgEffectSource.clip = bossSoundEffect[(int)type];
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }
    /// <summary>
    /// Stops whatever overlay bgEffectSource holds, including PK waiting or a PK result, since they
    /// share the source.
    /// </summary>
    public void BossSoundEffectEnd()
    {
        isBossComing = false;
        bgEffectSource.loop = false;
        bgEffectSource.Stop();
    }
    public void PlayPkMVPSoundEffect()
    {
        NGUITools.PlaySound(pkMVP);
    }
    /// <summary>
    /// The result loops on bgEffectSource, and isPKEnd keeps game music from resuming after it.
    /// </summary>
    public void PlayPKGameResult(bool win)
    {
        isPKEnd = true;
        bgEffectSource.clip = win ? pkWin : pkLose;
        bgEffectSource.loop = true;
        bgEffectSource.Play();
    }

    // 大奖滚动音效，外部可传入声音引用
    public void PlayJackPotBingoSoundEffect(bool _on, AudioClip clip = null)
    {
        // A null clip falls back to laba, and the clip is assigned even when stopping.
        if (clip == null)
            jackpotBingoSource.clip = laba;
        else
            jackpotBingoSource.clip = clip;
        if (_on)
        {
            jackpotBingoSource.Play();
        }
        else
        {
            jackpotBingoSource.Stop();
        }
    }
    //播放jackPot的特殊声音
    public void PlayJackPotSoundEffect(bool needHanbi = true)
    {
        NGUITools.PlaySound(pkJackpot);
        // A new call replaces the stored handle, so only the latest firework sequence can be
        // stopped.
        if (needHanbi)
            jackPotHanbiCoroutine = StartCoroutine(PlayJackPotHanbi());
    }
    IEnumerator PlayJackPotHanbi()
    {
        // The bound is drawn again on each pass as 3 or 4, so 3 or 4 fireworks sound, each after a
        // 1 to 2 s wait.
        for (int i = 0; i < UnityEngine.Random.Range(3, 5); i++)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
            NGUITools.PlaySound(pkJackHanabi);
        }
    }
    public void StopPlayJackPotHanbiSoundEffect()
    {
        if (jackPotHanbiCoroutine != null)
        {
            StopCoroutine(jackPotHanbiCoroutine);
            jackPotHanbiCoroutine = null;
        }
    }
    public void PlayJackPotReward()
    {
        NGUITools.PlaySound(pkJackpotReward);
    }

	//Jsys滚动停止音效
	public void PlayJsysStop()
	{
		NGUITools.PlaySound(JsysStop);
	}
	
	//Jsys动物音效
	public void PlayJsysAnimal(string type)
	{
		// Keys must match exactly, trailing underscore included, and any other string plays
		// nothing.
		switch (type)
		{
			case "WIN_GOLD_SHARK_":
				NGUITools.PlaySound(Jsys_Gold_Shark);
				break;
			case "WIN_SWALLOW_":
				NGUITools.PlaySound(Jsys_Swallow);
				break;
			case "WIN_SLIVER_SHARK_":
				NGUITools.PlaySound(Jsys_Sliver_Shark);
				break;
			case "WIN_LION_":
				NGUITools.PlaySound(Jsys_Lion);
				break;
			case "WIN_PANDA_":
				NGUITools.PlaySound(Jsys_Panda);
				break;
			case "WIN_MONKEY_":
				NGUITools.PlaySound(Jsys_Monkey);
				break;
			case "WIN_RABBIT_":
				NGUITools.PlaySound(Jsys_Rabbit);
				break;
			case "WIN_PIGEON_":
				NGUITools.PlaySound(Jsys_Pigeon);
				break;
			case "WIN_PEACOCK_":
				NGUITools.PlaySound(Jsys_Peacock);
				break;
			case "WIN_EAGLE_":
				NGUITools.PlaySound(Jsys_Eagle);
				break;
		}
	}

	//Shz中奖音效
	public void playShz_BigWin()
	{
		NGUITools.PlaySound(Shz_bigWin);
	}
	//Shz开始音效
	public void playShz_Start()
	{
		NGUITools.PlaySound(Shz_Start);
	}
	//Shz停止音效
	public void playShz_Stop()
	{
		NGUITools.PlaySound(Shz_icons123);
	}
	//Shz图标音效
	public void playShz_icon(string type)
	{
		// Result names _2 to _9 map in reverse to icons 8 to 1, e.g. "…result_2" plays Shz_icon8;
		// any other name plays nothing.
		switch (type)
		{
			case "gamesshzresslotsItemresult_2":
				NGUITools.PlaySound(Shz_icon8);
				break;
			case "gamesshzresslotsItemresult_3":
				NGUITools.PlaySound(Shz_icon7);
				break;
			case "gamesshzresslotsItemresult_4":
				NGUITools.PlaySound(Shz_icon6);
				break;
			case "gamesshzresslotsItemresult_5":
				NGUITools.PlaySound(Shz_icon5);
				break;
			case "gamesshzresslotsItemresult_6":
				NGUITools.PlaySound(Shz_icon4);
				break;
			case "gamesshzresslotsItemresult_7":
				NGUITools.PlaySound(Shz_icon3);
				break;
			case "gamesshzresslotsItemresult_8":
				NGUITools.PlaySound(Shz_icon2);
				break;
			case "gamesshzresslotsItemresult_9":
				NGUITools.PlaySound(Shz_icon1);
				break;
		}
	}

	//改变下注音效
	public void playZJH_changeBet()
	{
		NGUITools.PlaySound(changeBet);
	}
	//金币飞音效
	public void playZJH_flyCoin()
	{
		NGUITools.PlaySound(flyCoin);
	}
	//下注
	public void playZJH_selfBet()
	{
		NGUITools.PlaySound(selfBet);
	}
	//开牌
	public void playZJH_cardOpen()
	{
		NGUITools.PlaySound(cardOpen);
	}
}
