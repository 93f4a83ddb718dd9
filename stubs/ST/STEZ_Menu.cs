// Stand-in for the studio framework: a menu, shown while its game object is active.
using UnityEngine;

public class STEZ_Menu : MonoBehaviour
{
	public Transform AnchorTC;
	internal GameObject mOwner;

	private void Awake()
	{
		AnchorTC = new GameObject("AnchorTC").transform;
		AnchorTC.parent = transform;
	}

	// The user closes the menu; its owner gets OnDismiss.
	public void Dismiss()
	{
		gameObject.SetActive(false);
		Debug.Log("UI: " + name + " dismissed");
		if (mOwner != null)
		{
			mOwner.SendMessage("OnDismiss", this);
		}
	}
}
