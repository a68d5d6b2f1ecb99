/*
 * Shows one bet area: its three cards, its card type, a win, lose or draw marker, the area's total
 * bet and the player's own bet. The table controller assigns data before revealing the area and
 * resets the coin fields in the clean state.
 */
using UnityEngine;

public class SmallGameSlotMachinesJinHuaResultConCtrol : MonoBehaviour
{
		public UISprite cardType;
		public SmallGameSlotMachinesJinHuaCardControl[] Cards;
		public SmallGameSlotMachinesJinHuaControl info;
		public SmallGameJinHuaResult data;
		public GameObject win;
		public GameObject lose;
		public GameObject ping;
		public UILabel totalCoinLabel;
		public UILabel selfCoinLabel;
		/// <summary>
		/// Running sum of the player's bets on this area; setCardInfo(false) does not reset it, so
		/// the controller zeroes it each round.
		/// </summary>
		public int selfBetCoin;
		public long totalCoinNumber;
		public string betType = string.Empty;

		void Start ()
		{
				data = null;
		}
		void Update ()
		{
				}



		/// <summary>
		/// Sets the card info.
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void setCardInfo(bool isShow)
		{
				// Hiding zeroes both labels and hides every part; showing does nothing while data
				// is null.
				if(!isShow)
				{
						selfCoinLabel.text = "0";
						totalCoinLabel.text="0";
						lose.gameObject.SetActive(isShow);
						win.gameObject.SetActive(isShow);
						ping.gameObject.SetActive(isShow);
						cardType.gameObject.SetActive (isShow);
						selfCoinLabel.gameObject.SetActive(isShow);
						totalCoinLabel.gameObject.SetActive(isShow);
						for (int i = 0; i < 3; i++) {
								Cards [i].gameObject.SetActive (isShow);
						}
				}else if (data != null) {				
						for (int i = 0; i < 3; i++) {
								Cards [i].gameObject.SetActive (isShow);
								if (isShow) {
									Cards[i].setCardSpriteName(data.player.cards[i].flower,data.player.cards[i].number);
								} 
						}
						// Exactly one marker shows for isWin -1, 1 or 0; any other value shows
						// none.
						lose.gameObject.SetActive(data.isWin==-1?true:false);
						win.gameObject.SetActive(data.isWin==1?true:false);
						ping.gameObject.SetActive(data.isWin==0?true:false);
						cardType.gameObject.SetActive (isShow);
						selfCoinLabel.gameObject.SetActive(isShow);
						totalCoinLabel.gameObject.SetActive(isShow);
				}
		}

		public void setTotalCoin(string num)
		{
				totalCoinLabel.text = changeToStringNumber (num);
				totalCoinLabel.gameObject.SetActive (true);
		}
		public void setSelfCoin(string num)
		{
				// Adds to the running sum, whereas setTotalCoin replaces the shown total.
				selfBetCoin= (selfBetCoin+int.Parse(num));
				selfCoinLabel.text = changeToStringNumber (selfBetCoin.ToString());
				selfCoinLabel.gameObject.SetActive (true);
		}

		/// <summary>
		/// Values of 10^4 or more show one decimal with a unit suffix, so 25000 gives "2.5" plus
		/// the 10^4 suffix; smaller values print as parsed.
		/// </summary>
		private string changeToStringNumber(string num)
		{
				float tempNum = float.Parse (num);
				string returnValue = string.Empty;
				if (tempNum >= 100000000f)
						returnValue = (tempNum / 100000000f).ToString ("f1") + "亿";
				else if (tempNum >= 10000f)
						returnValue = (tempNum / 10000f).ToString ("f1") + "万";
				else
						returnValue = tempNum.ToString ();
				return returnValue;
		}
}
