using UnityEngine;

public class QRCodeScan : MonoBehaviour
{
	public QRCodeDecodeController e_qrController;
	public UnityEngine.UI.Text UiText;
	public GameObject resetBtn;
	public GameObject scanLineObj;
	public GameObject holder;

	// Use this for initialization
	void Start()
	{
		if (e_qrController != null)
		{
			e_qrController.onQRScanFinished += qrScanFinished;
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OpenQRCode()
	{
		holder.gameObject.SetActive(true);
		Reset();
	}

	public void CloseQRCode()
	{
		holder.gameObject.SetActive(false);
	}

	public void OpenUrl()
	{
		Application.OpenURL("http://www.game-rules.example/sm3drule/pace.html");
	}

	void qrScanFinished(string dataText)
	{
		// Only text with this prefix is taken as a phone binding; the eight characters of the
		// prefix are cut off before use.
		if (dataText.StartsWith("EVROTIX:"))
		{
			string tel = dataText.Substring(8);
			GameCenter.UILOBBY.QRcodeFinishResult(tel);
		}
		else
		{
			// Any other code restarts scanning so the player can try again.
			if (e_qrController != null)
			{
				e_qrController.Reset();
			}
		}
		
	}
	
	/// <summary>
	/// Clears the last result, hides the reset button and shows the scan line again.
	/// </summary>
	public void Reset()
	{
		if (e_qrController != null)
		{
			e_qrController.Reset();
		}
		if (UiText != null)
		{
			UiText.text = string.Empty;
		}
		if (resetBtn != null)
		{
			resetBtn.SetActive(false);
		}
		if (scanLineObj != null)
		{
			scanLineObj.SetActive(true);
		}
	}
}
