/*
 * Shows one seat: avatar, name and coin label filled from userInfo, plus a prize label that floats
 * up briefly. The table controller sets userInfo before calling setData and nulls it when the
 * player leaves.
 */
using UnityEngine;

public class SmallGameSlotMachinesJinHuaUserControl : MonoBehaviour
{
		public SmallGameJinHuaPlayerInfo userInfo;
		public UISprite userImg;
		public UILabel userName;
		public UILabel userCoin;
		public UILabel prizeLabel;
		public UISprite coinSprite;
		public int position = -1;

		void Start ()
		{
		}

		void Update ()
		{
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		public void setData()
		{
				// userInfo must be set; its img is used directly as the sprite name.
				setUserInfo (true);
				userName.text = userInfo.userName;
				userCoin.text = userInfo.coin;
				userImg.spriteName = userInfo.img;
		}

		public void showPrizeLabel(string number)
		{
				// Same float effect as the table's prize labels, but the reset runs through Invoke
				// of hidePrizeLabel after 1.5 s.
				if (int.Parse(number) > 0)
						prizeLabel.color = new Color32 (244, 180, 7, 255);
				else
						prizeLabel.color = new Color32 (244, 47, 7, 255);
				prizeLabel.gameObject.SetActive (true);
				prizeLabel.text = number;
				TweenPosition.Begin(prizeLabel.gameObject,1.5f,new Vector3(prizeLabel.transform.localPosition.x,prizeLabel.transform.localPosition.y+30));
				Invoke("hidePrizeLabel",1.5f);		
		}
		public void hidePrizeLabel()
		{
				prizeLabel.gameObject.SetActive(false);
				// Moving back down 30 undoes the rise, so repeated prizes start from the same
				// spot.
				prizeLabel.transform.localPosition=new Vector3(prizeLabel.transform.localPosition.x,prizeLabel.transform.localPosition.y-30);		
		}

		/// <summary>
		/// Sets the user info.
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void setUserInfo(bool isShow)
		{
				// Only the avatar, name, coin label and coin icon change; the prize label is left
				// alone.
				userImg.gameObject.SetActive (isShow);
				userName.gameObject.SetActive (isShow);
				userCoin.gameObject.SetActive (isShow);
				coinSprite.gameObject.SetActive (isShow);
		}
}
