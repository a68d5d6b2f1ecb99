/*
 * Waiting screen for PK sign-up: Start registers it as GameCenter.UISIGNUPPK, colours the title by
 * scene type and starts a tick that runs once a second. Each tick animates dots on the wait text
 * and may reveal another player slot. Tips can be paged with arrows that wrap around at both ends.
 */
using UnityEngine;

public class UISignUpPK : MonoBehaviour {
	public UILabel titleLabel;
	public UILabel waitLabel;
	public UIButton buttonCancel;

	public GameObject[] tips;
	private int currentVipIndex;
	public GameObject[] players;

	private int waitTime;

	public int index;

	private void Start() {
		GameCenter.UISIGNUPPK = this;

        SoundManager.getInstance().PlayPKWaitingBGM();
		titleLabel.text = GameCenter.NowPKSceneInfo.name;

		switch (GameCenter.NowPKSceneInfo.type) {
		case SceneDetailType.PKFree:
			titleLabel.gradientBottom = new Color(0,0.7529412f,1,1);
			break;
		case SceneDetailType.PKNormal:
			titleLabel.gradientBottom = new Color(1,0,0,1);
			break;
		case SceneDetailType.PKPro:
			titleLabel.gradientBottom = new Color(0.8627451f,0,1,1);
			break;
		default:
			break;
		}
		SetPlayers (1);
		InvokeRepeating ("updateWaitText", 0.0f, 1f);
	}

	private void updateWaitText () {
		// Adds one dot per tick for three ticks, then cuts three characters; SetWaitText resets
		// the counter so the cut removes only dots added since then.
		if (waitTime == 3) {
			waitTime = 0;
			waitLabel.text = waitLabel.text.Substring(0,waitLabel.text.Length - 3);
		} else {
			waitTime ++;
			waitLabel.text = waitLabel.text + ".";
		}
		int nowPlayers = getPlayersCount ();

		if (nowPlayers < 3) {
			// Range(1,100) on ints returns 1 to 99, so each tick with fewer than three players
			// shown has a 19 in 99 chance of showing one more; a fourth comes only from
			// SetPlayers.
			int random = Random.Range(1,100);
			if (random < 20) {
				SetPlayers(nowPlayers + 1);
			}
		}
	}

	public void SetWaitText(string text) {
		waitLabel.text = text;
		waitTime = 0;
	}

	public void clickLeftArrow() {
		if (currentVipIndex == 0) {
			currentVipIndex = tips.Length - 1;
		} else {
			currentVipIndex --;
		}
		updateTip(currentVipIndex);
	}

	public void clickLRightArrow() {
		if (currentVipIndex == tips.Length - 1) {
			currentVipIndex = 0;
		} else {
			currentVipIndex++;
		}
		updateTip(currentVipIndex);
	}

	private void updateTip(int index)  {
		for (int i = 0; i < tips.Length; i++) {
			if (tips[i].activeSelf != (i == index)) {
				tips[i].SetActive(i == index);
			}
		}
	}

	public void SetPlayers(int count) {
		// A count of 4 disables cancel; a lower count does not enable it again.
		if (count == 4) {
			buttonCancel.isEnabled = false;
		}
		for (int i = 0; i < players.Length; i++) {
			players[i].SetActive (i < count);
		}
	}

	private int getPlayersCount() {
		int count = 0;
		for (int i = 0; i < players.Length; i++) {
			if (players[i].activeSelf) {
				count ++;
			}
		}
		return count;
	}

	public void SetButtonCancelActive(bool active) {
	}

	public void CancelSignUp() {
		GameCenter.OnPKSignupCancel();
        SoundManager.getInstance().PlayLobbyBGM();
	}
}
