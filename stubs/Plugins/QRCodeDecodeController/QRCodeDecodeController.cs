// Stand-in for the QR code decoder Unity asset's camera controller: there is no camera, so no scan ever finishes by itself.
using System;
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
	/// <summary>
	/// Called with the decoded text when a scan finishes.
	/// </summary>
	public Action<string> onQRScanFinished;

	/// <summary>
	/// Drops the last result and scans again.
	/// </summary>
	public void Reset()
	{
	}
}
