/*
 * Wraps a UserData for a robot player: init copies the user id and stores a deactivation callback,
 * which onDeactive invokes with that id.
 */
using UnityEngine;

public class RobotData {
	public string id;
	public UserData user;
	private RobotOnActionDelegateWithId _onDeactive;

	public RobotData() {
	}

	public void init(UserData _user, RobotOnActionDelegateWithId ondeactive) {
		this.id = _user.userId;
		this.user = _user;

		// 构造设置 事件回调
		this._onDeactive = ondeactive;
	}

	public bool isBulletEnough(int sceneRatio) {
		int gunValue = this.user.nowGunValue;
		int batteryRatio = this.user.batteryInfo.gunRatio;
		int rageRatio = this.user.rage ? 2 : 1;

		// Example: gun 10, battery ratio 2, rage doubling and scene ratio 3 give 120, so coin must
		// exceed 120.
		return this.user.coin > gunValue * batteryRatio * rageRatio * sceneRatio;
	}

	public void onFire() {}
	private void onDeactive() {
		
		this._onDeactive(this.id);
	}
}
