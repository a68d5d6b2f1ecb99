/*
 * Inspector-configured table that picks a background object per scene. Non-game scenes take the
 * first matching list entry or else defaultBackground. Game sub-types take the first Game entry
 * with a matching detailType, else defaultGameSceneBackground.
 */
using System;
using UnityEngine;

using Zalretec;

[Serializable]
public class SceneBackgroundSetting {

	public string id;
	public GameObject defaultBackground;
	public GameObject defaultGameSceneBackground;
	public SceneBackgroundInfo[] sceneBackgroundList;

	public SceneBackgroundSetting() {
	}

	public GameObject getBackground(SystemSceneType sceneType) {
		GameObject bg = this.defaultBackground;
		// For the Game scene type this overload never consults the list; the SceneDetailType
		// overload does that.
		if(sceneType == SystemSceneType.Game) {
			bg = this.defaultGameSceneBackground;

		} else {
			if(this.sceneBackgroundList.Length > 0) {
				foreach(SceneBackgroundInfo item in this.sceneBackgroundList) {
					if(sceneType == item.sceneType) {
						bg = item.background;
						break;
					}
				}
			}
		}

		return bg;
	}

	public GameObject getBackground(SceneDetailType gameType) {

		GameObject bg = this.defaultGameSceneBackground;
		if(this.sceneBackgroundList.Length > 0) {
			foreach(SceneBackgroundInfo item in this.sceneBackgroundList) {
				if(item.sceneType == SystemSceneType.Game && item.detailType == gameType) {
					bg = item.background;
					break;
				}
			}
		}
		
		return bg;
	}
}
