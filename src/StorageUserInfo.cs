/// <summary>
/// 用于存储普通账号密码登录的用户信息
/// </summary>
public class StorageUserInfo {
	public string userName;
	public string userPass;

	public bool isStoreUserInfo;

	public StorageUserInfo() {	
	}

	/// <summary>
	/// Sets the credentials and the keep flag together; the bool-only overload below changes the
	/// flag but keeps the stored name and password.
	/// </summary>
	public void updateInfo(string name, string pass, bool storeInfo) {
		this.userName = name;
		this.userPass = pass;
		this.isStoreUserInfo = storeInfo;
	}

	public void updateInfo(bool storeInfo) {
		this.isStoreUserInfo = storeInfo;
	}

	/// <summary>
	/// Reports only the flag, not whether a name or password is actually held.
	/// </summary>
	public bool isHaveStoreUserInfo() {
		return this.isStoreUserInfo;
	}
}
